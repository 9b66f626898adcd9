using UnityEngine;

namespace Survival {
	/// <summary>
	/// The bow's arrow. Once shot it moves each physics step; the first hitable object on the
	/// enemies layer that it reaches is hurt, and an animal's bar stays shown for labelTime.
	/// </summary>
	public class Arrow : MonoBehaviour
	{
		public float damage;
		public float labelTime = 5f;
		public float lifeTime = 5f;

		private Vector3 velocity;
		private bool isFlying;

		public void StartArrow(Vector3 _velocity)
		{
			velocity = _velocity;
			isFlying = true;
		}

		void FixedUpdate () {
			if (isFlying) {
				Vector3 step = velocity * Time.fixedDeltaTime;
				RaycastHit hit;
				if (Physics.Raycast(new Ray(transform.position, step), out hit, step.magnitude, 1 << PlayerController.Instance.enemiesLayer)) {
					HitableObject target = hit.collider.gameObject.GetComponent<HitableObject>();
					if (target != null) {
						target.GetHit(damage);
						Animal animal = target as Animal;
						if (animal != null) {
							PlayerController.Instance.bowTarget = animal;
							PlayerController.Instance.bowTargetLabelTimer = labelTime;
						}
						isFlying = false;
						Destroy(gameObject);
						return;
					}
				}
				transform.position += step;
				lifeTime -= Time.fixedDeltaTime;
				if (lifeTime < 0f) {
					isFlying = false;
					Destroy(gameObject);
				}
			}
		}
	}
}
