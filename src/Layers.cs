/*
 * Mirrors the project's layer names as string constants and their layer indices as integer
 * constants, so code can name layers without repeating literals or bare numbers.
 */
using UnityEngine;

public class Layers {

	/// <summary>
	/// Each string must match a layer name exactly, including the space in Ignore Raycast.
	/// </summary>
	public const string DEFAULT = "Default";
	public const string TRANSPARENT_FX = "TransparentFX";
	public const string IGNORE_RAYCAST = "Ignore Raycast";
	public const string WATER = "Water";
	public const string UI = "UI";
	public const string PLAYER = "Player";
	public const string ENEMY = "Enemy";
	public const string BUILDING_INTERIOR_TRIGGER = "BuildingInteriorTrigger";
	public const string PLAYER_ACTION_AREA = "PlayerActionArea";
	public const string CONTAINER_FRONT = "ContainerFront";
	public const string CONTAINER_BEHIND = "ContainerBehind";
	public const string CONTAINER_DRAG = "ContainerDrag";
	public const string FOOD_SACK = "FoodSack";
	public const string SEE_OVER_OBJECTS = "SeeOverObjects";
	public const string BUILDING_EXTERIOR = "BuildingExterior";


	/// <summary>
	/// Each index pairs with the same-named string above; the two lists are kept in step by hand,
	/// so renaming or renumbering a layer means editing both.
	/// </summary>
	public const int DEFAULT_INT = 0;
	public const int TRANSPARENT_FX_INT = 1;
	public const int IGNORE_RAYCAST_INT = 2;
	public const int WATER_INT = 4;
	public const int UI_INT = 5;
	public const int PLAYER_INT = 8;
	public const int ENEMY_INT = 9;
	public const int BUILDING_INTERIOR_TRIGGER_INT = 10;
	public const int PLAYER_ACTION_AREA_INT = 11;
	public const int CONTAINER_FRONT_INT = 12;
	public const int CONTAINER_BEHIND_INT = 13;
	public const int CONTAINER_DRAG_INT = 14;
	public const int FOOD_SACK_INT = 15;
	public const int SEE_OVER_OBJECTS_INT = 16;
	public const int BUILDING_EXTERIOR_INT = 17;
}
