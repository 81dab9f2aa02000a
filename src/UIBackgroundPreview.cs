using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class UIBackgroundPreview : MonoBehaviour {

	public List<Sprite> background;

	// Use this for initialization
	void Start () {
	
		setBackgournd(1);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Index is 1-based: level 1 shows the first sprite; 0 or a value past the count throws.
	/// </summary>
	public void setBackgournd(int index){

		GetComponent<Image>().sprite = background[index -1];
	}
}
