/*
 * Counts down three seconds after the scene starts. It then shows the start UI once and hides the
 * "Splash" object.
 */
using UnityEngine;

public class Loader : MonoBehaviour
{
    private bool isStart = false;
	private float countdown = 3;
    void Start()
    {
    }

	void Update () 
	{
		if (!isStart) {
			this.countdown -= Time.deltaTime;
			if (this.countdown <= 0) {
				isStart = true;
				print ("starting");
				FindObjectOfType<GameStateController> ().showUIStart ();
                GameObject.Find("Splash").SetActive(false);
			}
		}
	}
}
