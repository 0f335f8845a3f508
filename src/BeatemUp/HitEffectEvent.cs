/*
 * Empty component: its Awake and Start do nothing.
 */
using UnityEngine;

namespace BeatemUp
{
    public class HitEffectEvent : MonoBehaviour
    {
        void Awake()
        {
        }

        void Start()
        {
        }
    }
}
