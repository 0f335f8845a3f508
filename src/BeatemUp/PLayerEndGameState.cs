/*
 * Puts the player into the victory pose after a level ends: damage is switched off, Speed is set
 * to zero and the Victory trigger fires. After 2.5 seconds an EndLevelEvent is raised on the UI
 * event bus. Each frame, Space asks the GameController to respawn the player and Escape asks it to
 * quit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace BeatemUp
{
    public class PLayerEndGameState : PlayerBaseState
    {
        public PLayerEndGameState(PlayerController playerController)
        {
            SetPlayervariables(playerController);
            playerController.DontGetDamages = true;
            anim.SetFloat(AnimationTags.Speed, 0);
            anim.SetTrigger(AnimationTags.Victory);
            CoroutineRunner.Instance.StartCoroutine(WaitForEndGamePanel());
        }

        IEnumerator WaitForEndGamePanel()
        {
            yield return new WaitForSeconds(2.5f);
            EventBusUI.Instance.Fire<EndLevelEvent>(new EventData(new object()));
        }

        public override BaseState Update()
        {
            if (inputController.Space)
            {
                GameController.Instance.RespawnPlayer();
            }

            if (Input.GetKeyDown(KeyCode.Escape))
            {
                GameController.Instance.QuitGame();
            }
            return this;
        }

    }
}
