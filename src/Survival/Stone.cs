using UnityEngine;

namespace Survival {
	/// <summary>
	/// A stone on the stones layer. The pickaxe adds to progress, and each time it reaches hardness
	/// the player gets one Stone; the stone is never used up.
	/// </summary>
	public class Stone : MonoBehaviour
	{
		public float progress;
		public float hardness;
	}
}
