/// <summary>
/// Lists the food and condiment items; Samsquanch keeps a list of these as its carried items.
/// </summary>
public enum ItemType
{
	Avocado,
	Bacon,
	Banana,
	Burger,
	Butter,
	Cabbage,
	Cakeslice,
	Cheese,
	Chicken_Leg,
	Corn,
	Eggs,
	Fish,
	Ketchup,
	Mayo,
	Milk,
	Mustard,
	Orange_Juice,
	Olives,
	Orange,
	Pickles,
	Pizza,
	Relish,
	Sausage,
	Smores,
	Soda,
	Steak,
	Sushi,
	Watermelon


}
