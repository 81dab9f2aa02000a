/*
 * Moves the camera along x to follow the object tagged "Player", stopping at the object tagged
 * "Finish". It does nothing until initCameraFollow has found both objects. The isFeeding flag
 * switches it to an unbounded mode that keeps the camera 3 units ahead, and reset returns it to
 * where it stood at Start.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour 
{
    private GameObject targetObject;
    private GameObject finish;
    private bool initiated;
    private Vector3 initialPosition;
    public bool isFeeding;

	private void Start () {
        // Recorded once, so reset always returns to the scene's starting camera position, not to
        // where it was when following began.
        initialPosition = this.transform.position;     
	}


    /// <summary>
    /// Must be called before Update does anything; both tags are looked up only here.
    /// </summary>
    public void initCameraFollow()
    {
        finish = GameObject.FindWithTag("Finish");
        targetObject = GameObject.FindWithTag("Player");
        initiated = true;
    }
    private void Update ()
    {
        if (initiated && targetObject != null && finish != null)
        {
            float targetObjectPositionX = targetObject.transform.position.x;
            float finishObjectPositionX = finish.transform.position.x;
            if (!isFeeding)
            {
                // A player left of x = 0 leaves the camera where it is.
                if (targetObjectPositionX < 0)
                {
                    return;
                }

                // The camera stops once it reaches the finish line's x. It does not move back if
                // the player is still behind it.
                if (this.transform.position.x >= finishObjectPositionX)
                {
                    return;
                }

                Vector3 newPosition = this.transform.position;
                newPosition.x = targetObjectPositionX;
                this.transform.position = newPosition;
            }
            else
            {
                Vector3 newPosition = this.transform.position;
                // Feeding mode ignores both limits. For example, a horse at x = 10 puts the camera
                // at x = 13.
                newPosition.x = targetObjectPositionX + 3;
                this.transform.position = newPosition;
            }
        }
	}

    public void reset()
    {
        this.transform.position = initialPosition;
    }

    public void feedCamera()
    {
    }

}
