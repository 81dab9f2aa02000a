/*
 * Forwards each horizontal camera movement reported by ParallaxCamera to the ParallaxLayer
 * components on this object's direct children. Each layer then moves by that delta times its own
 * factor.
 */
using UnityEngine;
using System.Collections.Generic;

public class ParallaxBackground : MonoBehaviour {

	public ParallaxCamera parallaxCamera;
	List<ParallaxLayer> parallaxLayers = new List<ParallaxLayer>();

	void Start () {
		// Falls back to a ParallaxCamera on the main camera; if neither exists, the layers never
		// move.
		if (parallaxCamera == null)
			parallaxCamera = Camera.main.GetComponent<ParallaxCamera>();
		
		if (parallaxCamera != null) 
			parallaxCamera.onCameraTranslate += Move;
		
		SetLayers();
	}
	
	/// <summary>
	/// Rebuilds the list from direct children only; call it again after adding or removing layer
	/// children.
	/// </summary>
	public void SetLayers() {
		parallaxLayers.Clear();
		
		for (int i = 0; i < transform.childCount; i++) {
			ParallaxLayer layer = transform.GetChild(i).GetComponent<ParallaxLayer>();
			
			if (layer != null) {
				parallaxLayers.Add (layer);
			}
		}
	}
	
	void Move(float delta) {
		foreach (ParallaxLayer layer in parallaxLayers) {
			if (layer != null)
				layer.Move(delta);
		}
	}
}
