/*
 * Builds one input action map named PlayerInput holding twenty-two actions, each made from a name
 * and the key names bound to it and added to the map in the constructor. PlayerInputControl owns a
 * single PlayerInputActions created along with it, and its Enable and Disable only pass through to
 * that map.
 */
using UnityEngine.InputSystem;

/// <summary>
/// The player's input actions, as Unity generates them from the input actions asset: one map,
/// PlayerInput, whose actions are bound to the keyboard (Esc to the gamepad's start).
/// </summary>
public class PlayerInputControl
{
    public PlayerInputActions PlayerInput { get; } = new PlayerInputActions();

    public void Enable() => PlayerInput.Enable();
    public void Disable() => PlayerInput.Disable();

    /// <summary>
    /// Every action belongs to the one private map, so enabling or disabling it affects all
    /// twenty-two together. No action can be toggled on its own through this class.
    /// </summary>
    public class PlayerInputActions
    {
        private readonly InputActionMap map = new InputActionMap("PlayerInput");

        public InputAction Move { get; }
        public InputAction Walk { get; }
        public InputAction Run { get; }
        public InputAction Jump { get; }
        public InputAction NormalAttack { get; }
        public InputAction Evade { get; }
        public InputAction Appel { get; }
        public InputAction Flower { get; }
        public InputAction One { get; }
        public InputAction Two { get; }
        public InputAction Three { get; }
        public InputAction Four { get; }
        public InputAction Five { get; }
        public InputAction Six { get; }
        public InputAction Seven { get; }
        public InputAction Eight { get; }
        public InputAction Nine { get; }
        public InputAction Ten { get; }
        public InputAction Fashu1 { get; }
        public InputAction Fashu2 { get; }
        public InputAction Drink { get; }
        public InputAction Esc { get; }

        public PlayerInputActions()
        {
            // Move is the only action given four keys, in the order w, s, a, d; every other action
            // takes a single key.
            Move = map.AddAction(new InputAction("Move", "w", "s", "a", "d"));
            Walk = map.AddAction(new InputAction("Walk", "leftCtrl"));
            Run = map.AddAction(new InputAction("Run", "leftShift"));
            Jump = map.AddAction(new InputAction("Jump", "space"));
            NormalAttack = map.AddAction(new InputAction("NormalAttack", "j"));
            Evade = map.AddAction(new InputAction("Evade", "k"));
            Appel = map.AddAction(new InputAction("Appel", "l"));
            // Flower is the only action created with hold set to true.
            Flower = map.AddAction(new InputAction("Flower", "f", hold: true));
            One = map.AddAction(new InputAction("One", "1"));
            Two = map.AddAction(new InputAction("Two", "2"));
            Three = map.AddAction(new InputAction("Three", "3"));
            Four = map.AddAction(new InputAction("Four", "4"));
            Five = map.AddAction(new InputAction("Five", "5"));
            Six = map.AddAction(new InputAction("Six", "6"));
            Seven = map.AddAction(new InputAction("Seven", "7"));
            Eight = map.AddAction(new InputAction("Eight", "8"));
            Nine = map.AddAction(new InputAction("Nine", "9"));
            // Ten is bound to the 0 key, so the ten number actions follow the keyboard's top row
            // from 1 to 0.
            Ten = map.AddAction(new InputAction("Ten", "0"));
            Fashu1 = map.AddAction(new InputAction("Fashu1", "q"));
            Fashu2 = map.AddAction(new InputAction("Fashu2", "e"));
            Drink = map.AddAction(new InputAction("Drink", "r"));
            Esc = map.AddAction(new InputAction("Esc", "start"));
        }

        public void Enable() => map.Enable();
        public void Disable() => map.Disable();
    }
}
