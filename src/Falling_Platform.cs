/*
 * Drops a platform and can bring it back. startFall hands the Rigidbody2D to gravity and disables
 * its collider. If canReturn is set, timeToReturn later the body is frozen and tweened back over
 * 10 s, with the collider re-enabled 5 s into that tween.
 */
using UnityEngine;
using DG.Tweening;

public class Falling_Platform : MonoBehaviour {

	public float timeToFall;
	public bool canReturn;
	public float timeToReturn;

    PolygonCollider2D _PolygonCollider2D;
	Vector2 startPosition;
	Rigidbody2D _rb;

    void Start()
    {
        _rb = GetComponent<Rigidbody2D>();
        _PolygonCollider2D = GetComponent<PolygonCollider2D>();
        // This is the spawn point that returnPlatform tweens back to.
        startPosition = transform.position;
    }
	public void startFall()
	{
		_rb.isKinematic = false;
		_rb.gravityScale = 1;
		_PolygonCollider2D.enabled = false;
		if (canReturn)
		{
			Invoke("returnPlatform",timeToReturn);
		}
	}

	void returnPlatform()
	{
		_rb.gravityScale = 0;
		_rb.isKinematic = true;
		_rb.velocity = Vector2.zero;
		Invoke("OnEnablePysics",5f);
		gameObject.transform.DOMove(startPosition,10f);
	}

	void OnEnablePysics()
	{
		_PolygonCollider2D.enabled = true;
	}
}
