/*
 * Holds the Animator parameter names, parameter values and clip names for a dog character as
 * public static members. One float key sets movement, an integer key selects an action by number
 * and another integer key carries a signed turn angle. The clip names sit alongside these keys.
 * The fields are not readonly, so any code can reassign them.
 */
using System;
using UnityEngine;

namespace BeatemUp
{
    public static class DogAnimationTags
    {
        public static String Movement_f = "Movement_f";
        public static string ActionType = "ActionType_int";
        /// <summary>
        /// The key string is "TurnAngle_int" even though the field is named TurnAction. Below it,
        /// right turns are positive degrees and left turns negative, so 90 and -90 are mirror
        /// images, while 180 has no sign.
        /// </summary>
        public static string TurnAction = "TurnAngle_int";
        public static int TurnRight90 = 90;
        public static int TurnLeft90 = -90;
        public static int Turn180 = 180;

        /// <summary>
        /// Action numbers run from 1 to 13 with no gaps, and no field here uses 0.
        /// </summary>
        public static int BarkActionValue = 1;
        public static int BegActionValue = 2;
        public static int CoverActionValue = 3;
        public static int DigActionValue = 4;
        public static int EatlActionValue = 5;
        public static int HowlActionValue = 6;
        public static int DrinkActionValue = 7;
        public static int PeeActionValue = 8;
        public static int PooBarkActionValue = 9;
        public static int ShakeActionValue = 10;
        public static int SniffActionValue = 11;
        public static int YawnActionValue = 12;
        public static int ShakeToyActionValue = 13;
        public static String DigAnimationClip = "_POLYGON_Dog_Action_Standing_Dig";
        public static String PooAnimationClip = "_POLYGON_Dog_Action_Standing_Pooping";
        public static String PeeAnimationClip = "_POLYGON_Dog_Action_Standing_Peeing";
        public static String ShakeAnimationClip = "_POLYGON_Dog_Action_Standing_Shake";

        public static String Turn180AnimationClip = "_POLYGON_Dog_Locomotion_Turn180_Idle";
        public static String Turn90LeftAnimationClip = "_POLYGON_Dog_Locomotion_Turn90_Idle_Left";
        public static String Turn90RightAnimationClip = "_POLYGON_Dog_Locomotion_Turn90_Idle_Right";
    }
}
