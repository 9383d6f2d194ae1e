/*
 * Each xUnit test builds the example scene afresh, drives it with the commands Example.Run accepts
 * and checks the outcome through the scene's components. The constructor runs before every test,
 * first leaving the static game-end flag set and time stopped, so the built scene's first frame
 * must undo both. Find, Copies and Sprite read state back by type, by clone name and by tag.
 * Time.time is never reset, which does no harm because each wait is counted from the moment it
 * starts.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class JobTests
{
    public JobTests()
    {
        // As a finished game leaves them: a new scene must start afresh.
        Time.timeScale = 0f;
        GameEndScr.hpEmpty = true;
        Example.Build();
        Engine.Frame();
    }

    /// <summary>
    /// Returns the first component of type T in scene order and throws if there is none; assets
    /// outside the scene are never searched.
    /// </summary>
    static T Find<T>() => Engine.scene.SelectMany(o => o.components).OfType<T>().First();

    /// <summary>
    /// Instantiate names each copy with a (Clone) suffix, so this counts copies only, never the
    /// asset prefab itself, which is not in the scene.
    /// </summary>
    static GameObject[] Copies(string prefab) => Engine.scene.Where(o => o.name == prefab + "(Clone)").ToArray();

    /// <summary>
    /// Reads the sprite name on the image of the first active object with the tag; it throws if no
    /// sprite has been set.
    /// </summary>
    static string Sprite(string tag) => GameObject.FindGameObjectWithTag(tag).GetComponent<Image>().sprite.name;

    static void AssertHealth(int health)
    {
        Tower tower = Find<Tower>();
        Assert.Equal(health, tower.health);
        Assert.Equal("" + health, tower.hpText.text);
        Assert.Equal(health, tower.towerHpSlider.value);
    }

    /// <summary>
    /// Throws KeyNotFoundException if the cannon has never set Puha.
    /// </summary>
    static int Puha() => Find<Type_Shot>().GetComponent<Animator>().integers["Puha"];

    [Fact]
    public void MenuCannonShotsAndStops()
    {
        Animator animator = Find<MenuCanon>().GetComponent<Animator>();
        AudioSource audio = Find<MenuCanon>().GetComponent<AudioSource>();
        Assert.Equal(1, animator.integers["pucha"]);
        Assert.Equal("click", audio.clip.name);
        Assert.Equal(1f, Time.timeScale);
        Example.Run("MenuCanon.ShotMake");
        Assert.Equal(2, animator.integers["pucha"]);
        Assert.Equal(1, audio.plays);
        Example.Run("MenuCanon.StopShot");
        Assert.Equal(1, animator.integers["pucha"]);
    }

    [Theory]
    [InlineData("CoreType", 1, "core")]
    [InlineData("ShrpType", 2, "shrap")]
    [InlineData("ChainType", 3, "chain")]
    public void ShotKindSetsPowerAndImages(string kind, int power, string sprite)
    {
        // The test expects choosing a kind after MiddlePower to show that kind's sprite, put the
        // size image back to smallPower and play the click once per call, two in all.
        Example.Run("Type_Shot.MiddlePower");
        Example.Run("Type_Shot." + kind);
        Assert.Equal(power, Find<Type_Shot>().weaponPower);
        Assert.Equal(sprite, Sprite("ImagePower"));
        Assert.Equal("smallPower", Sprite("ImageType"));
        Assert.Equal(2, Find<Type_Shot>().GetComponent<AudioSource>().plays);
    }

    [Fact]
    public void ShotSizeFillsTheSlotOfTheKind()
    {
        Example.Run("Type_Shot.ShrpType");
        // Only slot 1, the Shrp slot, changes with each size while slot 0 keeps CoreSmall; three
        // sizes after ShrpType make four clicks.
        foreach ((string size, string sprite, string prefab) in new[] { ("BigPower", "bigPower", "ShrpBig"), ("MiddlePower", "midPower", "ShrpMid"), ("SmallPower", "smallPower", "ShrpSmall") })
        {
            Example.Run("Type_Shot." + size);
            Assert.Equal(sprite, Sprite("ImageType"));
            Assert.Equal(prefab, Find<Type_Shot>().shotsin.typeshot[1].name);
        }
        Assert.Equal(4, Find<Type_Shot>().GetComponent<AudioSource>().plays);
        Assert.Equal("CoreSmall", Find<Type_Shot>().shotsin.typeshot[0].name);
        Example.Run("Type_Shot.BigPower");
        // The first touch arms the cannon; 0.6 s is 36 frames, past the 0.5 s delay, so the second
        // touch fires exactly one ShrpBig copy.
        Example.Run("touch 300 1000");
        Example.Run("wait 0.6");
        Example.Run("touch 300 1000");
        Assert.Single(Copies("ShrpBig"));
    }

    [Fact]
    public void CannonArmsThenFiresTowardTheTouchAfterEachDelay()
    {
        Transform cannon = Find<Type_Shot>().transform;
        // Touch (300, 1000) maps to world (-2.5, 0.42), left of and above the cannon at (0, -7,
        // 0), so the cannon turns to a positive z angle; after 0.3 s, 18 frames, nothing fires
        // yet, and after 0.6 s in all the shot leaves the muzzle at (0, -6, 0).
        Example.Run("touch 300 1000");
        Example.Run("wait 0.3");
        Example.Run("touch 300 1000");
        Assert.Empty(Copies("CoreSmall"));
        Example.Run("wait 0.3");
        Example.Run("touch 300 1000");
        GameObject shot = Assert.Single(Copies("CoreSmall"));
        Assert.True(cannon.eulerAngles.z > 0);
        Assert.Equal(cannon.eulerAngles, shot.transform.eulerAngles);
        Assert.Equal(new Vector3(0, -6, 0), shot.transform.position);
        Assert.Equal(1, Find<Type_Shot>().shotsin.centralGunVFX.plays);
        Assert.Equal(2, Puha());
        Example.Run("wait 0.2");
        Example.Run("touch 800 1000");
        Example.Run("wait 0.4");
        // The test expects this touch, at world (2.71, -6.88) and nearly level with the cannon, to
        // fire nothing and return Puha to 1, while the next touch at (800, 1000), right of centre,
        // fires and turns the cannon to a negative z angle.
        Example.Run("touch 800 300");
        Assert.Single(Copies("CoreSmall"));
        Assert.Equal(1, Puha());
        Example.Run("touch 800 1000");
        Assert.Equal(2, Copies("CoreSmall").Length);
        Assert.True(cannon.eulerAngles.z < 0);
        Example.Run("drag 800 1000");
        Assert.Equal(1, Puha());
    }

    [Fact]
    public void TurretPowerPicksTheProjectile()
    {
        // One touch follows each power button and exactly one copy of the matching laser must
        // appear, Big giving Laser3 and Small Laser1.
        foreach ((string button, int power) in new[] { ("Big", 3), ("Middle", 2), ("Small", 1) })
        {
            Example.Run("Player_gun." + button);
            Example.Run("touch 300 1000");
            Assert.Single(Copies("Laser" + power));
        }
    }

    [Fact]
    public void TurretFiresOnEveryNewTouchWithNoDelay()
    {
        // Two touches in one frame fire two lasers at once, the left one at a positive z angle and
        // the right one at a negative angle, with the particles played twice; the later drag adds
        // no laser.
        Example.Run("touch 300 1000 800 1000");
        GameObject[] shots = Copies("Laser1");
        Assert.Equal(2, shots.Length);
        Assert.True(shots[0].transform.eulerAngles.z > 0);
        Assert.True(shots[1].transform.eulerAngles.z < 0);
        Assert.Equal(2, Find<Player_gun>().guns.centralGunVFX.plays);
        Example.Run("drag 300 1000");
        Assert.Equal(2, Copies("Laser1").Length);
    }

    [Fact]
    public void TurretWithoutLevelControllerLogsAndStillFires()
    {
        // Build clears the constructor's scene and refills it; removing the controller before the
        // first frame means the turret's Start finds none, and because Debug.Log writes to
        // Console, swapping Console.Out for that frame catches the message.
        Example.Build();
        Engine.scene.RemoveAll(o => o.tag == "LevelController");
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        Engine.Frame();
        Console.SetOut(console);
        Assert.Contains("Cannot find 'Level_Controller' script", log.ToString());
        Example.Run("touch 300 1000");
        Assert.Single(Copies("Laser1"));
    }

    [Fact]
    public void TowerDamageLowersHealthAndFloatsTheNumbersInTurn()
    {
        // After 30 damage only the first floating copy is active, showing -30; within 0.5 s it
        // sinks below the tower's y of 8, and after 1.5 s in all, past its 1 s time, it hides.
        Example.Run("Tower.GetDamage 30");
        AssertHealth(70);
        GameObject[] numbers = Copies("HPNumber");
        Assert.Equal(numbers[0], Assert.Single(numbers, n => n.activeSelf));
        Assert.Equal("-30", numbers[0].GetComponent<Text>().text);
        Example.Run("wait 0.5");
        Assert.True(numbers[0].transform.position.y < 8);
        Example.Run("wait 1");
        Assert.False(numbers[0].activeSelf);
        // Fifteen more hits reuse the copies in turn until the first shows -1 again; no frame runs
        // before the check, so it still sits at the tower's position, where Show puts it.
        for (int i = 0; i < 15; i++) Example.Run("Tower.GetDamage 1");
        Assert.Equal("-1", numbers[0].GetComponent<Text>().text);
        Assert.Equal(new Vector3(0, 8, 0), numbers[0].transform.position);
    }

    [Fact]
    public void TowerHealsOnlyFromAtMost95()
    {
        // At 96 the heal is refused, matching the limit of 95 in the test's name; at 95 it adds 10
        // to reach 105, above 100, and that +10 number rises above the tower.
        Example.Run("Tower.GetDamage 4");
        Example.Run("Tower.AddHP 10");
        AssertHealth(96);
        Example.Run("Tower.GetDamage 1");
        Example.Run("Tower.AddHP 10");
        AssertHealth(105);
        GameObject number = Assert.Single(Copies("HPNumber"), n => n.GetComponent<Text>().text == "+10");
        Example.Run("wait 0.5");
        Assert.True(number.transform.position.y > 8);
    }

    [Fact]
    public void RewardVideoRestoresFullHealth()
    {
        Example.Run("Tower.GetDamage 30");
        // PlayVideo brings 70 back to 100, with the text and the slider updated too.
        Example.Run("Tower.PlayVideo");
        AssertHealth(100);
    }

    [Fact]
    public void GameEndsWhenTowerHealthReachesZero()
    {
        GameObject panel = Engine.scene.Single(o => o.name == "EndPanel");
        // The first 60 damage leaves 40, and 6 frames later the game is still running; the second
        // 60 empties the health, and within 6 frames the panel shows and time stops.
        Example.Run("Tower.GetDamage 60");
        Example.Run("wait 0.1");
        Assert.False(panel.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Example.Run("Tower.GetDamage 60");
        Example.Run("wait 0.1");
        Assert.True(panel.activeSelf);
        Assert.Equal(0f, Time.timeScale);
    }
}
