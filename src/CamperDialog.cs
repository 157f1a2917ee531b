/*
 * Holds inspector-filled lists of camper lines and hands out one at random per situation. Each
 * property read calls PickRandom on its own list, so two reads can return different lines.
 */
using UnityEngine;
using System.Collections.Generic;

public class CamperDialog : MonoBehaviour {
    public List<string> sawSasquatch = new List<string>();
    [SerializeField] private List<string> sawSaquatchInside = new List<string>();
    [SerializeField] private List<string> fridgeMessedWith = new List<string>();
    [SerializeField] private List<string> coolerMessedWith = new List<string>();
    [SerializeField] private List<string> containerMessedWith = new List<string>();

    /// <summary>
    /// Integer Random.Range excludes the upper bound, so the index runs from 0 to Count-1. An empty
    /// list still yields index 0, which is out of range, so each list needs at least one entry.
    /// </summary>
    public string PickRandom(List<string> list)
    {
        return list[Random.Range(0, list.Count)];
    }


    public string SawSaquatchInside { get { return PickRandom(sawSaquatchInside); } }
    public string FridgeMessedWith { get { return PickRandom(fridgeMessedWith); } }
    public string CoolerMessedWith { get { return PickRandom(coolerMessedWith); } }
    public string ContainerMessedWith { get { return PickRandom(containerMessedWith); } }


}
