/*
 * String keys for one action name and for animation names used by player, enemy and NPC code.
 */
namespace BeatemUp
{
    public static class ActionTags
    {
        /// <summary>
        /// The stored text differs from the field name in word order, so code must use this field
        /// rather than retyping the name.
        /// </summary>
        public static string PickedPhoneByNpc = "PhonePickedByNpc";

    }
    public static class AnimationTags
    {
        /// <summary>
        /// Each value must match the name in the Animator exactly, including spaces and capitals,
        /// as in "Head butt" or "Punching 2".
        /// </summary>
        public static string Speed = "Speed";
        public static string Move = "Move";
        public static string Jump = "Jump";
        public static string Attack = "Attack";
        public static string ElbowPunch = "Elbow Punch";
        public static string Boxing = "Boxing";
        public static string HeadButt = "Head butt";
        public static string Kicking = "Kicking";
        public static string Punching = "Punching";
        public static string Punching2 = "Punching 2";
        public static string RoundhouseKick = "Roundhouse Kick";
        public static string GetUp = "Get Up";
        public static string GetUpFromSide = "Get Up From Side";
        /// <summary>
        /// Left and right variants of waist punches, waist kicks and head kicks are separate names.
        /// </summary>
        public static string PunchWeistRight = "PunchWeistRight";
        public static string PunchWeistLeft = "PunchWeistLeft";
        public static string KickWeistRight = "KickWeistRight";
        public static string KickWeistLeft = "KickWeistLeft";
        public static string KickHeadRight = "KickHeadRight";
        public static string KickHeadLeft = "KickHeadLeft";

        //     enemy Animations:

        public static string Angry = "Angry";
        public static string HitBody = "Hit Body";
        public static string HitHead = "Hit Head";
        public static string Die = "Die";

        /// <summary>
        /// Value written as one word, unlike the spaced names above.
        /// </summary>
        public static string StrongKnockOut = "StrongKnockOut";

        // npc animation:
        public static string NpcRunning = "Run";
        public static string NpcLookAround = "LookAround";
        public static string NpcIdle = "Idle";
        public static string NpcTalking = "Talking";
        public static string NpcWalking = "Walking";
        public static string NpcRun = "Run";
        public static string NpcPick = "Pick";
        public static string Phone = "Phone";
        /// <summary>
        /// Includes the " 0" suffix, which must match the Animator name.
        /// </summary>
        public static string Victory = "Victory 0";
    }
}
