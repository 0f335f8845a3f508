/*
 * Drives the character-select UI for two players: cover panels, "picked" markers, a Next button,
 * per-player start markers and a fading blind panel. OnEnable resets all of them and loads the
 * player list from GameController; SelectPlayer and SelectPlayerBeforeStartingGame then mark a
 * choice, and the remaining methods drive the blind panel's Animator and toggle one UI root.
 */
using BeatemUp;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SelectionScreenAreaScript : MonoBehaviour
{
    public GameObject ToSwitchOffOnUI;

    public Transform[] PlayersPositions;
    public GameObject[] Players;

    [Header("Cover Unselected UI")]
    public GameObject[] Covers;
    [Header("Button Next UI")]
    public GameObject ButtonNext;
    public GameObject[] Picked;
    public GameObject[] ChosenPlayerStartGame;
    [Header("FadeOut Screen")]
    public GameObject BlindPannel;


    private void OnEnable()
    {
        
        float randTime = UnityEngine.Random.Range(0.5f, 1f); 
        
        // Players is replaced here, so anything set in the Inspector is overwritten on each
        // enable.
        Players = GameController.Instance.GetPlayers();
        Covers[0].SetActive(false);
        Covers[1].SetActive(false);
        Picked[0].SetActive(false);
        ChosenPlayerStartGame[0].SetActive(false);
        Picked[1].SetActive(false);
        ChosenPlayerStartGame[1].SetActive(false);
        ButtonNext.SetActive(false);
        BlindPannel.GetComponent<CanvasGroup>().alpha = 0;
    }
    public void SelectPlayer(int player)
    {
        // Only indices 0 and 1 are expected; for example player 1 gives oppos 0, and any value
        // other than 0 is treated as the second slot.
        int oppos = player == 0 ? 1 : 0;

        Covers[player].SetActive(false);
        Covers[oppos].SetActive(true);
        Picked[player].SetActive(true);
        Picked[oppos].SetActive(false);
        ButtonNext?.SetActive(true);
    }

    public void SelectPlayerBeforeStartingGame(int player)
    {
        ChosenPlayerStartGame[player].SetActive(true);
        // Hands the chosen entry of Players to GameController as the active player.
        GameController.Instance.SetPlayer(Players[player]);
    }

    /// <summary>
    /// Waits delay seconds and then fires the animator's Idle trigger.
    /// </summary>
    IEnumerator DelayedPlay(Animator animator, float delay)
    {
        yield return new WaitForSeconds(delay);

        Debug.Log($"urochomiono animację {delay} ");
        animator.SetTrigger("Idle");
    }

    public void CoverScreenWithColor()
    {
        var animator = BlindPannel.GetComponent<Animator>();
        // Sets the Cover flag, then restarts layer 0 at the Empty state so the transition from
        // there follows the new flag.
        animator.SetBool("Cover", true);
        animator.Play("Empty", 0);
    }

    public void UncoverScreed()
    {
        var animator = BlindPannel.GetComponent<Animator>();
        animator.SetBool("Cover", false);
        animator.Play("Empty", 0);
    }
    public void SwitchOffUI()
    {
        ToSwitchOffOnUI.SetActive(false);
    }
    public void SwitchOnUI()
    {
        ToSwitchOffOnUI.SetActive(true);
    }
}
