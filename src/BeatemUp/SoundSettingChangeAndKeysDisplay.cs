/*
 * Handlers for UI buttons: two toggle music and sound effects through AudioStateManager, and one
 * fires a UIKeysEvent with active set to true.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace BeatemUp
{
    public class SoundSettingChangeAndKeysDisplay : MonoBehaviour
    {

        public void ToogleMusic()
        {
            Debug.Log("Toggle Music");
            AudioStateManager.Instance.ToggleMusic();
        }

        public void ToogleFx()
        {
            Debug.Log("Toggle FX");
            AudioStateManager.Instance.ToggleFX();
        }

        public void ShowKeys()
        {
            // Only sends the event with active set; whatever shows the keys reacts to it.
            EventBusUI.Instance.Fire<UIKeysEvent>(new EventData(new UIKeysEvent
            {
                active = true,
            }));

        }
    }
}
