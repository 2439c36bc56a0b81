/*
 * Drives a sound or music toggle button. On Start it reads the stored state and shows sprite 0 for
 * on and sprite 1 for off. PlaySound plays the click clip, picks the sprite from SoundController's
 * current state, and then asks SoundController to toggle it.
 */
using UnityEngine;
using UnityEngine.UI;

public class playSound : MonoBehaviour {

	public AudioClip _AudioClip;
	public SoundController _SoundController;
	public Sprite[] allStateBt;
	public bool isMusickBT;
	public Image _selfImage;

	public bool _stateSoundPlay=true;
	public bool _stateMusickPlay=true;
	void Start ()
	{
		_SoundController = GameObject.Find("SoundController").GetComponent<SoundController>();
		// A stored 0, or a missing key, means on, so a fresh install starts with sound on.
		_stateSoundPlay = PlayerPrefs.GetInt("stateSoundPlay")==0;
		_stateMusickPlay = PlayerPrefs.GetInt("StateMusick")==0;

		if (allStateBt.Length>0)
		{
			if (isMusickBT)
			{
				if (_stateMusickPlay)
				{
					_selfImage.sprite =  allStateBt[0];
				}else
				{
					_selfImage.sprite =  allStateBt[1];
				}
			}
			if (!isMusickBT)
			{
				if (_stateSoundPlay)
				{
					_selfImage.sprite =  allStateBt[0];
				}else
				{
					_selfImage.sprite =  allStateBt[1];
				}
			}
		}

	}
	
	public void PlaySound()
	{
		if (_SoundController)
		{
			_SoundController.PlaySound(_AudioClip);
		}

		if (allStateBt.Length>0)
		{
			if (isMusickBT)
			{
				// The sprite is chosen before the toggle, so music that is playing now gets sprite
				// 1, the off sprite.
				if (_SoundController._stateMusickPlay)
				{
					_selfImage.sprite =  allStateBt[1];
				}else
				{
					_selfImage.sprite =  allStateBt[0];
				}
				_SoundController.setStateMusick();
			}else
			{
				if (_SoundController._stateSoundPlay)
				{
					_selfImage.sprite =  allStateBt[1];
				}else
				{
					_selfImage.sprite =  allStateBt[0];
				}
				_SoundController.setStateSound();
			}
		}
	}
}
