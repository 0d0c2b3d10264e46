using UnityEngine;

/// <summary>
/// An actor that follows the pointer from OnBeginTouch until its drop puts it somewhere or sends it
/// back to _homePosition.
/// </summary>
public class DragActor : Actor
{
    protected bool _dragging;
    protected Vector3 _homePosition;

    void Update()
    {
        if (_dragging)
        {
            transform.position = PointerPosition();
        }
    }

    public void OnBeginTouch()
    {
        _homePosition = transform.position;
        _dragging = true;
    }
}
