/*
 * Forwards HitTarget and BowShot calls on this object to the PlayerController singleton, and does
 * nothing when no instance exists.
 */
using UnityEngine;

namespace Survival
{
    public class PlayerAnimatorListener : MonoBehaviour
    {
        private Animator anim;

        // Use this for initialization
        void Start()
        {
            anim = GetComponent<Animator>();
        }

        public void HitTarget()
        {
            if (PlayerController.Instance != null)
            {
                PlayerController.Instance.HitTarget();
            }
        }

        public void BowShot()
        {
            if (PlayerController.Instance != null)
            {
                PlayerController.Instance.BowShot();
            }
        }
    }
}
