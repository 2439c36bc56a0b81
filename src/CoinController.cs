/*
 * Moves a coin down its up axis every frame and destroys it 15 units below the camera, while a
 * coroutine refreshes its speed from the score.
 */
using UnityEngine;
using System.Collections;

public class CoinController : MonoBehaviour {
	public float speed;
	public Camera _cam;
	void Start ()
	{
		_cam = Camera.main;
		StartCoroutine(checkDistansePlayer());
	}
	
	// Update is called once per frame
	void Update () {

		if (transform.position.y+15<_cam.transform.position.y)
		{
			Destroy(gameObject);
		}
		transform.position -= (transform.up*speed );
	}

	IEnumerator checkDistansePlayer()
	{
		yield return new WaitForSeconds(0.1f);
		StartCoroutine(checkDistansePlayer());
		// Speed is per frame: a score of 300 gives sqrt(90000)/10000 = 0.03 units.
		speed =  (Mathf.Sqrt(100f* (3* GameController.PlayerScore)))/10000;
	}
}
