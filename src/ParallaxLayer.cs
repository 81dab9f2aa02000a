/*
 * Moves this object's local x opposite to the camera delta, scaled by parallaxFactor.
 */
using UnityEngine;

public class ParallaxLayer : MonoBehaviour {

	public float parallaxFactor;

	public void Move(float delta) {
		Vector3 newPos = transform.localPosition;
		newPos.x -= delta * parallaxFactor;
		
		transform.localPosition = newPos;
	}
}
