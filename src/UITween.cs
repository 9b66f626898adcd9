using UnityEngine;

public class UITween : MonoBehaviour
{
	/// <summary>
	/// Pulses a HUD element's scale while Enabled, in unscaled time so that it pulses in a paused
	/// state too; set false, the element returns to its own scale.
	/// </summary>
	public float amplitude = 0.1f;
	public float speed = 6f;

	private Vector3 scale;
	private float time;
	private bool isEnabled;

	public bool Enabled
	{
		get {
			return isEnabled;
		}
		set {
			isEnabled = value;
			if (!isEnabled) {
				time = 0f;
				transform.localScale = scale;
			}
		}
	}

	void Awake()
	{
		scale = transform.localScale;
	}

	void Update()
	{
		if (isEnabled) {
			time += Time.unscaledDeltaTime;
			transform.localScale = scale * (1f + amplitude * Mathf.Sin(time * speed));
		}
	}
}
