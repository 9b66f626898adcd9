using UnityEngine;

namespace Survival {
	/// <summary>
	/// An animal on the enemies layer. Killed, it leaves its meat where it stood and is destroyed.
	/// </summary>
	public class Animal : MonoBehaviour, HitableObject
	{
		public float maxHealth;
		public float Health;
		public GameObject meatPref;

		void Awake () {
			Health = maxHealth;
		}

		public void GetHit(float damage)
		{
			if (Health > 0f) {
				Health -= damage;
				if (Health <= 0f) {
					Instantiate(meatPref, transform.position, transform.rotation);
					Destroy(gameObject);
				}
			}
		}
	}
}
