/*
 * A bag icon that passes clicks to its BagUI only when selectable, and shows selection by tinting
 * its background green instead of translucent black.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Survival
{
    public class BagUIItem : MonoBehaviour
    {
        public Image background;
        public Text countLabel;

        public BagUI bagUI;
        public Items.ItemTipe type;

        public bool selectable;

        // Use this for initialization
        void Start()
        {
            Unselect();
        }

        public void OnSelect()
        {
            if (selectable)
            {
                bagUI.SelectItem(this);
            }
        }

        public void Unselect()
        {
            background.color = new Color(0, 0, 0, 0.27f);
        }

        public void Select()
        {
            background.color = new Color(0, 1, 0, 0.27f);
        }
    }
}
