/*
 * Swaps the Animator between a selection setup and a gameplay setup, each made of an override
 * controller and an avatar. Start applies the selection pair; both public methods apply the
 * gameplay controller and pick a gameplay avatar by index.
 */
using UnityEngine;

public class AnimatorControlerSwitcher : MonoBehaviour
{
    public Animator animator;
    public AnimatorOverrideController selectionController; 
    public AnimatorOverrideController gameplayController;

    public Avatar selectionAvatar;
    public Avatar[] gameplayAvatars;

    private void Start()
    {
        animator.runtimeAnimatorController = selectionController;
        animator.avatar = selectionAvatar;
    }

    public void SelectCharacterAnimatorController(int characterIndex)
    {
        animator.runtimeAnimatorController = gameplayController;
        // An index outside gameplayAvatars leaves the current avatar in place, though the
        // controller has already been switched.
        if (characterIndex >= 0 && characterIndex < gameplayAvatars.Length)
        {
            animator.avatar = gameplayAvatars[characterIndex];
        }
    }

    public void PlayGameAnimatorController(int characterIndex)
    {
        animator.runtimeAnimatorController = gameplayController;

        if (characterIndex >= 0 && characterIndex < gameplayAvatars.Length)
        {
            animator.avatar = gameplayAvatars[characterIndex];
        }
    }
}
