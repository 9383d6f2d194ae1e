using UnityEngine;

/// <summary>
/// Type_Shot's muzzle, its particles, and the three slots (Core, Shrp, Chain) of the prefab that
/// each kind fires.
/// </summary>
[System.Serializable]
public class Shotsin
{
    public GameObject centralGun;
    [HideInInspector]
    public ParticleSystem centralGunVFX;
    public GameObject[] typeshot = new GameObject[3];
}
