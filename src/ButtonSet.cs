using UnityEngine;

/// <summary>
/// Set button on the set chooser's strip. A tap opens the level chooser of its set; a drag that
/// scrolled the strip (Drag.CanTouch false) does not.
/// </summary>
public class ButtonSet : MonoBehaviour
{
    public int Set;

    void OnMouseUpAsButton()
    {
        if (Drag.CanTouch)
        {
            Game.LevelSet = Set;
            Application.LoadLevel("scMenuLevelSelect");
        }
    }
}
