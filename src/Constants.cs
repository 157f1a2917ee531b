/*
 * Static values shared across the game: two sort-range numbers and the ordered list of level
 * names.
 */
using UnityEngine;
using System.Collections.Generic;

public class Constants : MonoBehaviour {

    public static float SORT_LENGTH = 500f;
    public static float SORT_FROM = -20f;

    public static List<string> LEVELS = new List<string>() { "SingleTent", "CabinAndTent", "SushiStuff", "MediumMoreCampersRVs", "LotsOfCampersCabins" };

}
