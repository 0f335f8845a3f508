/*
 * Empty component: its Awake and Start do nothing.
 */
using UnityEngine;

namespace BeatemUp
{
    public class PlayerDialogHandler : MonoBehaviour
    {
        private void Awake()
        {
        }

        private void Start()
        {
        }

    }
}
