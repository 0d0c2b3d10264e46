/*
 * Drives a level-select button. Start picks the locked sprite or hides the lock child, and hides
 * the score text when Score is not positive. Every frame the text meshes are refilled from Score
 * and Level. Pressing and releasing an unlocked button swaps its sprite and moves its text to give
 * a pressed look. A completed click stores Level in Game.LevelNo before loading Scene.
 */
using UnityEngine;

public class ButtonLevel : MonoBehaviour
{
    public Sprite Normal;
    public Sprite Over;
    public Sprite Lock;

    public string Scene;

    public bool Locked;
    public int Score;
    public int Level;


    private SpriteRenderer _r;
    private TextMesh _scoreText;
    /// <summary>
    /// Filled with every TextMesh found under this object; only indices 0, 2 and 3 are written, so
    /// the children must keep that order and there must be at least four.
    /// </summary>
    private TextMesh[] _levelText;
    private GameObject _lock;


    // Use this for initialization
    void Start()
    {
        _r = this.GetComponent<SpriteRenderer>();
        _levelText = this.gameObject.GetComponentsInChildren<TextMesh>();

        GameObject go = this.gameObject.FindChildByName("Score");
        _scoreText = go.GetComponent<TextMesh>();
        _lock = this.gameObject.FindChildByName("Lock");

        // Locked is read here only once for the visuals, but the mouse handlers check it on every
        // event, so a button unlocked later accepts clicks while still showing the lock sprite.
        if (Locked == true)
        {
            _r.sprite = Lock;
        }
        else {
            _lock.renderer.enabled = false;
        }

        if (Score <= 0) {
            _scoreText.renderer.enabled = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Rewritten every frame, so changes to Score or Level made elsewhere show up without extra
        // calls.
        _scoreText.text = Score.ToString();
        _levelText[0].text = Level.ToString();
        _levelText[2].text = Level.ToString();
        _levelText[3].text = Level.ToString();


    }
	
    void OnMouseDown() {

        if (Locked == false)
        {
            _r.sprite = Over;

            // The pressed offsets differ from the rest positions set in OnMouseUp, e.g. text 0
            // moves from (0, 5) to (2, 4), two units right and one down.
            _levelText[0].transform.localPosition = new Vector3(2, 4, 0);
            _levelText[2].transform.localPosition = new Vector3(0, 6, 0);
            _levelText[3].transform.localPosition = new Vector3(4, 2, 0);

            _scoreText.transform.localPosition = new Vector3(2, -39, -0.1f);
        }
    }
    void OnMouseUp() {
        if (Locked == false)
        {
            _r.sprite = Normal;

            // Only text 0 is recoloured on release, to opaque red, and nothing here restores its
            // earlier colour.
            _levelText[0].renderer.material.color = new Color(1,0,0, 1);


            _levelText[0].transform.localPosition = new Vector3(0, 5, 0);
            _levelText[2].transform.localPosition = new Vector3(-2, 7, 0);
            _levelText[3].transform.localPosition = new Vector3(2, 3, 0);

            _scoreText.transform.localPosition = new Vector3(0, -38, -0.1f);
        }
    }
    void OnMouseUpAsButton()
    {
        if (Locked == false)
        {
            // LevelNo is static, so it survives the scene load and Game.Start and Level.Load read
            // it in the new scene; a null Scene still records the level but stays on this screen.
            Game.LevelNo = Level;
            if (Scene != null)
            {
                Application.LoadLevel(Scene);
            }
        }
    }
}
