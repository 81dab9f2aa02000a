/*
 * When the object starts, it is kept with probability chance and moved to a random point inside a
 * rangeX by rangeY box centred on where it was placed; otherwise it is destroyed. In the editor,
 * the same box is drawn in red around pivot.
 */
using UnityEngine;

public class RandomOccurence : MonoBehaviour {

	public float chance = 1;
	public float rangeX;
	public float rangeY;

	/// <summary>
	/// Editor-only centre for the gizmo box, refreshed on validation and while the object is
	/// selected so the box follows the object.
	/// </summary>
	Vector2 pivot;

	void OnValidate() {
		pivot = transform.position;
	}
	// Use this for initialization
	void Start () {
		float randomValue = Random.value;

		// Random.value lies in [0, 1], so a chance of 1 always keeps the object and 0.3 keeps it
		// about 30% of the time.
		if(randomValue <= chance){
			
			transform.position = new Vector2(transform.position.x + 
			                                 Random.Range(-rangeX / 2, rangeX / 2), transform.position.y + Random.Range(-rangeY / 2, rangeY / 2));
		}else{
			
			Destroy (this.gameObject);
		}
	}


	void OnDrawGizmosSelected() {
		pivot = transform.position;
	}

	void OnDrawGizmos () {
		Gizmos.color = Color.red;
		Gizmos.DrawLine(new Vector2(pivot.x - rangeX / 2, pivot.y - rangeY / 2), new Vector2 (pivot.x + rangeX / 2, pivot.y - rangeY / 2));
		Gizmos.DrawLine(new Vector2(pivot.x - rangeX / 2, pivot.y + rangeY / 2), new Vector2 (pivot.x + rangeX / 2, pivot.y + rangeY / 2));
		Gizmos.DrawLine(new Vector2(pivot.x - rangeX / 2, pivot.y - rangeY / 2), new Vector2 (pivot.x - rangeX / 2, pivot.y + rangeY / 2));
		Gizmos.DrawLine(new Vector2(pivot.x + rangeX / 2, pivot.y - rangeY / 2), new Vector2 (pivot.x + rangeX / 2, pivot.y + rangeY / 2));
	}
}
