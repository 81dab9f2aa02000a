/*
 * AI rival that runs on a random beat, like the player but with no start switch. Every physics
 * step it casts a ray to the right against objects on its own layer, and jumps when the first hit
 * is closer than a distance drawn at random.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(HorseController))]
public class RivalHorseController : MonoBehaviour {

    private HorseController horseController;

    public float beatIntervalMin = 0.1f;
    public float beatIntervalMax = 0.5f;
    public float jumpDistanceMin = 0.75f;
    public float jumpDistanceMax = 1.75f;

	// Use this for initialization
	void Start () {
        horseController = GetComponent<HorseController>();

        StartCoroutine("Run");
	}

    private void FixedUpdate()
    {
        Vector2 pos = transform.position;
        // The ray starts one radius ahead and half a radius up, a point outside a circle of that
        // radius centred on the transform, so it does not start inside its own collider.
        pos.x += ((CircleCollider2D)collider2D).radius;
        pos.y += ((CircleCollider2D)collider2D).radius / 2;
        RaycastHit2D hit = Physics2D.Raycast(pos, Vector2.right, Mathf.Infinity
            , 1 << transform.gameObject.layer);

        if (hit.collider != null)
        {
            // Measured between the two transforms, not from the ray's hit point.
            float distance = Vector2.Distance(transform.position, hit.collider.transform.position);

            // A new threshold between jumpDistanceMin and jumpDistanceMax is drawn every step, so
            // jump timing varies from step to step.
            if (distance < Random.Range(jumpDistanceMin, jumpDistanceMax))
            {
                horseController.Jump();
            }
            
        }

    }

    IEnumerator Run()
    {
        while (true)
        {
            if (horseController.inputEnabled)
            {

                horseController.Run();

            }

            float beatInterval = Random.Range(beatIntervalMin, beatIntervalMax);
            yield return new WaitForSeconds(beatInterval);
        }
    }
}
