namespace Survival {
	/// <summary>
	/// Anything that a hit can hurt: the player and the animals.
	/// </summary>
	public interface HitableObject
	{
		void GetHit(float damage);
	}
}
