// The example start: it does the engine's host part for the stand-in in stubs/. It builds the one
// scene that the inspector would hold, runs its frames and takes typed commands.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Example
{
    /// <summary>
    /// Builds the scene and runs one frame, then hands each line read from standard input to Run
    /// until the input ends and ReadLine returns null.
    /// </summary>
    public static void Main()
    {
        Build();
        // This first frame gives every behaviour its Start call, which Engine.Frame makes only on
        // the first frame a behaviour is ticked, so Start has seen the fields set in Build before
        // any typed command reaches a component.
        Engine.Frame();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Run(line);
        }
    }

    /// <summary>Builds the scene with blank art; its objects start on the first frame.</summary>
    public static void Build()
    {
        Engine.NewScene();
        GameObject camera = new GameObject("Camera") { tag = "MainCamera" };
        camera.transform.position = new Vector3(0, 0, -10);
        Camera view = camera.AddComponent<Camera>();
        // With size 10 and 1920 pixels of height, one pixel is 20 / 1920 world units, so the
        // screen point (300, 1000) maps to 2.5 units left of the camera and about 0.42 above it.
        view.orthographicSize = 10;
        view.pixelWidth = 1080;
        view.pixelHeight = 1920;

        GameObject menu = Cannon("MenuCannon");
        menu.AddComponent<MenuCanon>().clickSound = Art<AudioClip>("click");

        GameObject cannon = Cannon("Cannon");
        // The object is already in the scene, so AddComponent calls Awake at once, before the
        // fields below are set; only Start, on the first frame, sees them filled in.
        Type_Shot shot = cannon.AddComponent<Type_Shot>();
        shot.shootDelay = 0.5f;
        shot.clickSound = Art<AudioClip>("click");
        shot.smallPower = Art<Sprite>("smallPower");
        shot.midPower = Art<Sprite>("midPower");
        shot.bigPower = Art<Sprite>("bigPower");
        shot.core = Art<Sprite>("core");
        shot.shrap = Art<Sprite>("shrap");
        shot.chain = Art<Sprite>("chain");
        // The muzzle sits one unit above the cannon, at (0, -6, 0), which is where the tests
        // expect each shot to appear.
        shot.shotsin = new Shotsin { centralGun = Muzzle(cannon) };
        shot.shotpowerOne = new ShotpowerSmall { shotpowerSmall = Prefabs("Small") };
        shot.shotpowerTwo = new ShotpowerMid { shotpowerMid = Prefabs("Mid") };
        shot.shotpowerThree = new ShotpowerBig { shotpowerBig = Prefabs("Big") };
        new GameObject("ImageType") { tag = "ImageType" }.AddComponent<Image>();
        new GameObject("ImagePower") { tag = "ImagePower" }.AddComponent<Image>();

        GameObject turret = new GameObject("Turret");
        turret.transform.position = new Vector3(0, -7, 0);
        Player_gun gun = turret.AddComponent<Player_gun>();
        gun.guns = new Gun { centralGun = Muzzle(turret) };
        // The lasers are assets kept out of the scene; the tests expect powers 1, 2 and 3 to
        // produce copies of Laser1, Laser2 and Laser3.
        gun.projectileObject = new[] { "Laser1", "Laser2", "Laser3" }.Select(n => new GameObject(n, true)).ToArray();
        new GameObject("LevelController") { tag = "LevelController" }.AddComponent<Level_Controller>();

        // Because the number is an asset, AddComponent calls no Awake here; each Instantiate copy
        // gets all its components cloned first and then Awake, which finds the cloned Text and
        // hides that copy.
        GameObject hpNumber = new GameObject("HPNumber", true);
        hpNumber.AddComponent<Text>();
        _HPDowmMove move = hpNumber.AddComponent<_HPDowmMove>();
        // A shown number moves 2 units a second for 1 second, so it ends 2 units above or below
        // the tower.
        move.speed = 2;
        move.time = 1;
        GameObject tower = new GameObject("Tower");
        tower.transform.position = new Vector3(0, 8, 0);
        tower.AddComponent<Text>();
        tower.AddComponent<Slider>();
        Tower hp = tower.AddComponent<Tower>();
        hp.health = 100;
        hp.hpText = tower.GetComponent<Text>();
        hp.towerHpSlider = tower.GetComponent<Slider>();
        hp.hpUIprefab = hpNumber;

        GameObject panel = new GameObject("EndPanel");
        panel.SetActive(false);
        new GameObject("GameEnd").AddComponent<GameEndScr>().endPanel = panel;
    }

    /// <summary>
    /// Makes an asset of the given type that carries only a name; the tests identify sprites and
    /// clips by that name.
    /// </summary>
    static T Art<T>(string name) where T : UnityEngine.Object, new() => new T { name = name };

    static GameObject Cannon(string name)
    {
        GameObject cannon = new GameObject(name);
        cannon.transform.position = new Vector3(0, -7, 0);
        cannon.AddComponent<Animator>();
        cannon.AddComponent<AudioSource>();
        return cannon;
    }

    /// <summary>
    /// Creates a child one unit above the given gun, with a ParticleSystem; its position is
    /// computed in world terms from the gun's position at this moment.
    /// </summary>
    static GameObject Muzzle(GameObject gun)
    {
        GameObject muzzle = new GameObject(gun.name + "Muzzle");
        muzzle.transform.parent = gun.transform;
        muzzle.transform.position = gun.transform.position + Vector3.up;
        muzzle.AddComponent<ParticleSystem>();
        return muzzle;
    }

    /// <summary>
    /// Gives three asset prefabs for one size, such as CoreMid, ShrpMid and ChainMid, in the Core,
    /// Shrp, Chain order of the typeshot slots.
    /// </summary>
    static GameObject[] Prefabs(string size)
    {
        return new[] { "Core", "Shrp", "Chain" }.Select(kind => new GameObject(kind + size, true)).ToArray();
    }

    /// <summary>
    /// Accepts show, wait with seconds, touch or drag with x y pairs, or Type.Method with integer
    /// arguments; input it cannot parse prints an unknown-command line.
    /// </summary>
    public static void Run(string line)
    {
        string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (word.Length == 0) return;
        try
        {
            if (word[0] == "show")
            {
                Console.WriteLine($"time {Time.time:0.##} timeScale {Time.timeScale}");
                foreach (GameObject o in Engine.scene)
                {
                    Console.WriteLine($"{o.name} {(o.activeSelf ? "active" : "hidden")} {o.transform.position} z={o.transform.eulerAngles.z:0.##} " + string.Join(", ", o.components));
                }
            }
            else if (word[0] == "wait" && word.Length == 2)
            {
                // Frames come at 60 a second, so wait 0.6 runs 36 frames and wait 0.1 runs 6; a
                // negative time runs none.
                for (int i = (int)Math.Round(float.Parse(word[1]) * 60); i > 0; i--) Engine.Frame();
            }
            else if (word[0] == "touch" || word[0] == "drag")
            {
                TouchPhase phase = word[0] == "touch" ? TouchPhase.Began : TouchPhase.Moved;
                // Each pair of numbers becomes one touch in a single frame, so touch 300 1000 800
                // 1000 gives two touches; an odd count leaves a one-number chunk whose p[1] throws
                // IndexOutOfRangeException, reported as unknown.
                Engine.Frame(word.Skip(1).Chunk(2).Select(p => new Touch { position = new Vector2(float.Parse(p[0]), float.Parse(p[1])), phase = phase }).ToArray());
            }
            else
            {
                string[] name = word[0].Split('.');
                // The first component in scene order whose class name matches is used, so
                // Tower.GetDamage 30 calls GetDamage(30) on the tower; a missing type or method,
                // or a name with more than one dot, ends in FormatException.
                object target = Engine.scene.SelectMany(o => o.components).FirstOrDefault(c => c.GetType().Name == name[0]);
                MethodInfo method = name.Length == 2 ? target?.GetType().GetMethod(name[1]) : null;
                if (method == null) throw new FormatException();
                method.Invoke(target, word.Skip(1).Select(n => (object)int.Parse(n)).ToArray());
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is TargetParameterCountException)
        {
            Console.WriteLine("unknown command: " + line);
        }
    }
}
