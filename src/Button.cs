using UnityEngine;

/// <summary>
/// A clickable button: raises MouseUpAsButtonEvent when released over itself.
/// </summary>
public class Button : MonoBehaviour
{
    public delegate void EventHandler_MouseUpAsButton();

    public event EventHandler_MouseUpAsButton MouseUpAsButtonEvent;

    void OnMouseUpAsButton()
    {
        if (MouseUpAsButtonEvent != null)
        {
            MouseUpAsButtonEvent();
        }
    }
}
