/*
 * Declares one InputAction per player control. Each is bound to a single key or mouse button,
 * except Movement, which the constructor builds from W/A/S/D as a 2D vector composite. The bound
 * paths are the same ones Program's button table sends, so each typed command reaches one of these
 * actions.
 */
using UnityEngine.InputSystem;

// The class that the Input System generates from the game's input actions (Controls.inputactions)
public class Controls
{
    public PlayerActions Player { get; } = new PlayerActions();

    public class PlayerActions
    {
        public InputAction Movement { get; } = new InputAction("Movement", InputActionType.Value);
        public InputAction Interact { get; } = new InputAction("Interact", binding: "<Keyboard>/e");
        public InputAction Shoot { get; } = new InputAction("Shoot", binding: "<Mouse>/leftButton");
        public InputAction UseAbility { get; } = new InputAction("UseAbility", binding: "<Mouse>/rightButton");
        public InputAction Dash { get; } = new InputAction("Dash", binding: "<Keyboard>/space");
        public InputAction UseAura { get; } = new InputAction("UseAura", binding: "<Keyboard>/q");
        public InputAction Inventory { get; } = new InputAction("Inventory", binding: "<Keyboard>/tab");
        public InputAction Pause { get; } = new InputAction("Pause", binding: "<Keyboard>/escape");

        public PlayerActions()
        {
            // Movement is a Value action, so the composite yields one vector: W and S set the up
            // and down parts, A and D the left and right parts.
            Movement.AddCompositeBinding("2DVector")
                .With("Up", "<Keyboard>/w")
                .With("Down", "<Keyboard>/s")
                .With("Left", "<Keyboard>/a")
                .With("Right", "<Keyboard>/d");
        }
    }
}
