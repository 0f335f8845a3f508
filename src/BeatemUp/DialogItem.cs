/*
 * Designer-made asset for one dialog line: speaker id, title, text, portrait, voice clips, and one
 * free tag value each as string, int and float.
 */
using UnityEngine;

namespace BeatemUp
{
    [CreateAssetMenu(fileName = "DialogItem", menuName = "ScriptableObjects/DialogItem", order = 2)]
    public class DialogItem : ScriptableObject
    {
        public int id;
        public int PersonId;
        public string Title;
        [TextArea(3, 10)]
        public string Text;
        public Sprite Photo;
        /// <summary>
        /// Array of clips rather than a single clip, so one line can carry several sounds.
        /// </summary>
        public AudioClip[] Sound;

        /// <summary>
        /// Generic extra data that dialog code can read for this line.
        /// </summary>
        public string Tag;
        public int TagInt;
        public float TagFloat;

        [TextArea(3, 10)]
        public string Comment;
    }
}
