/*
 * Player state that sets the NpcIdle trigger once when it is created and then keeps returning
 * itself.
 */
namespace BeatemUp
{
    public class PlayerStateIdle : PlayerBaseState
    {   
        public PlayerStateIdle(PlayerController playerController)
        {
            SetPlayervariables(playerController);
            anim.SetTrigger(AnimationTags.NpcIdle);
        }
        public override BaseState Update()
        {
            return this;
        }
    }
}
