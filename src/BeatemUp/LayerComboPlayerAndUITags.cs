/*
 * Groups four sets of shared constants: hit and hurt box layer names, combo names, player side
 * indices, and the tags carried by UI events.
 */
using System;

namespace BeatemUp
{
    public static class LayerTags
    {
        public static String PlayerHitBox = "PlayerHitBox";
        public static String EnemyHitBox = "EnemyHitBox";
        public static String PlayerHurtBox = "PlayerHurtBox";
        public static String EnemyHurtBox = "EnemyHurtBox";
    }
    public static class AnimationCombo
    {
        public static string ComboExtraPunch = "ComboExtraPunch";
        public static string ComboExtraKick = "ComboExtraKick";
    }
    public static class PlayerTags
    {
        /// <summary>
        /// The sides are 0 and 1, so they can index a two-element array.
        /// </summary>
        public static int PlayerLeft = 0;
        public static int PlayerRight = 1;
    }
    public static class UITags
    {
        /// <summary>
        /// These are expression-bodied properties, so unlike the fields above they cannot be
        /// reassigned and each read returns the same literal.
        /// </summary>
        public static String ShowDialog => "ShowDialog";
        public static String HideDialog => "HideDialog";
        public static String ShowHealthBar => "ShowHealthBar";
        public static String HideHealthBar => "HideHealthBar";
        public static String ChangeHealth => "ChangeHealth";
        public static String ShowCurtain => "ShowCurtain";
        public static String HideCurtain => "HideCurtain";
        public static String SetLogo => "SetLogo";
        public static String SetPhoto => "SetPhoto";
    }
}
