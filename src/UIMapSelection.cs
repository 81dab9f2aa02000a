/*
 * Shows a flag for each unlocked level on the map, read from PlayerPrefs on start and again after
 * each re-enable.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class UIMapSelection : MonoBehaviour {

	public List<GameObject> flags = new List<GameObject>();
	private bool needToReferesh = true;
	// Use this for initialization
	void Start () {
		refresh ();
	}
	
	// Update is called once per frame
	void Update () {
		if (needToReferesh) {
			refresh ();
		}
	}

	void OnDisable() {
		needToReferesh = true;
	}


	void refresh() {

		// Level i uses flags[i-1], so flags[0] is never changed and the list needs at least 15
		// entries.
		for (int i = 2; i <= 15; i++) {
			int unlocked = PlayerPrefs.GetInt("Level"+i+"Unlocked");
			if (unlocked == 1) {
				flags[i-1].SetActive(true);
			} else {
				flags[i-1].SetActive(false);
			}
		}
		needToReferesh = false;
	}
}
