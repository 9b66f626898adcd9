using UnityEngine;

namespace Survival {
	/// <summary>
	/// A tree on the trees layer. The axe lowers its HP; at zero it falls, leaving its wood.
	/// </summary>
	public class Tree : MonoBehaviour
	{
		public float maxHP;
		private float hp;
		public GameObject woodPref;

		public float HP
		{
			get {
				return hp;
			}
			set {
				if (hp > 0f && value <= 0f) {
					Instantiate(woodPref, transform.position, transform.rotation);
					Destroy(gameObject);
				}
				hp = value;
			}
		}

		void Awake () {
			hp = maxHP;
		}
	}
}
