/*
 * Lists the werewolf animation names as plain strings, spelled exactly as written, including
 * "Sturn".
 */
using System;

namespace BeatemUp
{
    public static class WereWolfAnimationsTags
    {
        public static String Run = "Run";
        public static String Idle = "Idle";
        public static String Attack1 = "Attack1";
        public static String Attack2 = "Attack2";
        public static String Attack3 = "Attack3";
        public static String BattleIdle = "BattleIdle";
        public static String Hit = "Hit";
        public static String Walk = "Walk";
        public static String Sturn = "Sturn";
    }
}
