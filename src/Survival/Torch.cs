using UnityEngine;

namespace Survival {
	public class Torch : MonoBehaviour {

		private float torchTimer = 0f;
		public float torchTime = 100f;
		
		/// <summary>
		/// 'new' hides the deprecated Component.light member.
		/// </summary>
		public new Light light;
		public float maxLightIntensity = 2f;
		private float lightIntensity = 0f;
		private float lightIntensitySpeed;
		
		public ParticleSystem flame;
		public float flameRate;

		bool off = false;

		void Start () {
			
		}

		void FixedUpdate () {
			if (Game.Instance.state == Game.GameState.Game) {
				// Counts down in fixed steps only during Game state, so pausing stops the burn.
				// After expiry, the light and the flame emission fade with SmoothDamp, and once
				// intensity falls under 0.2 the torch snaps fully off.
				if (torchTimer > 0f) {
					torchTimer -= Time.fixedDeltaTime;
				} else if (!off) {
					lightIntensity = Mathf.SmoothDamp (lightIntensity, 0f, ref lightIntensitySpeed, 0.5f);
					float value = lightIntensity / maxLightIntensity;
					if (lightIntensity < 0.2f) {
						lightIntensity = 0f;
						value = 0f;
						off = true;
					}
					light.intensity = lightIntensity;
					flame.emissionRate = value * flameRate;
				}
			}
		}

		public void ResetTorch(float time)
		{
			torchTimer = torchTime = time;
			lightIntensity = maxLightIntensity;
			light.intensity = maxLightIntensity;
			flame.emissionRate = flameRate;
			lightIntensitySpeed = 0f;
			off = false;
		}

		public float TimeValue() 
		{
			// Returns 0..1 for the torch button fill. torchTime must not be zero.
			return Mathf.Clamp01(torchTimer / torchTime);
		}
	}
}
