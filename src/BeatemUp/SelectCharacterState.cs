/*
 * Lets the player choose a character. Pressing left selects index 0 and pressing right selects
 * index 1 through the GameController, with a sound for each change. Space confirms the choice and
 * freezes the state.
 */
using UnityEngine;

namespace BeatemUp
{
    public class SelectCharacterState : BaseState
    {
        /// <summary>
        /// Set once Space confirms the choice. After that, Update ignores all input.
        /// </summary>
        bool blocked;
        public SelectCharacterState(StateController_ChoosePlayer stateController_ChoosePlayer)
        {
            stateController_ChoosePlayer.stateName = nameof(SelectCharacterState);
            MainCharacters = GameController.Instance.MainCharacters;
            InputContr = stateController_ChoosePlayer.InputContr;
        }  

        public override BaseState Update()
        {
            if (blocked)
            {
                return this;
            }
            var moveAction = InputContr.moveActionValue;
            if (InputContr.Space)
            {
                blocked = true;
                Debug.LogWarning("SPACE");
                GameController.Instance.SelectPlayerDefinitelly();
            }
            // Fires only when the horizontal input is nonzero and differs from the last recorded
            // move, so holding a direction fires once. LastInputMove is not updated on release, so
            // pressing the same side again does not fire again.
            if (moveAction.x != LastInputMove.x && moveAction.x!=0)
            {
                Debug.Log($"Weszło ..... i Fire move.x={moveAction.x}  lastinputmove.x={LastInputMove.x}");
                EventBus.Instance.Fire<SoundEvent>(new EventData(moveAction));
                LastInputMove = moveAction;
                if (moveAction.x < 0)
                {
                    GameController.Instance.SetCharacterIndex(0);
                }
                else if (moveAction.x > 0)
                {
                    GameController.Instance.SetCharacterIndex(1);
                }
            }
            return this;
        }
    }
}
