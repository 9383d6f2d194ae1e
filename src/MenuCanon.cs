/*
 * Drives a menu cannon's shot: Start sets the Animator "pucha" value to 1, ShotMake sets 2 and
 * plays the click, StopShot restores 1.
 */
using UnityEngine;

public class MenuCanon : MonoBehaviour {

	public static MenuCanon instance;

	public AnimationClip Pushka_animy;

	private Animator anim;
    public AudioClip clickSound;


	// Use this for initialization
	void Awake () {

		// Keeps the first instance that wakes; later ones don't replace it.
		if(instance == null) instance = this;

	}

	void Start () {

		Time.timeScale = 1f;

        GetComponent<AudioSource>().clip = clickSound; // Задаем звук из инспектора
        // ShotMake and StopShot use this, so Start must run first.
        anim = GetComponent<Animator> ();
		anim.SetInteger ("pucha", 1);
	}

	public void ShotMake(){
		anim.SetInteger("pucha", 2);
        GetComponent<AudioSource>().Play();
	}

	public void StopShot(){
		anim.SetInteger("pucha", 1);
	}
}
