/*
 * Spawner that, on Start, instantiates one of four coin prefabs at its own position under its own
 * parent, then deactivates itself.
 */
using UnityEngine;

public class CreateCoin : MonoBehaviour {
	public GameObject coinSimple;
	public GameObject coinSimpleX2;
	public GameObject coinSimpleX4;
	public GameObject coinSimpleX6;
	public GameObject[] allCoins= new GameObject[4];
	void Start ()
    {
		allCoins[0]=coinSimple;
		allCoins[1]=coinSimpleX2;
		allCoins[2]=coinSimpleX4;
		allCoins[3]=coinSimpleX6;
		GameObject _temp = Instantiate(randomCoin(),transform.position,Quaternion.identity);
		_temp.transform.SetParent(transform.parent);
		this.gameObject.SetActive(false);
	}
	
	GameObject randomCoin()
	{
		// The integer Range excludes its maximum, so the index is 0 to 3.
		return allCoins[Random.Range(0,allCoins.Length)];
	}
}
