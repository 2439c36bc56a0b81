using UnityEngine;

public class SoundController : MonoBehaviour {

	public static bool startGame;
	public AudioSource _AudioSource_for_Musick;
	public AudioSource _AudioSource_for_Sound;
	public bool _stateSoundPlay;
	public bool _stateMusickPlay;

	void Start ()
	{
		// A stored 0, including a missing key, means on, as in playSound.
		_stateSoundPlay = PlayerPrefs.GetInt("stateSoundPlay")==0;
		_stateMusickPlay = PlayerPrefs.GetInt("StateMusick")==0;
		_AudioSource_for_Musick.mute = !_stateMusickPlay;
	}

	public void setStateMusick()
	{
		_stateMusickPlay = !_stateMusickPlay;
		// Muted rather than silenced, since GameController sets the volume under ads.
		_AudioSource_for_Musick.mute = !_stateMusickPlay;
		PlayerPrefs.SetInt("StateMusick", _stateMusickPlay ? 0 : 1);
		PlayerPrefs.Save();
	}

	public void setStateSound()
	{
		_stateSoundPlay = !_stateSoundPlay;
		PlayerPrefs.SetInt("stateSoundPlay", _stateSoundPlay ? 0 : 1);
		PlayerPrefs.Save();
	}

	public void PlaySound(AudioClip _clip)
	{
		if (_stateSoundPlay)
		{
			_AudioSource_for_Sound.PlayOneShot(_clip);
		}
	}
}
