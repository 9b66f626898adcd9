/*
 * Lists the item types that the bag, the recipes and the inventory UI key their counts and prefabs
 * by.
 */
using UnityEngine;

namespace Survival
{
    public class Items
    {
        public enum ItemTipe { 
            Meat,
            Pickaxe,
            Axe,
            Bow,
            Torch,
            Wood,
            Bonfire,
            Stone
        }
    }
}
