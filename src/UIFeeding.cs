/*
 * Plays the before-eat sound once when this object starts, unless music is muted, and reveals the
 * next button when showNextButton is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIFeeding : MonoBehaviour {
	public GameObject bucketWater;
	public GameObject bucketGrass;
	
	public GameObject nextButton;
	// Use this for initialization
	void Start () {
		GameObject sfx_BeforeEat = GameObject.Find ("SFXbeforeeat");
		if (sfx_BeforeEat != null) {
			if(!MusicManager.instance.isMute)
				sfx_BeforeEat.GetComponent<AudioSource> ().PlayOneShot (sfx_BeforeEat.GetComponent<AudioSource> ().clip);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void showNextButton() {
		nextButton.SetActive (true);
	}
}
