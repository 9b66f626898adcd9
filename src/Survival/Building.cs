/*
 * Shows a bonfire preview on the terrain under the first touch, green when the surface is flat
 * enough and red when it is not. The OK button places a real bonfire at the preview's pose and
 * takes one bonfire from the player's bag. Cancel removes the preview. Both buttons are wired up
 * in Start.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Survival
{
    public class Building : MonoBehaviour
    {
        public Camera cam;

        public GameObject bonfirePref;
        public GameObject bonfireHighlightedPref;

        private Transform item;
        private Transform temp;
        private Renderer[] itemRenderers;
        private bool isOK;

        public int terrainLayer;

        private int layerMask;

        // Use this for initialization
        void Start()
        {
            // Turns the layer index into a raycast mask, so layer 8 gives 256.
            layerMask = 1 << terrainLayer;
            // Helper transform used only to work out the LookAt rotation for the preview.
            temp = new GameObject("___temp_building").transform;
            Game.Instance.buildingCancelButton.onClick.AddListener(Cancel);
            Game.Instance.buildingOKButton.onClick.AddListener(OK);
        }

        // Update is called once per frame
        void Update()
        {
            if (Game.Instance.state == Game.GameState.Building)
            {
                bool needShowItem = false;
                RaycastHit hitInfo = new RaycastHit();
                if (Input.touchCount > 0)
                {
                    var touch = Input.GetTouch(0);

                    bool desc = true;
                    // Touches inside two corner squares, each a quarter of the screen height on a
                    // side at the top-right and bottom-right, are ignored: on 1920x1080 that is x
                    // > 1650 with y > 810 or y < 270.
                    desc = desc && !(touch.position.x > Screen.width - Screen.height * 0.25f && touch.position.y > Screen.height * 0.75f);
                    desc = desc && !(touch.position.x > Screen.width - Screen.height * 0.25f && touch.position.y < Screen.height * 0.25f);

                    if (desc)
                    {
                        Ray ray = Camera.main.ScreenPointToRay(touch.position);
                        // Only hits on the terrain layer within 10 units of the camera count.
                        needShowItem = Physics.Raycast(ray, out hitInfo, 10, layerMask);
                    }
                }

                if (needShowItem)
                {
                    bool ok = false;
                    float angle = Vector3.Angle(hitInfo.normal, Vector3.up);
                    // The surface must be less than 45 degrees from horizontal: flat ground (0)
                    // passes, and an exact 45-degree slope fails.
                    ok = angle < 45f;

                    // The preview is made once and then moved each frame until Cancel or OK
                    // destroys it.
                    if (item == null)
                    {
                        GameObject newItem = GameObject.Instantiate(bonfireHighlightedPref);
                        newItem.name = "___BonfireHighlighted";
                        item = newItem.transform;
                        itemRenderers = newItem.GetComponentsInChildren<MeshRenderer>();
                    }


                    item.transform.position = hitInfo.point;
                    temp.position = hitInfo.point;
                    // Points forward along the surface normal. The up hint switches to
                    // Vector3.right when the normal is near vertical, since a hint parallel to the
                    // look direction gives no usable rotation.
                    temp.LookAt(hitInfo.point + hitInfo.normal, angle > 45f && angle < 135f ? Vector3.up : Vector3.right);
                    item.transform.rotation = temp.rotation;
                    // Turning 90 degrees about local X makes the preview's up axis follow the
                    // surface normal.
                    item.Rotate(new Vector3(90, 0, 0));

                    Color color = ok ? new Color(0, 1, 0, 0.5f) : new Color(1, 0, 0, 0.5f);

                    foreach (Renderer rend in itemRenderers)
                    {
                        // Renderer.material gives each renderer its own material instance, so this
                        // tint affects only the preview.
                        rend.material.SetColor("_TintColor", color);
                    }

                    // When no hit is found, isOK and the OK button keep the values from the last
                    // frame that had a hit.
                    isOK = ok;
                    Game.Instance.buildingOKButton.gameObject.SetActive(isOK);
                }

            }
        }

        public void Cancel()
        {
            if (item != null)
            {
                GameObject.Destroy(item.gameObject);
                item = null;
                itemRenderers = null;
            }
        }

        public void OK()
        {
            if (isOK)
            {
                GameObject bonfireNew = GameObject.Instantiate(bonfirePref, item.position, item.rotation);
                bonfireNew.name = "___Bonfire";
                GameObject.Destroy(item.gameObject);
                Game.Instance.OnStopBuildingButton();
                PlayerController.Instance.bag.SetItemCount(Items.ItemTipe.Bonfire, PlayerController.Instance.bag.GetItemCount(Items.ItemTipe.Bonfire) - 1);
            }
        }
    }
}
