/*
 * Reacts to UI bus events for one dialog. When sentence SentenceToGetAngry of dialog DialogId is
 * shown, it triggers the player's angry animation after a delay. When an NPC picks up the phone,
 * it hides the prop in the right-hand holder. Subscriptions are made in OnEnable and removed in
 * OnDisable, so it listens only while enabled.
 */
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace BeatemUp
{
    public class PlayerDialog2Handler : MonoBehaviour
    {
        public PlayerController playerController;
        public int DialogId = 2;

        public int SentenceToGetAngry = 8;
        public int SentenceToPickedPhone = 3;
        public float AnimationAngryDelay = 0.5f;
        public PropHolder[] PropHolders;

        private void Awake()
        {
        }

        private void OnEnable()
        {
            EventBusUI.Instance.Register<UIDisplayDialogEvent>(onUIEvent);
            EventBusUI.Instance.Register<UISpecialEvent>(OnUISpecialEvent);
        }
        private void OnUISpecialEvent(EventData data)
        {
            var uIEvent = data.data as UISpecialEvent;
            // Events with other payloads or tags are ignored, and with no holders assigned nothing
            // is hidden.
            if (uIEvent != null && uIEvent.Tag == ActionTags.PickedPhoneByNpc && PropHolders != null)
            {
                var RightHandPropHolder = PropHolders.FirstOrDefault( x => x.BodyParts == BodyParts.RightHand);
                if (RightHandPropHolder != null)
                    RightHandPropHolder.Prop.SetActive(false);
            }
        }

        private void OnDisable()
        {
            EventBusUI.Instance.Unsubscribe<UIDisplayDialogEvent>(onUIEvent);
            EventBusUI.Instance.Unsubscribe<UISpecialEvent>(OnUISpecialEvent);
        }

        private void onUIEvent(EventData data)
        {
            // The cast yields null for other payload types, so this key must carry
            // UIDisplayDialogEvent data.
            var evetnDialog = data.data as UIDisplayDialogEvent;
            if (evetnDialog.DialogId == DialogId && evetnDialog.SentenceId == SentenceToGetAngry)
            {
                StartCoroutine(PlayAngryAnimation());
            }
        }

        IEnumerator PlayAngryAnimation()
        {
            // With the default 0.5 second delay, the trigger fires half a second after the
            // sentence appears.
            yield return new WaitForSeconds(AnimationAngryDelay);
            playerController.anim.SetTrigger(AnimationTags.Angry);
        }


        private void Start()
        {
        }
    }
}
