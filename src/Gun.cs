/*
 * Serializable holder of a gun object and its particle system, the latter hidden from the
 * inspector.
 */
using UnityEngine;

[System.Serializable]
public class Gun
{
    public GameObject centralGun;
    [HideInInspector]
    public ParticleSystem centralGunVFX;
}
