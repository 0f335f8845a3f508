/*
 * Player-select state that waits for Space, confirms the selection through GameController, then
 * ignores input for about half a second.
 */
using BeatemUp;
using System.Collections;
using UnityEngine;

public class IdleState : BaseState
{
    private bool blocked = false;
    private Coroutine blockCorountine;
    private float blockCorountineTime = 0.5f;
    public IdleState(StateController_ChoosePlayer stateController_ChoosePlayer) 
    {
        stateController_ChoosePlayer.stateName = "IdleState";

        InputContr = stateController_ChoosePlayer.InputContr;

        AssignVariables();
    }

    public override BaseState Update()
    {
        // While blocked, input is ignored so one Space hold does not confirm again.
        if (blocked == true)
        {
            return this;
        }

        Vector2 moveActionValue = InputContr.moveActionValue;
        float velocity = rigidBody.velocity.magnitude;

        if (InputContr.Space == true)
        {
            blocked = true;

            // Stops any earlier unblock timer so only one coroutine can clear the flag.
            if(blockCorountine != null)
            {
                CoroutineRunner.Instance.StopCoroutine(blockCorountine);
            }
            blockCorountine = CoroutineRunner.Instance.StartCoroutineFromNonMonoBehaviour(Unblock());

            Debug.LogWarning("SPACE");
            GameController.Instance.SelectPlayerDefinitelly();
        }

        return this;
    }

    public IEnumerator Unblock()
    {
        float blockTime = 0; 

        // Counts in 0.1 s steps, so with 0.5 the loop waits about five times.
        while (blockTime < blockCorountineTime)
        {
            blockTime += 0.1f;
            yield return new WaitForSeconds(0.1f);
        }

        blocked = false;
    }
}
