/*
 * Serializable wrapper of a prefab array; the example fills it with CoreBig, ShrpBig and ChainBig.
 */
using UnityEngine;

[System.Serializable]
public class ShotpowerBig
{
    public GameObject[] shotpowerBig;
}
