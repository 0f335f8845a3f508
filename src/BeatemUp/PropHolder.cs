/*
 * Marks a body part slot and the prop object attached to it; PlayerController finds these among
 * the model's children.
 */
using UnityEngine;

namespace BeatemUp
{
    public class PropHolder : MonoBehaviour
    {
        public BodyParts BodyParts;
        public GameObject Prop;
    }
}
