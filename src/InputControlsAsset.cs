/*
 * Builds the player's Input System actions in code. A nested map object holds a Move value action,
 * fed by two 2D vector composites (WASD and the arrow keys), and four button actions bound to one
 * key each. Callers switch all five on or off together through that map object.
 */
using UnityEngine.InputSystem;

/// <summary>
/// The project's input settings, as Unity generates them, in plainest form: the
/// PlayerInputController map with its actions and keys.
/// </summary>
public class InputControlsAsset
{
    public PlayerInputControllerActions PlayerInputController { get; } = new PlayerInputControllerActions();

    public class PlayerInputControllerActions
    {
        public InputAction Move { get; } = new InputAction("Move", InputActionType.Value);
        public InputAction Jump { get; } = new InputAction("Jump", InputActionType.Button, "<Keyboard>/space");
        public InputAction AttackPunch { get; } = new InputAction("AttackPunch", InputActionType.Button, "<Keyboard>/j");
        public InputAction AttackKick { get; } = new InputAction("AttackKick", InputActionType.Button, "<Keyboard>/k");
        public InputAction AttackElbow { get; } = new InputAction("AttackElbow", InputActionType.Button, "<Keyboard>/l");

        public PlayerInputControllerActions()
        {
            // WASD and the arrow keys both feed Move. The composite's default mode normalizes
            // diagonals, so W with D gives about (0.71, 0.71) rather than (1, 1).
            Move.AddCompositeBinding("2DVector")
                .With("Up", "<Keyboard>/w").With("Down", "<Keyboard>/s")
                .With("Left", "<Keyboard>/a").With("Right", "<Keyboard>/d");
            Move.AddCompositeBinding("2DVector")
                .With("Up", "<Keyboard>/upArrow").With("Down", "<Keyboard>/downArrow")
                .With("Left", "<Keyboard>/leftArrow").With("Right", "<Keyboard>/rightArrow");
        }

        /// <summary>
        /// Newly built actions start disabled, so none of them reports input until Enable runs.
        /// </summary>
        public void Enable()
        {
            Move.Enable();
            Jump.Enable();
            AttackPunch.Enable();
            AttackKick.Enable();
            AttackElbow.Enable();
        }

        public void Disable()
        {
            Move.Disable();
            Jump.Disable();
            AttackPunch.Disable();
            AttackKick.Disable();
            AttackElbow.Disable();
        }
    }
}
