/*
 * Makes the camera follow the player upward only; it never moves down.
 */
using UnityEngine;
public class CameraController : MonoBehaviour {
	public Transform player;
	public float smoothSpeed = 3;
	public Vector3 upLastPoint;

	private void LateUpdate()
	{
		if (player.position.y>transform.position.y)
		{
			Vector3 cameraPos = new Vector3(transform.position.x, player.position.y, transform.position.z);
			// The lerp factor is smoothSpeed*deltaTime, so 3 at 60 fps closes 5% of the gap each
			// frame.
			transform.position = Vector3.Lerp(transform.position, cameraPos, smoothSpeed * Time.deltaTime);
			upLastPoint = player.position;
		}
	}
}
