/*
 * Placeholder that, on Start, instantiates the platform prefab selected by its flags at its own
 * position, moves it under its own parent, hides its own sprite and deactivates itself.
 */
using UnityEngine;

public class ForGenerationJelly : MonoBehaviour 
{
	public bool isSimplePlatform;
	public GameObject[] platform;
	public bool isX2JumpForce;
	public GameObject X2JumpForcePlatform;
	public bool isFallingPlatform;
	public GameObject FallingPlatform;
	public bool isHorizontalPlatform;
	public GameObject HorizontalPlatform;
	public bool isVerticalPlatform;
	public GameObject VerticalPlatform;
	private SpriteRenderer _sp;

    void Start()
    {
		_sp = GetComponent<SpriteRenderer>();
		GameObject _temp= null;
		// The flags are checked independently, so each set flag instantiates its own prefab. Only
		// the last one assigned to _temp gets reparented, with vertical taking priority over
		// horizontal, then falling, X2 and simple.
		if (isSimplePlatform)
		{
			_temp = Instantiate(platform[Random.Range(0,platform.Length)],transform.position,Quaternion.identity);
		}
		if (isX2JumpForce)
		{
			_temp = Instantiate(X2JumpForcePlatform,transform.position,Quaternion.identity);
		}
        if (isFallingPlatform)
        {
            _temp = Instantiate(FallingPlatform, transform.position, Quaternion.identity);
        }
		if (isHorizontalPlatform)
        {
            _temp = Instantiate(HorizontalPlatform, transform.position, Quaternion.identity);
        }
		if (isVerticalPlatform)
        {
            _temp = Instantiate(VerticalPlatform, transform.position, Quaternion.identity);
        }
		// Needs at least one flag set, because _temp starts null.
		_temp.transform.SetParent(transform.parent);
		_sp.enabled = false;
		this.gameObject.SetActive(false);
	}
}
