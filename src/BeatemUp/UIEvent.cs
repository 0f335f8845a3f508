/*
 * Payload for UI events: dialog text, title, photo, letter timing, audio and volume,
 * general-purpose tag values, health values that default to 0, and a callback that takes an int.
 */
using System;
using UnityEngine;

namespace BeatemUp 
{ 
    public class UIEvent : BaseEvent
    {
        public int indeks;
        public int DialogId;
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
        public float ActualHealth = 0f;
        public float MaxHealth = 0f;
        public Action<int> CallbackAfterDisplayText;
    }
}
