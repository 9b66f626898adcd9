using System.Collections.Generic;
using UnityEngine;

namespace Survival
{
    /// <summary>
    /// The player's bag: item counts by type. A type keeps its key once it has entered the bag,
    /// even at a count of zero.
    /// </summary>
    public class Bag : MonoBehaviour
    {
        public Dictionary<Items.ItemTipe, int> items = new Dictionary<Items.ItemTipe, int>();

        public int GetItemCount(Items.ItemTipe type)
        {
            int count;
            items.TryGetValue(type, out count);
            return count;
        }

        public void SetItemCount(Items.ItemTipe type, int count)
        {
            items[type] = count;
        }

        /// <summary>
        /// Hands the bag to the bag screen, which rebuilds its grid from it.
        /// </summary>
        public void ShowItems()
        {
            Game.Instance.bag.ResetBag(this);
        }
    }
}
