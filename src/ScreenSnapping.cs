/*
 * Shifts the Level-tagged object and the Horses object sideways by the gap between the screen's
 * left edge in world space and the x of the CenterLeft child.
 */
using UnityEngine;

public class ScreenSnapping : MonoBehaviour {

	void Start () {
	}

	public void reSnap() {
        Transform centerLeft = transform.FindChild("CenterLeft");
        float deltaX = Camera.main.ScreenToWorldPoint(Vector2.zero).x - centerLeft.position.x;
        GameObject.FindWithTag("Level").transform.Translate(deltaX, 0, 0);
        GameObject.Find ("Horses").transform.Translate (deltaX, 0, 0);
	}
}
