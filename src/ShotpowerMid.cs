/*
 * Serializable wrapper of a prefab array; the example fills it with CoreMid, ShrpMid and ChainMid.
 */
using UnityEngine;

[System.Serializable]
public class ShotpowerMid
{
    public GameObject[] shotpowerMid;
}
