/*
 * Turns UI events into changes on the screen: each handler casts the envelope's data to its event
 * type and drops anything else, then shows, hides or fills elements under GameController's
 * canvases. Elements are found by name among a canvas's children at each event, so a missing
 * canvas or element leaves the screen as it was. Dialog lines are typed by a coroutine on this
 * component, which fires a SoundEvent on EventBus for each letter and, at the end, calls the
 * event's callback with the line's index.
 */
using System.Collections;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace BeatemUp
{
    /// <summary>
    /// The game's screen. It listens on EventBusUI and shows or hides GameController's dialog
    /// canvas, health bar canvas and curtain, fills the health bar, sets the player's logo and
    /// photo, types the dialog lines and shows the keys and end panels (the end panel until GamePlay
    /// loads again). It lives on GameController's object, so it works in every scene.
    /// </summary>
    public class GamePlayUI : MonoBehaviour
    {
        /// <summary>
        /// These names are matched against GameObject names under DialogCanvas, so renaming a child
        /// in the scene needs the same change here.
        /// </summary>
        [Header("Dialog canvas elements")]
        public string TitleName = "Title";
        public string TextName = "Text";
        public string PhotoName = "Photo";

        /// <summary>
        /// These are looked up under HealthbarCanvas on each event; a name with no match makes that
        /// event do nothing.
        /// </summary>
        [Header("Health bar canvas elements")]
        public string HealthBarName = "HealthBar";
        public string LogoName = "Logo";
        public string FaceName = "Face";

        [Header("Panels")]
        public GameObject KeysPanel;
        public GameObject EndPanel;

        void Start()
        {
            // Each handler gets the EventData envelope and casts its data itself.
            EventBusUI.Instance.Register<UIEvent>(OnUIEvent);
            EventBusUI.Instance.Register<UIDisplayDialogEvent>(OnDisplayDialog);
            EventBusUI.Instance.Register<UIKeysEvent>(OnKeys);
            EventBusUI.Instance.Register<EndLevelEvent>(OnEndLevel);
            // The end panel belongs to the level played: a new GamePlay starts without it.
            SceneManager.sceneLoaded += (scene, mode) => { if (scene.name == "GamePlay") Show(EndPanel, false); };
        }

        private void OnUIEvent(EventData data)
        {
            var uiEvent = data.data as UIEvent;
            if (uiEvent == null) return;
            GameController game = GameController.Instance;

            // Show and Hide tags share a branch: Show gets true only for the Show tag, so
            // HideDialog deactivates DialogCanvas.
            if (uiEvent.Tag == UITags.ShowDialog || uiEvent.Tag == UITags.HideDialog)
            {
                Show(game.DialogCanvas, uiEvent.Tag == UITags.ShowDialog);
            }
            else if (uiEvent.Tag == UITags.ShowHealthBar || uiEvent.Tag == UITags.HideHealthBar)
            {
                Show(game.HealthbarCanvas, uiEvent.Tag == UITags.ShowHealthBar);
            }
            else if (uiEvent.Tag == UITags.ShowCurtain || uiEvent.Tag == UITags.HideCurtain)
            {
                Show(game.Curtain, uiEvent.Tag == UITags.ShowCurtain);
            }
            else if (uiEvent.Tag == UITags.ChangeHealth)
            {
                Image healthBar = Element<Image>(game.HealthbarCanvas, HealthBarName);
                if (healthBar != null) healthBar.fillAmount = uiEvent.ActualHealth / uiEvent.MaxHealth;
            }
            else if (uiEvent.Tag == UITags.SetLogo)
            {
                Image logo = Element<Image>(game.HealthbarCanvas, LogoName);
                // PersonId is a position in GameController's PlayerIcon list, so ids must follow
                // that list's order; SetPhoto uses PlayerFace the same way.
                if (logo != null) logo.sprite = game.PlayerIcon[uiEvent.PersonId];
            }
            else if (uiEvent.Tag == UITags.SetPhoto)
            {
                Image face = Element<Image>(game.HealthbarCanvas, FaceName);
                if (face != null) face.sprite = game.PlayerFace[uiEvent.PersonId];
            }
        }

        private void OnDisplayDialog(EventData data)
        {
            var dialogEvent = data.data as UIDisplayDialogEvent;
            if (dialogEvent != null)
            {
                StartCoroutine(DisplayText(dialogEvent));
            }
        }

        /// <summary>
        /// Types the text one letter at a time with the letter sound, then hands the line's index
        /// back, which lets GameController send the next line.
        /// </summary>
        IEnumerator DisplayText(UIDisplayDialogEvent dialogEvent)
        {
            GameObject canvas = GameController.Instance.DialogCanvas;
            TextMeshProUGUI title = Element<TextMeshProUGUI>(canvas, TitleName);
            TextMeshProUGUI text = Element<TextMeshProUGUI>(canvas, TextName);
            Image photo = Element<Image>(canvas, PhotoName);
            if (title != null) title.text = dialogEvent.Title;
            if (photo != null) photo.sprite = dialogEvent.Photo;

            string shown = "";
            // A null text types nothing but still reaches the callback, so the dialog goes on to
            // its next line.
            foreach (char letter in dialogEvent.Text ?? "")
            {
                // The whole prefix is assigned again for each letter, so the text grows one letter
                // per wait.
                shown += letter;
                if (text != null) text.text = shown;
                // A clip is picked at random for each letter; with no clips the typing is silent.
                if (dialogEvent.AudioClip != null && dialogEvent.AudioClip.Length > 0)
                {
                    EventBus.Instance.Fire<SoundEvent>(new EventData(new SoundEvent
                    {
                        AudioClip = dialogEvent.AudioClip[Random.Range(0, dialogEvent.AudioClip.Length)],
                        Volume = dialogEvent.Volume
                    })
                    { eventName = "Dialog" });
                }
                // A newline waits TimeIntervalAfterEnter instead of the letter interval. The last
                // letter's wait also runs before the callback.
                yield return new WaitForSeconds(letter == '\n' ? dialogEvent.TimeIntervalAfterEnter : dialogEvent.TimeIntervalBetweenLetters);
            }

            dialogEvent.CallbackAfterDisplayText?.Invoke(dialogEvent.indeks);
        }

        private void OnKeys(EventData data)
        {
            var keysEvent = data.data as UIKeysEvent;
            // The event's active flag chooses between showing and hiding KeysPanel.
            if (keysEvent != null) Show(KeysPanel, keysEvent.active);
        }

        private void OnEndLevel(EventData data)
        {
            // The event's data is not read: any EndLevelEvent shows the panel.
            Show(EndPanel, true);
        }

        private void Show(GameObject element, bool visible)
        {
            if (element != null) element.SetActive(visible);
        }

        private T Element<T>(GameObject canvas, string elementName) where T : Component
        {
            if (canvas == null) return null;
            // Passing true includes inactive children, so elements of a hidden canvas can be
            // filled before it is shown; when several share a name, the first one found is used.
            return canvas.GetComponentsInChildren<T>(true).FirstOrDefault(x => x.name == elementName);
        }
    }
}
