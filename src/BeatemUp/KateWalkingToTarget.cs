/*
 * Makes an NPC walk to a target after dialog 1 finishes, then asks for the next dialog. A
 * UIDisplayDialogEvent with DialogId 1 and Tag "Finish" starts StartWalk. StartWalk waits, plays
 * the walk animation, steps toward the target each frame until it is within 0.3 ground-plane
 * units, waits again and fires a UINewDialogEvent.
 */
using UnityEngine;
using System.Collections;
using BeatemUp;

namespace BeatemUp
{
    public class KateWalkingToTarget : MonoBehaviour
    {
        public GameObject TargetToWalk;
        public float wait = 2f;
        public float speed = 2f;
        /// <summary>
        /// Seconds between reaching the target and firing the next dialog event.
        /// </summary>
        public float TimeToTriggerNextDialogAfterRichTarget = 2f;
        public int NextDialogId = 2;

        private Animator animator;
        private bool Walk;


        private void Awake()
        {
        }

        void Start()
        {
            animator = GetComponent<Animator>();
        }

        private void OnEnable()
        {
            EventBusUI.Instance.Register<UIDisplayDialogEvent>(onUiDialogEvent);
        }

        private void OnDisable()
        {
            EventBusUI.Instance.Unsubscribe<UIDisplayDialogEvent>(onUiDialogEvent);
        }

        private void onUiDialogEvent(EventData data)
        {

            var dialogEvent = data.data as UIDisplayDialogEvent;

            if (dialogEvent.DialogId == 1 && dialogEvent.Tag == "Finish")
            {
                StartCoroutine(StartWalk());
            }
        }

        IEnumerator StartWalk()
        {

            yield return new WaitForSeconds(wait);

            Walk = true;
            animator.SetTrigger(AnimationTags.NpcWalking);

            // The look point uses the NPC's own height so turning stays level. It is fixed once,
            // so a target that moves afterwards is not faced.
            Vector3 LookAtPos = new Vector3(TargetToWalk.transform.position.x, transform.position.y, TargetToWalk.transform.position.z);

            // Stops within 0.3 units of the target on the ground plane, whatever its height.
            while (CalculateDistanceToTarget() > 0.3f)
            {

                // Yielding before each step moves the NPC once per frame and rechecks the distance
                // after every step.
                yield return null;


                transform.LookAt(LookAtPos);
                // Scaling by Time.deltaTime makes speed units per second, so speed 2 at 60 fps
                // moves about 0.033 units a frame.
                Vector3 _velocity = transform.forward * speed * Time.deltaTime;
                transform.position += _velocity;

            }

            Debug.Log("KateWalkingToTarget: Finish");

            yield return new WaitForSeconds(TimeToTriggerNextDialogAfterRichTarget);

            Debug.Log("KateWalkingToTarget: NextDialog");
            EventBusUI.Instance.Fire<UINewDialogEvent>(new EventData(new UINewDialogEvent() { DialogId = NextDialogId }));

            yield return new WaitForSeconds(wait);
        }

        protected float CalculateDistanceToTarget()
        {
            Vector3 target = TargetToWalk.transform.position;
            // Copying the NPC's y into the target leaves height out of the distance.
            target.y = transform.position.y;
            return Vector3.Distance(transform.position, target);
        }

    }
}
