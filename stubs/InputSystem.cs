// Stands in for Unity's Input System: actions bound to keyboard keys and mouse buttons whose state
// the host sets (Engine.SetButton, Engine.MousePosition).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.InputSystem
{
    public enum InputActionType
    {
        Value,
        Button
    }

    public class InputAction
    {
        private readonly List<(string part, string path)> bindings = new List<(string, string)>();

        public InputAction(string name = null, InputActionType type = InputActionType.Button, string binding = null)
        {
            this.name = name;
            if (binding != null)
            {
                bindings.Add((null, binding));
            }
        }

        public string name { get; }
        public bool enabled { get; private set; }
        public event Action<CallbackContext> started;
        public event Action<CallbackContext> performed;

        public CompositeSyntax AddCompositeBinding(string composite) => new CompositeSyntax(this);

        public void Enable()
        {
            if (!enabled)
            {
                enabled = true;
                Engine.enabledActions.Add(this);
            }
        }

        public void Disable()
        {
            enabled = false;
            Engine.enabledActions.Remove(this);
        }

        public bool IsPressed() => enabled && bindings.Any(b => Engine.IsDown(b.path));

        public TValue ReadValue<TValue>() where TValue : struct
        {
            float Part(string part) => enabled && bindings.Any(b => b.part == part && Engine.IsDown(b.path)) ? 1f : 0f;
            // The value is always a Vector2 built from parts named Up, Down, Left and Right,
            // whatever the composite or TValue, so asking for another type throws
            // InvalidCastException, where Unity reads the bound control's own value type.
            object value = new Vector2(Part("Right") - Part("Left"), Part("Up") - Part("Down"));
            return (TValue)value;
        }

        internal bool IsBoundTo(string path) => bindings.Any(b => b.path == path);

        internal void Raise()
        {
            started?.Invoke(new CallbackContext(this));
            performed?.Invoke(new CallbackContext(this));
        }

        public struct CallbackContext
        {
            public CallbackContext(InputAction action) { this.action = action; }
            public InputAction action { get; }
        }

        public struct CompositeSyntax
        {
            private readonly InputAction action;
            public CompositeSyntax(InputAction action) { this.action = action; }

            public CompositeSyntax With(string name, string binding)
            {
                action.bindings.Add((name, binding));
                return this;
            }
        }
    }

    public class Vector2Control
    {
        public Vector2 ReadValue() => Engine.MousePosition;
    }

    public class Mouse
    {
        public static Mouse current { get; } = new Mouse();
        public Vector2Control position { get; } = new Vector2Control();
    }
}

namespace UnityEngine.InputSystem.UI
{
    // InventoryManagement.cs imports this namespace and uses none of it; this type only makes it exist.
    public class InputSystemUIInputModule : MonoBehaviour
    {
    }
}
