using UnityEngine;

public class UISounds : MonoBehaviour
{
	/// <summary>
	/// Plays sounds by clip name (click, inventory, paper, food, bag, tree, mining, attack) through
	/// the scene's UISounds object, which holds the clips and one source.
	/// </summary>
	public static UISounds Instance;

	public AudioSource source;
	public AudioClip[] clips;

	void Awake()
	{
		Instance = this;
	}

	public static void PlayClick()
	{
		PlaySound("click");
	}

	/// <summary>
	/// A one-shot over whatever the source plays.
	/// </summary>
	public static void PlaySound(string name)
	{
		Instance.source.PlayOneShot(Instance.GetClip(name));
	}

	/// <summary>
	/// Starts the clip on the source itself, so each call starts it again.
	/// </summary>
	public static void PlaySoundWithAudioSource(string name)
	{
		Instance.source.clip = Instance.GetClip(name);
		Instance.source.Play();
	}

	private AudioClip GetClip(string name)
	{
		return System.Array.Find(clips, clip => clip.name == name);
	}
}
