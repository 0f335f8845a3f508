/*
 * Designer-made asset that describes one dialog. It holds the ordered dialog items and the delays
 * before the dialog, before the first sentence and after the last one. It also holds optional
 * curtain use, where to place and turn the player before and after, timings for switching the
 * player between dialog idle and gameplay, and camera index switches. The fields are plain data
 * and contain no logic.
 */
using UnityEngine;

namespace BeatemUp
{
    [CreateAssetMenu(fileName = "Dialog", menuName = "ScriptableObjects/Dialog", order = 3)]
    public class Dialog : ScriptableObject
    {
        /// <summary>
        /// Identifier of this dialog asset.
        /// </summary>
        public int Id;
        public int PLayerIdInDialog;
        public float Volume;
        /// <summary>
        /// Sentences in playback order, each a separate DialogItem asset.
        /// </summary>
        public DialogItem[] dialogItems;
        /// <summary>
        /// Tag of a scene object linked to this dialog, stored as a string.
        /// </summary>
        public string GameObjectTagOnSceneConnectedWithDialog;

        [Header("Time Delay before Trigger Dialog")]
        public float DialogDelay;

        [Header("Time Delay after trigger dialog to first Sentence")]
        public float DialogFirstSentanceDelay;

        [Header("Time Delay after lastd Sentence")]
        public float DialogLastSentanceDelay;

        [Header("Use Curtain")]
        public bool UseCurtainBeforeDialog;
        public bool UseCurtainAfterDialog;
        public float TimeToKeepCurtainClosed;


        /// <summary>
        /// Read-only alias of SetPlayerPosition, so turning the player before the dialog cannot be
        /// switched on or off separately from moving them.
        /// </summary>
        public bool SetPlayerRotationBeforeDialog => SetPlayerPosition;

        [Header("PlayerPositionBeforeStartDialog")]
        public bool SetPlayerPosition;
        public Vector3 PlayerPosition;
        public Vector3 PlayerRotation;
        /// <summary>
        /// Read-only alias of PlayerRotation, so both names always give the same vector.
        /// </summary>
        public Vector3 PlayerRotationBeforeDialog => PlayerRotation;
        public float TimeToMovePlayerBeforDialog;



        [Header("PlayerPositionAfterDialog")]
        public bool SetPlayerPositionAfterDialog;
        public Vector3 PlayerPositionAfter;
        public Vector3 PlayerRotationAtfer;
        public float TimeToMovePlayerAfterDialog;

        [Header("PlayerState")]
        public float TimeToChangePlayerStateToDialogIDLE;
        public float TimeToChangePlayetStateToGameplayAfterDialog;

        [Header("Camera")]
        public bool ChangeCamera;
        public bool ChangeCameraAfterDialog;
        /// <summary>
        /// Camera indices to use before and after the dialog when ChangeCamera or
        /// ChangeCameraAfterDialog is set.
        /// </summary>
        public int CameraIndexBeforeDialog;
        public int CameraIndexAfterDialog;
        public float DelayTochangeCamera;

        public float DelayTochangeCameraAfterDialog;

        /// <summary>
        /// Designer note only, edited in a text box 3 to 10 lines tall in the inspector.
        /// </summary>
        [TextArea(3, 10)]
        public string Comment;
    }
}
