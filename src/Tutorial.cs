using UnityEngine;

/// <summary>
/// Shows the level's game plan picture and caption before the level, when the level has one; the
/// next click closes it and builds the level.
/// </summary>
public class Tutorial : MonoBehaviour
{
    public static void Load()
    {
        Texture2D texture = MultiLangManager.GetGamePlanTexture(Game.LevelNo);
        if (texture == null)
        {
            Game.game.LoadLevel();
            return;
        }
        Renderer picture = GameObject.Find("Tutorial_Picture").renderer;
        picture.material.mainTexture = texture;
        TextMesh caption = GameObject.Find("Tutorial_Text").GetComponent<TextMesh>();
        caption.text = MultiLangManager.GetText("gamePlanStep" + Game.LevelNo);
        Show(true);
    }

    static void Show(bool visible)
    {
        GameObject.Find("Tutorial_Picture").renderer.enabled = visible;
        GameObject.Find("Tutorial_Text").renderer.enabled = visible;
    }

    /// <summary>
    /// Runs only while the picture is shown: Game.LoadLevel disables this component.
    /// </summary>
    void Update()
    {
        if (Input.GetButtonDown("Fire1"))
        {
            Show(false);
            Game.game.LoadLevel();
        }
    }
}
