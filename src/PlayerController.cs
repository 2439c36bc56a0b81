/*
 * Makes the player bounce and counts its landings and coins, and shows the restart panel once it
 * drops out of view. Each landing on a tagged platform while not rising sets an upward velocity.
 * Engine.Step moves the body from that velocity and gravity. Update clears movementUP once the
 * velocity turns downward, which lets the next landing bounce again.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour {

	public Rigidbody2D rb;
	public SoundController _SoundController;
	public AudioClip fall;
	public bool death;
	public bool movementUP;
	public int achiv_counter_meduza;
	public int achiv_counter_coins;

	void Awake ()
	{
		rb = GetComponent<Rigidbody2D>();
	}

	void Start ()
	{
		_SoundController = GameObject.Find("SoundController").GetComponent<SoundController>();
	}

	void Update ()
	{
		// Any downward speed ends the rise, so the next platform the player touches catches it.
		if (rb.velocity.y < 0)
		{
			movementUP = false;
		}
		// Below the camera's view: the restart panel shows once, until GameController clears death.
		Camera cam = Camera.main;
		if (!death && transform.position.y < cam.transform.position.y - cam.orthographicSize)
		{
			death = true;
			GameObject.Find("GameController").GetComponent<GameController>().ShowRestartPanel();
		}
	}

	void OnCollisionEnter2D (Collision2D collision)
	{
		string tag = collision.gameObject.tag;
		// Rising, the player passes up through platforms.
		if (movementUP || (tag != "Platform" && tag != "PlatformFall" && tag != "platformX2"))
		{
			return;
		}
		movementUP = true;
		// For example, a platformX2 landing gives 20 upward against 10 for the others, about twice
		// the height of rise under constant gravity.
		rb.velocity = new Vector2(0, tag == "platformX2" ? 20 : 10);
		achiv_counter_meduza++;
		if (tag == "PlatformFall")
		{
			Falling_Platform _fp = collision.gameObject.GetComponent<Falling_Platform>();
			// The platform falls timeToFall seconds after the landing, 0.5 s in the example scene.
			_fp.Invoke("startFall", _fp.timeToFall);
		}
	}

	void OnTriggerEnter2D (Collider2D other)
	{
		if (other.GetComponent<CoinController>())
		{
			achiv_counter_coins++;
			GameController.AddCoin();
			Destroy(other.gameObject);
		}
	}
}
