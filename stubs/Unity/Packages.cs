// Stand-in for the Unity packages the scripts use: UnityEngine.Events, UnityEngine.UI, TextMeshPro
// and the Input System, only what the game's scripts call, plus the host's members (marked
// "stand-in only").
using System;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        private UnityAction calls;

        public void AddListener(UnityAction call) => calls += call;

        public void Invoke() => calls?.Invoke();
    }

    public class UnityEvent<T0>
    {
        private UnityAction<T0> calls;

        public void AddListener(UnityAction<T0> call) => calls += call;

        public void Invoke(T0 arg0) => calls?.Invoke(arg0);
    }
}

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        public UnityEvent onClick { get; } = new();
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.MonoBehaviour
    {
        public string text { get; set; } = "";
    }

    public class TMP_InputField : UnityEngine.MonoBehaviour
    {
        public string text { get; set; } = "";
        public UnityEvent<string> onSubmit { get; } = new();
    }
}

namespace UnityEngine.InputSystem
{
    public class InputAction : IDisposable
    {
        private object value;
        private int pressedFrame = -1;

        private bool enabled;

        public event Action<CallbackContext> performed;

        public void Enable() => enabled = true;

        public void Disable() => enabled = false;

        public void Dispose()
        {
            Disable();
            performed = null;
        }

        public TValue ReadValue<TValue>() where TValue : struct => enabled && value is TValue held ? held : default;

        /// <summary>
        /// True only in the frame step that follows the press.
        /// </summary>
        public bool WasPressedThisFrame() => enabled && pressedFrame == Time.frameCount;

        /// <summary>
        /// Stand-in only: the host holds a value on the action (a stick or the mouse) until it sets
        /// another.
        /// </summary>
        public void SetValue(object held) => value = held;

        /// <summary>
        /// Stand-in only: the host presses the button between frames; performed fires now and the
        /// press counts in the next frame step.
        /// </summary>
        public void Press()
        {
            if (!enabled)
                return;
            pressedFrame = Time.frameCount + 1;
            performed?.Invoke(new CallbackContext());
        }

        public struct CallbackContext
        {
        }
    }
}
