/*
 * Animates a dissolve by stepping one shader vector component on every renderer material under
 * this object, then calls a completion callback. Start caches the materials, so StartEffect must
 * run after Start.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

namespace BeatemUp
{
    public class Dissolve : MonoBehaviour
    {
        public Material[] material;
        public float min = -1f;
        public float max = 1f;
        public float FractionTime = 0.05f;
        public float Step = 0.05f;
        public float DissolveValue = -1;
        public GameObject ObjectWithMaterial;

        void Awake()
        {
        }

        // Start is called before the first frame update
        void Start()
        {
            // Renderer.material returns per-renderer instances, so the offset changes only this
            // object's renderers.
            material = gameObject.GetComponentsInChildren<Renderer>().Select(x => x.material).ToArray();
        }

        /// <summary>
        /// Start uruchamia efekt rozmywania (Dissolve)
        /// </summary>
        internal IEnumerator StartEffect(System.Action Finish)
        {
            // Total distance to travel. For example, min -1 and max 1 give 2, which is about 40
            // steps of 0.05 with FractionTime seconds between them.
            float expectedValue = System.Math.Abs(this.min) + System.Math.Abs(this.max);
            float step = 0;

            // The direction depends on the current value: below zero it rises, otherwise it falls,
            // so a second call runs the effect back the other way.
            if(DissolveValue < 0)
            {
                step = Step;
            }
            else
            {
                step = -Step;
            }

            bool run = true;
            while(run)
            {
                DissolveValue += step;
                expectedValue -= System.Math.Abs(step);
               
                foreach(var mat in material)
                {
                    mat.SetVector("_DissolveOffest", new Vector4(0, DissolveValue, 0, 0));
                }

                yield return new WaitForSeconds(FractionTime);
                if (expectedValue <= 0)
                    run = false;
            }

            Finish?.Invoke();
        }
    }
}
