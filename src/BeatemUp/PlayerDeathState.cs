/*
 * Plays the death animation, then runs a four-second sequence. After two seconds it starts the
 * GameController's game-over coroutine, and two seconds later it allows a respawn. Space is
 * ignored until CanRespawn is set; after that, pressing it respawns the player.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace BeatemUp
{
    public class PlayerDeathState : PlayerBaseState
    {
        bool CanRespawn;
        public PlayerDeathState(PlayerController playerController)
        {
            SetPlayervariables(playerController);
            anim.SetTrigger(AnimationTags.Die);
            CoroutineRunner.Instance.StartCoroutineFromNonMonoBehaviour(Death());
        }

        IEnumerator Death()
        {

            yield return new WaitForSeconds(2f);
            CoroutineRunner.Instance.StartCoroutineFromNonMonoBehaviour(GameController.Instance.ShowGameOver());
            yield return new WaitForSeconds(2f);
            CanRespawn = true;
        }
        public override BaseState Update()
        {
            if(CanRespawn && inputController.Space)
            {
                GameController.Instance.RespawnPlayer();
            }
            return this;
        }

    }
}
