using UnityEngine;

/// <summary>
/// A label with decoration copies: Text goes to the TextMesh of this object and of its children.
/// </summary>
public class TextDecor : MonoBehaviour
{
    private string _text;

    public string Text
    {
        get { return _text; }
        set
        {
            _text = value;
            foreach (TextMesh t in this.gameObject.GetComponentsInChildren<TextMesh>())
            {
                t.text = value;
            }
        }
    }
}
