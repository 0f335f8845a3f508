/*
 * Turns Input System action callbacks into flags and a move vector that other scripts poll. Awake
 * creates the control asset if none was assigned, subscribes handlers to action phases and enables
 * the action map, which OnDestroy disables. Move, jump and elbow follow the live button or stick
 * value. Punch and kick latch on performed and clear only after a getter has read them, so a short
 * press lasts until it is polled once.
 */
using System;
using UnityEngine;
using UnityEngine.InputSystem;
using static UnityEngine.InputSystem.InputAction;

public class InputController : MonoBehaviour
{
    [SerializeField, Obsolete("Zastąpiono przez new input system asset")] public Vector2 moveActionValue;

    [SerializeField] public InputControlsAsset inputControlsAsset;
    private InputController instance;

    public string skop = "";
    public bool IsMove { get; private set; }
    public bool Elbow { get; private set; }

    private bool _punch;

    /// <summary>
    /// Reading Punch marks the press as consumed; the next Update then clears it.
    /// </summary>
    public bool Punch
    {
        get
        {
            _wasPunchRead = true;
            return _punch;
        }
    }

    private bool _kick;

    public bool Kick
    {
        get
        {
            _wasKickRead = true;
            return _kick;
        }
    }

    public bool Jump { get; private set; }
    public bool Space { get; private set; }

    private bool _wasPunchRead = false;
    private bool _wasKickRead = false;

    private CharacterController characterController;

    private void Awake()
    {
        if (inputControlsAsset == null)
        {
            // The asset is built in code only when the inspector left the field empty.
            inputControlsAsset = new InputControlsAsset();
        }

        // Subscribing to all three phases keeps the vector current, and canceled brings it back to
        // zero.
        inputControlsAsset.PlayerInputController.Move.started += AssignMove;
        inputControlsAsset.PlayerInputController.Move.canceled += AssignMove;
        inputControlsAsset.PlayerInputController.Move.performed += AssignMove;

        inputControlsAsset.PlayerInputController.Jump.started += AssignJump;
        inputControlsAsset.PlayerInputController.Jump.canceled += AssignJump;

        inputControlsAsset.PlayerInputController.AttackElbow.started += AssignElbow;
        inputControlsAsset.PlayerInputController.AttackElbow.canceled += AssignElbow;
        inputControlsAsset.PlayerInputController.AttackPunch.canceled += AssignPunchCanceled;
        inputControlsAsset.PlayerInputController.AttackPunch.performed += AssignPunch;
        inputControlsAsset.PlayerInputController.AttackKick.canceled += AssignKickCanceled;
        inputControlsAsset.PlayerInputController.AttackKick.performed += AssignKick;

        inputControlsAsset.PlayerInputController.Jump.started += AssignJump;
        inputControlsAsset.PlayerInputController.Jump.canceled += AssignJump;

        inputControlsAsset.PlayerInputController.Enable();
    }

    private void Start()
    {
        characterController = GetComponent<CharacterController>();
    }

    private void OnDestroy()
    {
        // The actions stop with their controller, so no callback reaches a destroyed object.
        inputControlsAsset.PlayerInputController.Disable();
    }

    private void Update()
    {
        // Example: performed sets _punch; a script reads Punch as true; the following Update
        // clears it, so later reads give false even while the button is held.
        if(_punch && _wasPunchRead)
        {
            _punch = false;
        }

        if (_kick && _wasKickRead)
        {
            _kick = false;
        }

        // Escape is read through the legacy Input class, outside the control asset.
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }

    public void AssignElbow(CallbackContext callbackContext)
    {
        Elbow = callbackContext.ReadValueAsButton();
    }

    public void AssignPunch(CallbackContext callbackContext)
    {
        _punch = true;
        // A new press clears any earlier read, so it survives until it is read again.
        _wasPunchRead = false;
    }

    public void AssignPunchCanceled(CallbackContext callbackContext)
    {
        // A press nobody has read yet stays until it is read.
        if (_wasPunchRead) _punch = false;
        _wasPunchRead = false;
    }

    public void AssignKick(CallbackContext callbackContext)
    {
        _kick = true;
        _wasKickRead = false;
    }

    public void AssignKickCanceled(CallbackContext callbackContext)
    {
        // Kick cancel follows the same rule as punch cancel.
        if (_wasKickRead) _kick = false;
        _wasKickRead = false;
    }
    public void AssignJump(CallbackContext callbackContext)
    {
        Jump = callbackContext.ReadValueAsButton();
        // Space always holds the same value as Jump.
        Space = Jump;
        skop = Jump ? "skok" : "nie skok";
    }

    public void AssignMove(CallbackContext callbackContext)
    {
        moveActionValue = callbackContext.ReadValue<Vector2>();
        // Any nonzero vector counts as moving, even (0, 0.1).
        IsMove = moveActionValue != Vector2.zero;
    }
}
