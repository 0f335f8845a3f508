// Stand-in for Unity's Transform: position, rotation and a parent that children follow.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform parentT;
        internal List<Transform> children = new List<Transform>();
        Vector3 localPos;
        Quaternion localRot = Quaternion.identity;
        internal Vector3 localScale { get; set; } = Vector3.one;

        internal override void OnCopied() { children = new List<Transform>(); parentT = null; }

        internal Transform parent => parentT;
        internal Transform root => parentT == null ? this : parentT.root;
        public Vector3 localPosition { get => localPos; set => localPos = value; }

        public Vector3 position
        {
            // World position here ignores every parent's localScale, unlike Unity, which scales
            // local positions by the parent's scale.
            get => parentT == null ? localPos : parentT.position + parentT.rotation * localPos;
            set => localPos = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * (value - parentT.position);
        }

        public Quaternion rotation
        {
            get => parentT == null ? localRot : parentT.rotation * localRot;
            set => localRot = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }

        public Vector3 forward => rotation * Vector3.forward;

        /// <summary>Keeps the world position and rotation.</summary>
        public void SetParent(Transform newParent)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            parentT?.children.Remove(this);
            parentT = newParent;
            newParent?.children.Add(this);
            position = pos;
            rotation = rot;
        }

        /// <summary>
        /// Only direct children match, by exact name. Unity's Find also follows slash-separated
        /// paths.
        /// </summary>
        public Transform Find(string childName) => children.FirstOrDefault(c => !c.destroyed && c.name == childName);

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 direction = worldPosition - position;
            if (direction == Vector3.zero) return;
            rotation = Quaternion.LookRotation(direction, Vector3.up);
        }
    }
}
