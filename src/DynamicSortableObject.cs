/*
 * Re-sorts every frame, for sortable objects that move.
 */
using UnityEngine;

public class DynamicSortableObject : SortableObject {
    void Update () {
        Sort();
    }
}
