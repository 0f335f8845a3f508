/*
 * Start button handler: after half a second it asks the UI to show the curtain, waits another half
 * second so the curtain can appear, then loads PlayerSelectionScene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace BeatemUp
{
    public class StartButton : MonoBehaviour
    {
      public void StartGame()
        {
            // Starts the coroutine by name, so the string must match the method name exactly.
            StartCoroutine("StartGameCoroutine");
        }

        IEnumerator StartGameCoroutine()
        {
            yield return new WaitForSeconds(.5f);

            EventBusUI.Instance.Fire<UIEvent>(new EventData(new UIEvent
            {
                Tag = UITags.ShowCurtain
            }));

            yield return new WaitForSeconds(.5f);
            {
                // The scene must be in the build settings under this exact name for LoadScene to
                // find it.
                SceneManager.LoadScene("PlayerSelectionScene");
            }

        }
    }
}
