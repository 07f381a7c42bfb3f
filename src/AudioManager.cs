using UnityEngine;

public enum MusicType
{
	Music_MainInterface,
}

public class AudioManager : MonoBehaviour
{
	public static AudioManager instance;

	AudioSource _musicSource;

	void Awake()
	{
		instance = this;
		_musicSource = GetComponent<AudioSource>();
	}

	/// <summary>
	/// Plays the music's clip from Resources/Music; a clip that already plays goes on.
	/// </summary>
	public void PlayBackGroundMusic(MusicType type, bool isLoop)
	{
		AudioClip clip = Resources.Load<AudioClip>("Music/" + type);
		if (_musicSource.clip == clip && _musicSource.isPlaying)
		{
			return;
		}
		_musicSource.clip = clip;
		_musicSource.loop = isLoop;
		_musicSource.Play();
	}
}
