using UnityEngine;
using System.Collections.Generic;

public class LevelRequirements : MonoBehaviour {

    public string levelName;
    [Multiline]
    public string description;

    public List<ItemType> ingredientsRequired;
	public List<ItemType> bonusIngredients;

	// set by tutorial script whether we should show the tutorial or not.
	public bool showMovementTutorial;

	[System.NonSerialized]
	public Dictionary<ItemType, int> itemCounts = new Dictionary<ItemType, int>();

    void Awake() {
	    // Duplicates add up: [Eggs, Eggs, Bacon] gives Eggs 2, Bacon 1. Bonus ingredients are
	    // not counted.
	    foreach (var i in ingredientsRequired) {
            if (!itemCounts.ContainsKey(i))
                itemCounts[i] = 0;

            itemCounts[i]++;
        }
    }
}
