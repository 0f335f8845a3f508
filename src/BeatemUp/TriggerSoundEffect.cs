/*
 * Fires a SoundEvent with data 0 on EventBus each time the Animator leaves the state this
 * behaviour is attached to, and does nothing on entry.
 */
using UnityEngine;
using UnityEngine.SceneManagement;  

namespace BeatemUp
{
    public class TriggerSoundEffect : StateMachineBehaviour
    {
        
        override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {

        }

        override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {

            EventData eventData = new EventData(data:0);
            EventBus.Instance.Fire<SoundEvent>(eventData);
        }
    }
}
