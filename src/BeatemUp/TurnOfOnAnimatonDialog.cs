/*
 * Drives this object's Animator from UI dialog events, subscribing while enabled, and switches
 * between talking, phone and idle triggers depending on which person speaks in the configured
 * dialog.
 */
using UnityEngine;

namespace BeatemUp
{
    public class TurnOfOnAnimatonDialog : MonoBehaviour
    {
        [SerializeField] public int idDialog;
        [SerializeField] public int idPerson;
        private Animator Animator;

        void Start()
        {
            Animator = GetComponent<Animator>();
        }

        void OnEnable()
        {
            EventBusUI.Instance.Register<UIDisplayDialogEvent>(ReceiveDialogItem);
        }

        /// <summary>
        /// Events for other dialogs are ignored. In the matching dialog, the configured person
        /// plays talking, or phone when Tag equals Phone. Any other speaker sends this one to idle.
        /// </summary>
        private void ReceiveDialogItem(EventData data)
        {
            var dialogData = data.data as UIDisplayDialogEvent;
            if (dialogData == null) return;

            if (dialogData.DialogId != idDialog)
                return;

            if (dialogData.PersonId == idPerson && dialogData.Tag != AnimationTags.Phone)
            {
                // Clearing the opposite trigger keeps a still-pending one from firing after this
                // one.
                Animator.ResetTrigger(AnimationTags.NpcIdle);
                Animator.SetTrigger(AnimationTags.NpcTalking);
            }
            else if (dialogData.PersonId == idPerson && dialogData.Tag == AnimationTags.Phone) 
            {
                Animator.ResetTrigger(AnimationTags.NpcIdle);
                Animator.SetTrigger(AnimationTags.Phone);
            }
            else
            {
                Animator.ResetTrigger(AnimationTags.NpcTalking);
                Animator.SetTrigger(AnimationTags.NpcIdle);
            }
        }

        void OnDisable()
        {
            EventBusUI.Instance.Unsubscribe<UIDisplayDialogEvent>(ReceiveDialogItem);
        }
    }
}
