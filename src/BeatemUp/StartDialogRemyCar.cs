/*
 * Pauses the PlayableDirector on this GameObject while GameController shows a dialog, then resumes
 * it through the callback passed in. EndAnimation runs a timed curtain sequence over EventBusUI
 * and then destroys this object. Start must have run before StartDialog or ResumeAnimation,
 * because both use the director cached there.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Playables;

namespace BeatemUp
{
    public class StartDialogRemyCar : MonoBehaviour
    {
        public Dialog dialog;
        public DisconnectFromParrent RemyDisconectFromParentObject;
        private PlayableDirector playableDirector;

         void Start()
        {
                // Pobranie PlayableDirectora z tego GameObjectu
        playableDirector = GetComponent<PlayableDirector>();
        }

        /// <summary>
        /// Works on whatever director is passed in, not the cached one, and clears every output
        /// whose binding equals targetObject.
        /// </summary>
        public void RemoveObjectFromTimeline(PlayableDirector director, GameObject targetObject)
        {
            foreach (PlayableBinding binding in director.playableAsset.outputs)
            {
                if (director.GetGenericBinding(binding.sourceObject) == targetObject)
                {
                    director.SetGenericBinding(binding.sourceObject, null);
                    Debug.Log($"Usunięto powiązanie dla obiektu {targetObject.name} z toru {binding.streamName}");
                }
            }

            // Odświeżenie timeline po zmianach
            director.Evaluate();
        }
         /// <summary>
         /// The dialog only comes back to this object through ResumeAnimation, so if the callback
         /// never fires the timeline stays paused.
         /// </summary>
         public void StartDialog()
        {
                // Pause the PlayableDirector
        playableDirector.Pause();

        // Display the dialog and pass the ResumeAnimation method as the callback
        GameController.Instance.DisplayDialog(dialog, ResumeAnimation);


        }

        public void ResumeAnimation()
        {
            // Resume playback
            playableDirector.Play();
            
        }

        public void EndAnimation()
        {
            StartCoroutine(EndAnimationCoroutine());
        } 

        /// <summary>
        /// The curtain covers the UI swap. After 0.6 s the dialog is hidden and the health bar
        /// shown, after another 0.5 s the curtain lifts, and the object is destroyed 1 s after
        /// that, about 2.1 s in all.
        /// </summary>
        private IEnumerator EndAnimationCoroutine()
        {   EventBusUI.Instance.Fire<UIEvent>(new EventData(new UIEvent{Tag=UITags.ShowCurtain}));
            yield return new WaitForSeconds(0.6f);
            EventBusUI.Instance.Fire<UIEvent>(new EventData(new UIEvent{Tag=UITags.HideDialog}));
            EventBusUI.Instance.Fire<UIEvent>(new EventData(new UIEvent{Tag=UITags.ShowHealthBar}));
            yield return new WaitForSeconds(0.5f);   
            EventBusUI.Instance.Fire<UIEvent>(new EventData(new UIEvent{Tag=UITags.HideCurtain}));
            Destroy(gameObject, 1);
        }
    }
}
