/*
 * Drives the bag screen: it lays out one icon per item type the player holds, lets the player pick
 * and use one, and runs timed crafting of torch, bonfire and bow. Start builds the type-to-prefab
 * map and the recipe icon rows, so prefabs must be filled before ResetCraftField runs. ResetBag
 * stores the bag that CheckIngredients and crafting read, so it must be called before any craft
 * button. Crafting takes the ingredients at once, counts down in Update and then adds the product
 * and rebuilds the grid. While isCrafting is set, selecting, using and starting another craft are
 * ignored.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Survival
{
    public class BagUI : MonoBehaviour
    {
        public RectTransform BagItems;

        public GameObject meatItemPref;
        public GameObject pickaxeItemPref;
        public GameObject axeItemPref;
        public GameObject bowItemPref;
        public GameObject torchItemPref;
        public GameObject woodItemPref;
        public GameObject stoneItemPref;
        public GameObject bonfireItemPref;

        /// <summary>
        /// Holds one prefab per item type, all eight filled in Start; ResetBag draws the grid in
        /// this map's enumeration order, and a type missing from it could not be shown or drawn as
        /// an ingredient.
        /// </summary>
        private Dictionary<Items.ItemTipe, GameObject> prefabs;

        private Bag playerBag;

        /// <summary>
        /// Icons currently in the grid, owned here: ResetBag destroys every one before rebuilding.
        /// </summary>
        private List<BagUIItem> items;
        private BagUIItem selectedItem;

        public GameObject usingButton;

        /// <summary>
        /// Set by CraftSomeItem and cleared in Update when the timer ends; while set, SelectItem,
        /// UseItem and the craft buttons do nothing.
        /// </summary>
        public bool isCrafting;
        private float craftTimer;
        private CraftingItem craftingItem;

        public RectTransform torchField;
        public Image torchFieldBackground;

        public RectTransform bonfireField;
        public Image bonfireFieldBackground;

        public RectTransform bowField;
        public Image bowFieldBackground;

        public GameObject craftBar;
        public Image craftProgressBar;

        // Use this for initialization
        void Start()
        {
            prefabs = new Dictionary<Items.ItemTipe, GameObject>();
            prefabs.Add(Items.ItemTipe.Meat, meatItemPref);
            prefabs.Add(Items.ItemTipe.Torch, torchItemPref);
            prefabs.Add(Items.ItemTipe.Pickaxe, pickaxeItemPref);
            prefabs.Add(Items.ItemTipe.Axe, axeItemPref);
            prefabs.Add(Items.ItemTipe.Bow, bowItemPref);
            prefabs.Add(Items.ItemTipe.Wood, woodItemPref);
            prefabs.Add(Items.ItemTipe.Stone, stoneItemPref);
            prefabs.Add(Items.ItemTipe.Bonfire, bonfireItemPref);

            items = new List<BagUIItem>();

            usingButton.SetActive(false);

            // Each recipe row is built once; its icons show the required amounts, not the player's
            // counts.
            ResetCraftField(torchField, Craft.Instance.torch);
            ResetCraftField(bonfireField, Craft.Instance.bonfire);
            ResetCraftField(bowField, Craft.Instance.bow);
        }

        // Update is called once per frame
        void Update()
        {
            // The whole countdown sits inside this state check, so a craft pauses while the game
            // is in any state other than Bag.
            if (Game.Instance.state == Game.GameState.Bag)
            {
                if (isCrafting)
                {
                    if (craftTimer > 0)
                    {
                        // Unscaled time keeps crafting going even when Time.timeScale is zero.
                        craftTimer -= Time.unscaledDeltaTime;
                        // Fill is the elapsed fraction: with makingTime 4 and 1 second left, it is
                        // 1 - 0.25 = 0.75.
                        craftProgressBar.fillAmount = 1 - Mathf.Clamp01(craftTimer / craftingItem.makingTime);
                    }
                    else
                    {
                        // Completion runs on the first frame after the timer reaches zero or
                        // below; the ingredients were already taken in CraftSomeItem, so only the
                        // product is added here.
                        PlayerController.Instance.bag.SetItemCount(craftingItem.type, playerBag.GetItemCount(craftingItem.type) + craftingItem.itemCount);
                        isCrafting = false;
                        craftBar.SetActive(false);
                        // Rebuilding the grid shows both the consumed ingredients and the new
                        // product, and recolours the recipe fields.
                        ResetBag(playerBag);
                        UISounds.PlaySound("inventory");
                    }
                }
            }
        }

        public void ResetCraftField(RectTransform field, CraftingItem item)
        {
            int counter = 0; 
            foreach (KeyValuePair<Items.ItemTipe, int> pair in item.itemIngredients)
            {
                GameObject itemGO = Instantiate(prefabs[pair.Key]);
                RectTransform itemTransform = itemGO.GetComponent<RectTransform>();
                itemTransform.parent = field;
                itemTransform.localScale = Vector3.one;
                // Icons run left to right 65 units apart from x = 115, so the third ingredient
                // sits at x = 245.
                itemTransform.anchoredPosition = new Vector2(115 + 65 * counter, -35f);
                itemTransform.sizeDelta = new Vector2(60f, 60f);

                BagUIItem bagItem = itemGO.GetComponent<BagUIItem>();
                bagItem.countLabel.text = pair.Value.ToString();

                counter++;
            }
        }

        public void ResetBag(Bag _playerBag)
        {
            playerBag = _playerBag;

            int counter = 0;
            // Destroys the old icons and empties the list; selectedItem is cleared next because it
            // could point at one of them.
            while (items.Count > 0)
            {
                GameObject.Destroy(items[0].gameObject);
                items.RemoveAt(0);
            }

            selectedItem = null;
            usingButton.SetActive(false);

            foreach (KeyValuePair<Items.ItemTipe, GameObject> pair in prefabs)
            {
                // A type is drawn only when the bag has a key for it with a count above zero.
                if (playerBag.items.ContainsKey(pair.Key) && playerBag.items[pair.Key] > 0)
                {
                    GameObject go = Instantiate(pair.Value);
                    RectTransform rt = go.GetComponent<RectTransform>();
                    rt.parent = BagItems;
                    rt.localScale = Vector3.one;
                    // Four columns, 90 units apart, with rows 100 units apart: the sixth icon
                    // (counter 5) lands in column 1, row 1, at (130, -180).
                    rt.anchoredPosition = new Vector2(40 + 90 * (counter % 4), -80 - 100 * (counter / 4));
                    counter++;
                    BagUIItem item = go.GetComponent<BagUIItem>();
                    item.type = pair.Key;
                    item.bagUI = this;
                    item.selectable = true;
                    // A count of one leaves the label empty; only stacks of two or more show a
                    // number.
                    if (playerBag.items[item.type] > 1)
                    {
                        item.countLabel.text = playerBag.items[item.type].ToString();
                    }
                    else
                    {
                        item.countLabel.text = string.Empty;
                    }
                    items.Add(item);
                }
            }

            // Each recipe field turns translucent green when the bag holds enough of every
            // ingredient, otherwise translucent red.
            torchFieldBackground.color = CheckIngredients(Craft.Instance.torch, playerBag) ? new Color(0, 0.4f, 0, 0.31f) : new Color(0.4f, 0, 0, 0.31f);
            bonfireFieldBackground.color = CheckIngredients(Craft.Instance.bonfire, playerBag) ? new Color(0, 0.4f, 0, 0.31f) : new Color(0.4f, 0, 0, 0.31f);
            bowFieldBackground.color = CheckIngredients(Craft.Instance.bow, playerBag) ? new Color(0, 0.4f, 0, 0.31f) : new Color(0.4f, 0, 0, 0.31f);
        }

        public void SelectItem(BagUIItem item)
        {
            if (!isCrafting)
            {
                // Only one icon is highlighted at a time; the previous one is reset before the new
                // one is marked.
                if (selectedItem != null)
                {
                    selectedItem.Unselect();
                }
                selectedItem = item;
                selectedItem.Select();
                usingButton.SetActive(true);
            }
        }

        public void UseItem()
        {
            if (!isCrafting && selectedItem != null)
            {
                if (PlayerController.Instance != null)
                {
                    switch (selectedItem.type)
                    {
                        // Eating adds 0.6 satiety and a fifth of max health, removes one meat,
                        // then closes the bag.
                        case Items.ItemTipe.Meat:
                            PlayerController.Instance.Satiety += 0.6f;
                            PlayerController.Instance.Health += PlayerController.Instance.maxHealth * 0.2f;
                            PlayerController.Instance.bag.SetItemCount(selectedItem.type, PlayerController.Instance.bag.GetItemCount(selectedItem.type) - 1);
                            Game.Instance.OnCloseBagButton();
                            break;
                        case Items.ItemTipe.Pickaxe:
                            PlayerController.Instance.TakeOutPickaxe();
                            Game.Instance.OnCloseBagButton();
                            break;
                        case Items.ItemTipe.Axe:
                            PlayerController.Instance.TakeOutAxe();
                            Game.Instance.OnCloseBagButton();
                            break;
                        case Items.ItemTipe.Bow:
                            PlayerController.Instance.TakeOutBow();
                            Game.Instance.OnCloseBagButton();
                            break;
                        case Items.ItemTipe.Torch:
                            PlayerController.Instance.TakeOutTorch();
                            Game.Instance.OnCloseBagButton();
                            break;
                        // The bonfire switches to building mode without closing the bag here or
                        // taking the item; Building.OK takes one bonfire when it is placed. Wood
                        // and Stone have no case, so using them does nothing.
                        case Items.ItemTipe.Bonfire:
                        {
                            Game.Instance.OnStartBuildingButton();
                        }
                            break;
                    }
                }
            }
        }

        public void CraftTorch()
        {
            UISounds.PlayClick();
            // The click sound plays even when the craft is refused.
            if (!isCrafting && CheckIngredients(Craft.Instance.torch, playerBag))
            {
                CraftSomeItem(Craft.Instance.torch, playerBag);
            }
        }

        public void CraftBonfire()
        {
            UISounds.PlayClick();
            if (!isCrafting && CheckIngredients(Craft.Instance.bonfire, playerBag))
            {
                CraftSomeItem(Craft.Instance.bonfire, playerBag);
            }
        }

        public void CraftBow()
        {
            UISounds.PlayClick();
            if (!isCrafting && CheckIngredients(Craft.Instance.bow, playerBag))
            {
                CraftSomeItem(Craft.Instance.bow, playerBag);
            }
        }

        /// <summary>
        /// Clears any selection, starts the timer and takes the ingredients from the bag at once.
        /// The grid is not redrawn here, so it shows the old counts until Update calls ResetBag
        /// when the craft ends.
        /// </summary>
        private void CraftSomeItem(CraftingItem item, Bag playerBag)
        {
            if (selectedItem != null)
            {
                selectedItem.Unselect();
                usingButton.SetActive(false);
                selectedItem = null;
            }

            isCrafting = true;
            craftBar.SetActive(true);
            craftProgressBar.fillAmount = 0;
            craftTimer = item.makingTime;
            craftingItem = item;

            foreach (KeyValuePair<Items.ItemTipe, int> pair in item.itemIngredients)
            {
                playerBag.SetItemCount(pair.Key, playerBag.GetItemCount(pair.Key) - pair.Value);
            }
        }

        /// <summary>
        /// Returns true when the bag holds at least the required count of every ingredient,
        /// stopping at the first one that falls short; a recipe with no ingredients passes.
        /// </summary>
        public bool CheckIngredients(CraftingItem item, Bag playerBag)
        {
            bool result = true;
            foreach (KeyValuePair<Items.ItemTipe, int> pair in item.itemIngredients)
            {
                int itemCount = playerBag.GetItemCount(pair.Key);
                if (itemCount < pair.Value)
                {
                    result = false;
                    break;
                }
            }
            return result;
        }
    }
}
