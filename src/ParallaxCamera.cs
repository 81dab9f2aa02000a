/*
 * Checks the transform's x once per frame and sends the change, old minus new, to
 * onCameraTranslate subscribers.
 */
using UnityEngine;

public class ParallaxCamera : MonoBehaviour {

	public delegate void ParallaxCameraDelegate(float deltaMovement);
	public ParallaxCameraDelegate onCameraTranslate;

	float oldPosition;
	
	void Start () {	
		oldPosition = transform.position.x;
	}
	
	void Update () {
		if (transform.position.x != oldPosition) {
			if (onCameraTranslate != null) {
				// Example: moving right from 10 to 12 sends -2.
				float delta = oldPosition - transform.position.x;
				onCameraTranslate(delta);
			}
			
			// Updated even when there are no subscribers, so a late subscriber does not receive
			// earlier movement.
			oldPosition = transform.position.x;
		}
	}
}
