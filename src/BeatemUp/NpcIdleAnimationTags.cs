/*
 * Lists string names for NPC idle, talking and dance animations.
 */
using UnityEngine;

namespace BeatemUp
{
    [System.Serializable]
    public static class NpcIdleAnimationTags
    {
        public static string Idle = "Idle";
        public static string HappyIdle = "HappyIdle";
        /// <summary>
        /// The numbered fields do not match their string suffixes: Talking1 is "Talking", Talking2
        /// is "Talking0" and Talking4 is "Talking10", so go by the string value.
        /// </summary>
        public static string Talking1 = "Talking";
        public static string Talking2 = "Talking0";
        public static string Talking3 = "Talking1";
        public static string Talking4 = "Talking10";
        public static string Talking5 = "Talking11";
        public static string ShakeFist = "ShakeFist";
        public static string ArmStretching = "ArmStretching";
        public static string Dance1 = "Dance1";
        public static string Dance2 = "Dance2";
        public static string Dance3 = "Dance3";
        public static string Dance4 = "Dance4";
        public static string Dance5 = "Dance5";

    }
}
