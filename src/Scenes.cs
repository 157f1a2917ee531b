/*
 * Holds scene names as string constants so callers load scenes through one spelling.
 */
using UnityEngine;

public class Scenes {
	
	
	public const string TITLE = "Title";
	public const string LEVEL_RESULTS = "LevelResults";
	public const string WIN = "Win";
	public const string SINGLE_TENT = "SingleTent";
	public const string CABIN_AND_TENT = "CabinAndTent";
	public const string MEDIUM_MORE_CAMPERS_RVS = "MediumMoreCampersRVs";
	public const string LOTS_OF_CAMPERS_CABINS = "LotsOfCampersCabins";
	public const string SUSHI_STUFF = "SushiStuff";
}
