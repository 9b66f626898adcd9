/*
 * Holds three recipes (torch, bonfire and bow) as data on a scene component that publishes itself
 * through the static Instance in Awake, so other code can reach the recipes once that Awake has
 * run.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Survival
{
    /// <summary>
    /// One recipe: the item made, how many, the seconds it takes and the ingredients it spends.
    /// </summary>
    public class CraftingItem
    {
        public Items.ItemTipe type;
        public int itemCount;
        public float makingTime;
        /// <summary>
        /// Ingredient type mapped to the count spent per craft; the bonfire, for one, takes 3 Wood
        /// and 2 Stone.
        /// </summary>
        public Dictionary<Items.ItemTipe, int> itemIngredients;
    }

    /// <summary>
    /// The recipes that the bag screen offers.
    /// </summary>
    public class Craft : MonoBehaviour
    {
        /// <summary>
        /// Null until a Craft has woken; a later Craft's Awake replaces it.
        /// </summary>
        public static Craft Instance;

        /// <summary>
        /// Field initializers run per component, so each Craft gets its own recipe objects.
        /// </summary>
        public CraftingItem torch = new CraftingItem
        {
            type = Items.ItemTipe.Torch,
            itemCount = 1,
            makingTime = 2f,
            itemIngredients = new Dictionary<Items.ItemTipe, int> { { Items.ItemTipe.Wood, 1 } }
        };

        public CraftingItem bonfire = new CraftingItem
        {
            type = Items.ItemTipe.Bonfire,
            itemCount = 1,
            makingTime = 4f,
            itemIngredients = new Dictionary<Items.ItemTipe, int> { { Items.ItemTipe.Wood, 3 }, { Items.ItemTipe.Stone, 2 } }
        };

        public CraftingItem bow = new CraftingItem
        {
            type = Items.ItemTipe.Bow,
            itemCount = 1,
            makingTime = 3f,
            itemIngredients = new Dictionary<Items.ItemTipe, int> { { Items.ItemTipe.Wood, 3 }, { Items.ItemTipe.Stone, 1 } }
        };

        void Awake()
        {
            Instance = this;
        }
    }
}
