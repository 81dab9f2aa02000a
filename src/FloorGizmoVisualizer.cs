/*
 * Draws a blue line in the Scene view along the top edge of this object's 2D collider.
 */
using UnityEngine;

public class FloorGizmoVisualizer : MonoBehaviour 
{
	private void OnDrawGizmos () 
	{
        Gizmos.color = Color.blue;
        // The line starts at the transform's x and runs the collider's width to the right. Its
        // height is the transform's y plus half the collider height.
        Gizmos.DrawLine( new Vector2(this.transform.position.x, this.transform.position.y + this.collider2D.bounds.size.y/2),
                                     new Vector2(this.transform.position.x + this.collider2D.bounds.size.x, 
                                         this.transform.position.y + this.collider2D.bounds.size.y/2));
	}	

}
