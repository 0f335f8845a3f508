/*
 * Dialog event payload that adds SentenceId. Its fields that repeat UIEvent's hide the base ones,
 * so a value written through a UIEvent reference is not seen here, and the reverse.
 */
using UnityEngine;
using System;

namespace BeatemUp
{
    public class UIDisplayDialogEvent : UIEvent
    {
        public int indeks;
        public int DialogId;
        public int SentenceId;
        public int PersonId;
        public Sprite Photo;
        public string Title;
        public string Text;
        public float TimeIntervalBetweenLetters;
        public float TimeIntervalAfterEnter;
        public AudioClip[] AudioClip;
        public float Volume;
        public string Tag;
        public int TagInt;
        public float TagFloat;
        public Action<int> CallbackAfterDisplayText;
    }
}
