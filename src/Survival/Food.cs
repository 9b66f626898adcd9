using UnityEngine;

namespace Survival {
	/// <summary>
	/// A piece of food to pick up.
	/// </summary>
	public class Food : MonoBehaviour
	{
		private bool eaten;

		/// <summary>
		/// True the first time only, so a piece is counted once even when two triggers reach it
		/// before it is destroyed.
		/// </summary>
		public bool Eat ()
		{
			if (eaten) {
				return false;
			}
			eaten = true;
			return true;
		}
	}
}
