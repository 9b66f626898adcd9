/*
 * Tracks collected crystals and writes them to the GUI label as count/max. For example, 3 of 10
 * reads "3/10".
 */
using UnityEngine;


namespace Survival {
	public class Quests : MonoBehaviour {
		
		public static Quests Instance;
		private int cristalCount;
		public int crystalMaxCount;
		
		public int CristalCount {
			
			get {
				return cristalCount;
			}
			set {
				cristalCount = value;
				Game.Instance.crystalCount.text = cristalCount.ToString() + "/" + crystalMaxCount.ToString();
				
			}
		}
		
		void Start () {
			Instance = this;
		}
	}
}
