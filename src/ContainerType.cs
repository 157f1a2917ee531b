/// <summary>
/// Names four kinds of container: cooler, fridge, cupboard and barbeque.
/// </summary>
public enum ContainerType
{
	Cooler,
	Fridge,
	Cupboard,
	Barbeque

}
