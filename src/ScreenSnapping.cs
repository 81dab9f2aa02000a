using UnityEngine;

public class ScreenSnapping : MonoBehaviour {

	void Start () {
	}

	/// <summary>
	/// Shifts the level and horses so the CenterLeft child lines up with the screen's left edge.
	/// </summary>
	public void reSnap() {
        Transform centerLeft = transform.FindChild("CenterLeft");
        // The value is an x offset even though it is named deltaY.
        float deltaY = Camera.main.ScreenToWorldPoint(Vector2.zero).x - centerLeft.position.x;
        GameObject.FindWithTag("Level").transform.Translate(deltaY, 0, 0);
        GameObject.Find ("Horses").transform.Translate (deltaY, 0, 0);
	}
}
