/*
 * Serializable wrapper of a prefab array; the example fills it with CoreSmall, ShrpSmall and
 * ChainSmall.
 */
using UnityEngine;

[System.Serializable]
public class ShotpowerSmall
{
    public GameObject[] shotpowerSmall;
}
