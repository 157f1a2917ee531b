/*
 * Holds one ItemType value and nothing else.
 */
using UnityEngine;

public class Item {
    public ItemType type;
}
