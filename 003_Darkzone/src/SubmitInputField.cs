/*
 * Adds a serializable event to the UI input field that fires when the on-screen keyboard reports
 * done without being cancelled.
 */
using UnityEngine.Events;

public class SubmitInputField : UnityEngine.UI.InputField
{
    [System.Serializable]
    public class KeyboardDoneEvent : UnityEvent { }
    [UnityEngine.SerializeField]
    KeyboardDoneEvent keyboardDone = new KeyboardDoneEvent();
    public KeyboardDoneEvent onKeyboardDone
    {
        get { return keyboardDone; }
        set { keyboardDone = value; }
    }

    void Update()
    {
        // Polled in Update, so the event fires on any frame the keyboard still reports done.
        if (m_Keyboard != null)
        {
            if (m_Keyboard.done && !m_Keyboard.wasCanceled)
            {
                keyboardDone.Invoke();
            }
        }
    }
}
