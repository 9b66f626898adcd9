using UnityEngine;

public class MusicPlayer : MonoBehaviour
{
	/// <summary>
	/// The game's music on its own source: started with the scene, low while playing, full on
	/// Lose.
	/// </summary>
	public static MusicPlayer Instance;

	public AudioSource source;
	public float minVolume = 0.3f;
	public float maxVolume = 1f;

	void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		source.Play();
	}

	public void Play()
	{
		source.UnPause();
	}

	public void Pause()
	{
		source.Pause();
	}

	public void MinVolume()
	{
		source.volume = minVolume;
	}

	public void MaxVolume()
	{
		source.volume = maxVolume;
	}
}
