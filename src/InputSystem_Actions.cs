using System;
using UnityEngine.InputSystem;

/// <summary>
/// The class Unity generates from the project's input actions, written by hand with only the
/// Player map's actions that the scripts read.
/// </summary>
public class InputSystem_Actions : IDisposable
{
    public PlayerActions Player { get; } = new PlayerActions();

    public void Enable()
    {
        foreach (var action in Player.All)
            action.Enable();
    }

    public void Disable()
    {
        foreach (var action in Player.All)
            action.Disable();
    }

    public void Dispose()
    {
        foreach (var action in Player.All)
            action.Dispose();
    }

    public class PlayerActions
    {
        public InputAction Move { get; } = new InputAction();
        public InputAction Look { get; } = new InputAction();
        public InputAction Interact { get; } = new InputAction();
        public InputAction Mask { get; } = new InputAction();

        internal InputAction[] All => new[] { Move, Look, Interact, Mask };
    }
}
