using System.Linq;
using UnityEngine;

namespace BeatemUp
{
    /// <summary>
    /// Gives an idle NPC some variety: when an idle animation ends (GetNextAnimationAfterFinish),
    /// another of the idle animations named in NpcIdleAnimationTags is triggered at random.
    /// </summary>
    public class NpcIdleController : MonoBehaviour
    {
        private Animator animator;
        private string lastClip;

        private void Awake()
        {
            animator = GetComponent<Animator>();
        }

        public void GetAnotherClip()
        {
            // Idle is the state the others return to, so it is never chosen, nor the clip just played.
            string[] clips = typeof(NpcIdleAnimationTags).GetFields()
                .Select(x => (string)x.GetValue(null))
                .Where(x => x != NpcIdleAnimationTags.Idle && x != lastClip)
                .ToArray();
            lastClip = clips[Random.Range(0, clips.Length)];
            animator.SetTrigger(lastClip);
        }
    }
}
