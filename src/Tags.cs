/*
 * String constants for tag names, so tag comparisons share one spelling.
 */
using UnityEngine;

public class Tags {
	
	
	public const string UNTAGGED  = "Untagged";
	public const string RESPAWN = "Respawn";
	public const string FINISH = "Finish";
	public const string EDITOR_ONLY  = "EditorOnly";
	public const string MAIN_CAMERA = "MainCamera";
	public const string PLAYER = "Player";
	public const string GAME_CONTROLLER  = "GameController";
	public const string INSIDE_CONTAINER  = "InsideContainer";
	public const string FOOD_SACK = "FoodSack";
	public const string AREA_BOUNDS = "AreaBounds";
	public const string LEVEL_CONTAINERS = "LevelContainers";
}
