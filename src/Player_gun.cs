/*
 * Turns each new screen touch into a shot. Update converts the touch to a world point, rotates the
 * object about its z axis toward it, then MakeAShot picks a projectile prefab by weaponPower and
 * CreateShot spawns it at the central gun with the object's rotation. Big, Middle and Small set
 * weaponPower to 3, 2 or 1 from outside, and Start must run first to cache the camera and the
 * gun's particle system.
 */
using UnityEngine;

public class Player_gun : MonoBehaviour
{

    public GameObject[] projectileObject;

    public Gun guns;
    
    /// <summary>
    /// Set in Awake by the first instance only; later instances leave it pointing at the first.
    /// </summary>
    public static Player_gun instance;
    [HideInInspector]
    public float nextFire;

    private Level_Controller level_Controller;
    [Range(1, 3)]
    public int weaponPower = 1;
    [HideInInspector]
    public int maxweaponPower = 4;

    private Camera MainCamera;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    void Start()
    {
        MainCamera = Camera.main;

        guns.centralGunVFX = guns.centralGun.GetComponent<ParticleSystem>();

        GameObject tmp = GameObject.FindGameObjectWithTag("LevelController");
        if(tmp!=null) level_Controller = tmp.GetComponent<Level_Controller>();
        if (level_Controller == null)
        {
            Debug.Log("Cannot find 'Level_Controller' script");
        }
    }

    public void Big()
    {
        weaponPower = 3;
    }

    public void Middle()
    {
        weaponPower = 2;
    }

    public void Small()
    {
        weaponPower = 1;
    }


    void Update()
    {
        for (int i = 0; i < Input.touchCount; i++)
        {
            if (Input.GetTouch(i).phase.Equals(TouchPhase.Began))
            {  
                Touch t = Input.GetTouch(i);
                Vector3 clickPos = MainCamera.ScreenToWorldPoint(t.position);

                // Vector2.Angle is unsigned (0 to 180), so the branch picks the sign. Example:
                // object at z 0 and a touch at x 5 gives 90, and since 0 < -5 is false the
                // rotation becomes -90.
                float angle = Vector2.Angle(Vector2.up, clickPos - transform.position);
                if (transform.position.z < -clickPos.x)
                {
                    transform.eulerAngles = new Vector3(0, 0, angle);
                }
                else
                    transform.eulerAngles = new Vector3(0, 0, -angle);

                MakeAShot();
            }
        }
    }

    // Created shots based on the player power
    private void MakeAShot()
    {
        // A weaponPower outside 1 to 3 matches no case and fires nothing; case n uses
        // projectileObject index n minus 1.
        switch (weaponPower)
        {
            case 1:
                CreateShot(projectileObject[0], guns.centralGun.transform.position, transform.eulerAngles);
                guns.centralGunVFX.Play();
                break;
            case 2:
                CreateShot(projectileObject[1], guns.centralGun.transform.position, transform.eulerAngles);
                guns.centralGunVFX.Play();
                break;
            case 3:
                CreateShot(projectileObject[2], guns.centralGun.transform.position, transform.eulerAngles);
                guns.centralGunVFX.Play();
                break;
        }
    }
    

    private void CreateShot(GameObject shot, Vector3 pos, Vector3 rot)
    {
        Instantiate(shot, pos, Quaternion.Euler(rot));
    }
}
