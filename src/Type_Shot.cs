/*
 * Drives a touch-aimed cannon with a cooldown and UI-chosen projectiles. The power buttons
 * (CoreType, ShrpType, ChainType) set weaponPower and its icon, while the type buttons
 * (SmallPower, MiddlePower, BigPower) swap the prefab in the typeshot slot for weaponPower minus 1
 * with the matching small, mid or big prefab. Update fires on a new touch at world y -6 or above
 * when the static isReadyToShoot flag is set, then clears it and starts ShootDelay, which sets it
 * again after shootDelay seconds. Start must run first: it caches images, animator, camera and
 * particle system and fills typeshot with the small prefabs.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class Type_Shot : MonoBehaviour
{
    public AnimationClip Pushka_anim;
    private Animator anim;
    public Shotsin shotsin;
    public ShotpowerSmall shotpowerOne;
    public ShotpowerMid shotpowerTwo;
    public ShotpowerBig shotpowerThree;
    private Camera MainCamera;
    public static Type_Shot instance;

    public float shootDelay;
    /// <summary>
    /// Static, so every instance shares it; Start sets it false, so the first touch only starts the
    /// delay and does not fire.
    /// </summary>
    public static bool isReadyToShoot;
    /// <summary>
    /// True while a ShootDelay coroutine is pending, which stops a second one from starting.
    /// </summary>
    private bool isDelaying;

    public AudioClip clickSound;

    //type
    private Image imageType;
    public Sprite smallPower;
    public Sprite midPower;
    public Sprite bigPower;

    //power
    private Image imagePower;
    public Sprite core;
    public Sprite chain;
    public Sprite shrap;

    /// <summary>
    /// Selects both the typeshot slot and the MakeAShot case: 1, 2 or 3 map to index 0, 1 or 2.
    /// </summary>
    public int weaponPower = 1;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }
    // Use this for initialization
    void Start()
    {
        //type
        imageType = GameObject.FindGameObjectWithTag("ImageType").GetComponent<Image>();

        //power
        imagePower = GameObject.FindGameObjectWithTag("ImagePower").GetComponent<Image>();

        GetComponent<AudioSource>().clip = clickSound;
        anim = GetComponent<Animator>();
        anim.SetInteger("Puha", 1);
        MainCamera = Camera.main;

        shotsin.centralGunVFX = shotsin.centralGun.GetComponent<ParticleSystem>();
        shotsin.typeshot[0] = shotpowerOne.shotpowerSmall[0];
        shotsin.typeshot[1] = shotpowerOne.shotpowerSmall[1];
        shotsin.typeshot[2] = shotpowerOne.shotpowerSmall[2];

        isReadyToShoot = false;
    }
    
    //////////////////////////////
    ///////power//////////
    /////////////////////
    public void ChainType()
    {
        GetComponent<AudioSource>().Play();
        imagePower.sprite = chain;
        weaponPower = 3;
        // Picking a power resets the type icon to small but leaves all typeshot slots as they
        // were.
        imageType.sprite = smallPower;
    }

    public void ShrpType()
    {
        GetComponent<AudioSource>().Play();
        imagePower.sprite = shrap;
        weaponPower = 2;
        imageType.sprite = smallPower;
    }

    public void CoreType()
    {
        GetComponent<AudioSource>().Play();
        imagePower.sprite = core;
        weaponPower = 1;
        imageType.sprite = smallPower;
    }

    ////////////////////////
    /////////type/////////////
    //////////////////
    public void BigPower()
    {
        GetComponent<AudioSource>().Play();
        imageType.sprite = bigPower;
        // Only the slot for the current weaponPower changes; the other two keep whatever type was
        // chosen while they were active. Example: with weaponPower 2, only typeshot[1] becomes the
        // big prefab.
        if (weaponPower == 1)
        {
            shotsin.typeshot[0] = shotpowerThree.shotpowerBig[0];
        }
        else if (weaponPower == 2)
        {
            shotsin.typeshot[1] = shotpowerThree.shotpowerBig[1];
        }
        else if (weaponPower == 3)
        {
            shotsin.typeshot[2] = shotpowerThree.shotpowerBig[2];
        }
    }

    public void MiddlePower()
    {
        GetComponent<AudioSource>().Play();
        imageType.sprite = midPower;
        if (weaponPower == 1)
        {
            shotsin.typeshot[0] = shotpowerTwo.shotpowerMid[0];
        }
        else if (weaponPower == 2)
        {
            shotsin.typeshot[1] = shotpowerTwo.shotpowerMid[1];
        }
        else if (weaponPower == 3)
        {
            shotsin.typeshot[2] = shotpowerTwo.shotpowerMid[2];
        }
    }

    public void SmallPower()
    {
        imageType.sprite = smallPower;
        GetComponent<AudioSource>().Play();
        if (weaponPower == 1)
        {
            shotsin.typeshot[0] = shotpowerOne.shotpowerSmall[0];
        }
        else if (weaponPower == 2)
        {
            shotsin.typeshot[1] = shotpowerOne.shotpowerSmall[1];
        }
        else if (weaponPower == 3)
        {
            shotsin.typeshot[2] = shotpowerOne.shotpowerSmall[2];
        }
    }

    void Update()
    {
        for (int i = 0; i < Input.touchCount; i++)
        {
            if (Input.GetTouch(i).phase.Equals(TouchPhase.Began))
            {
                Touch t = Input.GetTouch(i);
                Vector3 clickPos = MainCamera.ScreenToWorldPoint(t.position);
                // Touches below world y -6 neither aim nor fire and set the animator's Puha
                // integer back to 1.
                if (clickPos.y >= -6)
                {
                    if (isReadyToShoot == true)
                    {
                        float angle = Vector2.Angle(Vector2.up, clickPos - transform.position);
                        // Angle is unsigned (0 to 180), and this comparison picks the sign of the
                        // z rotation.
                        if (transform.position.z < -clickPos.x)
                        {
                            transform.eulerAngles = new Vector3(0, 0, angle);
                        }
                        else
                            transform.eulerAngles = new Vector3(0, 0, -angle);

                        MakeAShot();
                        isReadyToShoot = false;
                    }

                    // This runs after a shot and also on any touch while not ready. Only one delay
                    // runs at a time, and it sets the flag true again after shootDelay.
                    if (isReadyToShoot == false && !isDelaying)
                    {
                        isDelaying = true;
                        StartCoroutine(ShootDelay());
                    }
                }
                else
                {
                    anim.SetInteger("Puha", 1);
                }
            }
            else
            {
                // Any touch not in its Began phase also sets Puha to 1, so a held touch returns
                // the animator after CreateShot set it to 2.
                anim.SetInteger("Puha", 1);
            }
        }
    }

    IEnumerator ShootDelay()
    {
        yield return new WaitForSeconds(shootDelay);
        isReadyToShoot = true;
        isDelaying = false;
    }

    // Created shots based on the player power
    private void MakeAShot()
    {
        // A weaponPower outside 1 to 3 matches no case, so nothing spawns, yet the caller still
        // clears isReadyToShoot.
        switch (weaponPower)
        {
            case 1:
                CreateShot(shotsin.typeshot[0], shotsin.centralGun.transform.position, transform.eulerAngles);
                shotsin.centralGunVFX.Play(); break;
            case 2:
                CreateShot(shotsin.typeshot[1], shotsin.centralGun.transform.position, transform.eulerAngles);
                shotsin.centralGunVFX.Play();
                break;
            case 3:
                CreateShot(shotsin.typeshot[2], shotsin.centralGun.transform.position, transform.eulerAngles);
                shotsin.centralGunVFX.Play();
                break;
        }
    }

    private void CreateShot(GameObject shot, Vector3 pos, Vector3 rot)
    {
        // Every shot sets Puha to 2; Update sets it back to 1 on later touch input.
        anim.SetInteger("Puha", 2);
        Instantiate(shot, pos, Quaternion.Euler(rot));
    }
}
