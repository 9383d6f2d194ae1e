/*
 * Keeps the tower's health, mirrors it on a text label and slider, and shows a floating number for
 * each change from a ring of 15 pooled objects created in Start under the slider. GetDamage and
 * AddHP both advance the ring index, wrapping from 14 to 0, so the sixteenth change reuses the
 * first object; GetDamage sets the game end flag at zero or below.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tower : MonoBehaviour
{
    public static Tower instance;
    public int health;

    public Text hpText;
    public GameObject hpUIprefab;

    private _HPDowmMove[] hpUIpool = new _HPDowmMove[15];
    private int hpNum = 0;

    private GameEndScr gameEndScr;

    public Slider towerHpSlider;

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
        hpText.text = "" + health;
        towerHpSlider.value = health;

        for (int i = 0; i < hpUIpool.Length; i++)
        {
            hpUIpool[i] = Instantiate(hpUIprefab, towerHpSlider.transform).GetComponent<_HPDowmMove>();
        }
        
    }

    public void GetDamage(int damage)
    {
        health = health - damage;
        
        hpText.text = "" + health;
        towerHpSlider.value = health;

        hpUIpool[hpNum].StartMotion(damage);
        hpNum = hpNum == hpUIpool.Length - 1 ? 0 : hpNum + 1;

        if (health <= 0)
        {
            GameEndScr.hpEmpty = true;
        }
    }

    public void AddHP(int addHp)
    {
        // Heals only while health is 95 or less, and the amount is added whole, so 95 plus 10
        // gives 105.
        if (health <= 95)
        {
            health = health + addHp;
            
            hpText.text = "" + health;
            towerHpSlider.value = health;

            hpUIpool[hpNum].StartMotionUp(addHp);
            hpNum = hpNum == hpUIpool.Length - 1 ? 0 : hpNum + 1;
        }
    }

    public void PlayVideo()
    {
        health = 100;
        towerHpSlider.value = health;
        hpText.text = "" + health;
    }
}
