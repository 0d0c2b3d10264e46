/*
 * Runs a level session. Start resets the static counters, picks the music by LevelNo, finds the
 * HUD texts, rescales the camera to the design aspect and loads the tutorial. Each frame Update
 * refreshes the HUD, pays a coin for touches on leaving souls, and routes mouse presses: monsters
 * and pots are notified at once, while the first soul, resource, spell or trader hit becomes the
 * single active object that gets OnEndTouch on release. LoadLevel sets the soul target that
 * IsLevelEnd compares with SoulsSaved. The static helpers reach the scene through the game
 * instance set in Start.
 */
using UnityEngine;
using System;
using Holoville.HOTween;

public class Game : MonoBehaviour
{
    /// <summary>
    /// Design space is 1280 by 852 centred on the origin, so each edge is half a dimension from
    /// zero.
    /// </summary>
    public const float SCREEN_WIDTH = 1280f;
    public const float SCREEN_HEIGHT = 852f;
    public const float SCREEN_TOP = 426f;
    public const float SCREEN_BOTTOM = -426f;
    public const float SCREEN_LEFT = -640f;
    public const float SCREEN_RIGHT = 640f;

    public static string VERSION = "0.104";
    /// <summary>
    /// These statics outlive scene loads; ButtonLevel writes LevelNo just before loading a level
    /// scene.
    /// </summary>
    public static int LevelSet = 5;
    public static int LevelNo = 10;
    public static int SoulsSaved;
    public static int SoulsToBorn;
    public static int Coin;

    /// <summary>
    /// Counts coins since the last pot spawn and is reset to zero by AddCoin when it passes 15.
    /// </summary>
    private static int _CoinClicks = 0;
    private TextMesh _scoreText;
    private static Animator _animCoin;
    public static Resource ResourceCoal;
    public static Resource ResourceWood;
    public static Resource ResourceWater;
    public static int LevelEnd_Coal;
    public static int LevelEnd_Wood;
    public static int LevelEnd_Water;
    /// <summary>
    /// Set in Start; AddCoin and the touch handling read sounds through it, so they need Start to
    /// have run first.
    /// </summary>
    public static Game game;
    public static float StartTime;
    
    // Audio clips
    public AudioClip SoundWinGame;
    public AudioClip SoundLostGame;
    public AudioClip SoundCollide;
    public AudioClip SoundClick;
    public AudioClip[] SoundPutToStation;
    public AudioClip SoundAddResourceToWater;
    public AudioClip SoundAddResourceToFire;
    public AudioClip SoundCoin;
    public AudioClip SoundCoins;
    public AudioClip SoundSoul_Born;
    public AudioClip SoundSoul_Saved;
    public AudioClip SoundSoulBoss_Vrrr;
    public AudioClip SoundSoulHypnotize;
    public AudioClip SoundSoulUrinate;
    public AudioClip SoundSoulSpit;
    public AudioClip SoundMonster_SpiderBite;
    public AudioClip SoundMonster_KillBug;
    public AudioClip SoundMonster_BugEat;
    public AudioClip SoundMonsterLaugh;
    public AudioClip SoundSpell_Fork;
    public AudioClip SoundSpell_HeavenLight;
    public AudioClip SoundSpell_Fire;
    public AudioClip SoundSpell_CallDevil;
    public AudioClip SoundSpell_Sleep;
    public AudioClip SoundSpell_BigCry;
    public AudioClip SoundEffect_Clong;
    public AudioClip SoundEffect_Fart;

    /// <summary>
    /// Stays zero until LoadLevel runs, and IsLevelEnd never reports a win while it is zero.
    /// </summary>
    private int SoulsToSave;
    private TextMesh _soulsToBornText;

    /// <summary>
    /// At most one of these is expected to be set at a time; release handling checks them in this
    /// order and clears the one it uses.
    /// </summary>
    private Soul       _activeSoul;
    private Resource   _activeResource;
    private Spell      _activeSpell;
    private MonsterTrader _activeMonsterTrader;


    // Use this for initialization
    void Start()
    {
        // Restores timeScale to 1 in case the previous scene left the game paused.
        Pause(false);
        SoulsSaved = 0;
        SoulsToSave = 0;
        ResourceCoal = null;
        ResourceWood = null;
        ResourceWater = null;

        GameObject goCamera = GameObject.Find("Main Camera");
        AudioClip clip;
        // The track is picked by LevelNo mod 3: level 9 gives InGame, level 10 gives InGame2 and
        // level 11 gives InGame1.
        if (Game.LevelNo % 3 == 0) {
            clip = (AudioClip)Instantiate(Resources.Load("Audio/InGame"));

        } else if (Game.LevelNo % 3 == 1) {
            clip = (AudioClip)Instantiate(Resources.Load("Audio/InGame2"));
        } else {
            clip = (AudioClip)Instantiate(Resources.Load("Audio/InGame1"));

        }
        goCamera.GetComponent<AudioSource>().clip = clip;

        Coin = 0;

        Spell.Init();
        HOTween.Init(false, true, true);

        GameObject go = GameObject.Find("CoinScore_Text");
        _scoreText = go.GetComponent<TextMesh>();

        go = GameObject.Find("CoinScore");
        _animCoin = go.GetComponent<Animator>();

        GameObject goSoulsToBornText = GameObject.Find("SoulsToBorn_Text");
        _soulsToBornText = goSoulsToBornText.GetComponent<TextMesh>();

        // Mute follows the music setting, and the track is started only when music is on.
        Camera.main.audio.mute = ! Config.Cfg.MusicOn;
        if (Config.Cfg.MusicOn) {
            Camera.main.audio.Play();
        }
        game = this;

        // aspectD is 1280/852 ≈ 1.502; on a 1920x1080 screen aspect is 1.778, so x is scaled by
        // about 1.18, which narrows the horizontal view to the design proportion instead of the
        // wider screen.
        float aspectD = SCREEN_WIDTH / SCREEN_HEIGHT;
        float aspect = (1.0f * Screen.width / Screen.height);
        Camera.main.projectionMatrix = Matrix4x4.Scale(new Vector3(aspect / aspectD, 1.0f, 1)) * Camera.main.projectionMatrix;

        GameObject goDebugText = GameObject.Find("DebugText");
        TextMesh txtDebug = goDebugText.GetComponent<TextMesh>();
        txtDebug.text = string.Format("Set:{0} Level:{1} v.{2}", LevelSet, LevelNo, VERSION);
        
        Tutorial.Load();

    }

    // Update is called once per frame
    void Update()
    {
        _scoreText.text = Coin.ToString();
        _soulsToBornText.text = SoulsToBorn.ToString();

        // Touches are handled only in their Began phase; every hit tagged Soul whose mode is
        // SM_Leave pays one coin, so two leaving souls under one finger pay two.
        if (Input.touchCount > 0)
        {


            for (int i = 0; i != Input.touchCount; ++i)
            {


                Touch touch = Input.GetTouch(i);


                // A zero direction makes RaycastAll a point query that returns every 2D collider
                // under the touch point.
                RaycastHit2D[] hitT = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(touch.position), Vector2.zero);



                if (touch.phase == TouchPhase.Began)
                {
                    if (hitT.Length>0)
                    {

                        foreach (var h in hitT)
                        {
                            var go = h.collider.gameObject;
                            switch (go.tag)
                            {
                                case "Soul":
                                    Soul soul = go.GetComponent<Soul>();
                                    if (touch.phase == TouchPhase.Began && soul.Mode == Soul.eSoulMode.SM_Leave)
                                    {
                                        soul.WasTouchCatched = true;
                                        AddCoin();
                                        Play(game.SoundCoin);
                                        soul._anim.SetTrigger("ClickTrigger");
                                    }
                                    break;

                            }
                        }
                    }
                }
            }

        }

		// The first loop notifies every Monster and PotWithMoney under the cursor. The second loop
		// picks only the first draggable hit and returns from Update, so the win check is skipped
		// on that frame.
		if (Input.GetButtonDown("Fire1"))
		{

			RaycastHit2D[] hit = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);

            if (hit.Length > 0)
            {

                foreach (var h in hit)
                {
                    var go = h.collider.gameObject;
                    switch (go.tag)
                    {
                        case "Monster":
                            {
                                Monster m = go.GetComponent<Monster>();
                                m.OnBeginTouch();
                            }
                            break;

                        case "PotWithMoney":
                            {
                                PotWithMoney pot = go.GetComponent<PotWithMoney>();
                                pot.OnBeginTouch();
                            }
                            break;
                    }
                }

                foreach (var h in hit)
                {
                    var go = h.collider.gameObject;
                    switch (go.tag)
                    {
                        case "Soul":
                            _activeSoul = go.GetComponent<Soul>();
                            _activeSoul.OnBeginTouch();
                            return;

                        case "ResourceWater":
                        case "ResourceWood":
                        case "ResourceCoal":
                            _activeResource = go.GetComponent<Resource>();
                            _activeResource.OnBeginTouch();
                            return;

                        case "Spell":
                            _activeSpell = go.GetComponent<Spell>();
                            _activeSpell.OnBeginTouch();
                            return;
                        case "Monster_Trader":
                            _activeMonsterTrader = go.GetComponent<MonsterTrader>();
                            _activeMonsterTrader.OnBeginTouch();
                            return;


                    }
                }

            }

        }

        // Only the first non-null active object is finished on a release, checked in the order
        // soul, resource, spell, trader.
        if (Input.GetButtonUp("Fire1"))
        {
            if (_activeSoul != null)
            {
                RaycastHit2D[] hit = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);


                GameObject goStation = null;
                if (hit.Length > 0)
                {

                    // Select not _activeSoul
                    foreach (var h in hit)
                    {
                        goStation = h.collider.gameObject;
                        if (goStation.tag == "Soul") {
                            // It's _activeSoul. Select another object
                            continue;
                        }
                        break;

                    }
                }

                _activeSoul.OnEndTouch(goStation);
                _activeSoul = null;
            }
            else if (_activeResource != null)
            {
                RaycastHit2D[] hit = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);


                     
                GameObject goStation=null;
                if (hit.Length>0) { 

                    // Select not _activeResource
                    foreach (var h in hit)
                    {
                        goStation = h.collider.gameObject;
                        if (goStation.tag == "Kettle" || goStation.tag == "Monster_Trader")
                        {
                            break;
                        }
                    }
                }
                _activeResource.OnEndTouch(goStation);
                _activeResource = null;
            }
            else if (_activeSpell != null) {
                RaycastHit2D[] hit = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
                // Spells and traders get the raw hit array and choose their own target from it.
                _activeSpell.OnEndTouch(hit);
                _activeSpell = null;

            }
            else if (_activeMonsterTrader != null)
            {
                RaycastHit2D[] hit = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
                _activeMonsterTrader.OnEndTouch(hit);
                _activeMonsterTrader = null;

            }

        }

        // On a win, stats are saved and the resource capacities are copied to statics for the end
        // scene, with 0 standing for a resource that was never set.
        if (IsLevelEnd())
        {
            Config.SaveStatInfo(true);
            LevelEnd_Water = ResourceWater != null ? ResourceWater.Capacity : 0;
            LevelEnd_Wood = ResourceWood != null ? ResourceWood.Capacity : 0;
            LevelEnd_Coal = ResourceCoal != null ? ResourceCoal.Capacity : 0;
            Application.LoadLevel("scLevelEnd");
        }
        else if (IsLevelLost())
        {
            AudioSource.PlayClipAtPoint(SoundLostGame, Vector3.zero);
            Application.LoadLevel("scLevelEnd");
        }

    }

    /// <summary>
    /// Every 16th call spawns a money pot: the counter reaches 16, passes 15, resets to 0, and the
    /// pot lands at integer x and y in -300..299.
    /// </summary>
    public static void AddCoin()
    {
        Coin++;
        
        _CoinClicks++;
        if (_CoinClicks > 15) {
            _CoinClicks = 0;
            GameObject go = (GameObject)Instantiate(Resources.Load("PotWithMoney"));
            go.transform.position = new Vector3(UnityEngine.Random.Range(-300, 300), UnityEngine.Random.Range(-300, 300));
            Play(game.SoundEffect_Clong);
            
        }
        _animCoin.SetTrigger("RotationTrigger");

    }
    /// <summary>
    /// Adds a batch without advancing the pot counter, so batched coins never spawn pots.
    /// </summary>
    public static void AddCoins(int counts) {

        Coin += counts;
        _animCoin.SetTrigger("RotationTrigger");

    }

    /// <summary>
    /// A timeScale of 0 stops everything driven by Time.deltaTime, such as the kettle fire decay.
    /// </summary>
    public static void Pause(bool isPaused)
    {
        if (isPaused == true)
        {
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
    }

    /// <summary>
    /// StartTime is taken from timeSinceLevelLoad. A Tutorial component must be on this object,
    /// because it is disabled without a null check.
    /// </summary>
    public void LoadLevel()
    {
        Game.StartTime = Time.timeSinceLevelLoad;
        Level.Load();
        this.SoulsToSave = Level.SoulsToSave;
        SoulsToBorn = SoulsToSave;
        var tut = gameObject.GetComponent<Tutorial>();
        tut.enabled = false;
    }

    /// <summary>
    /// True only when the target is positive and matched exactly; a level with no souls never ends
    /// here.
    /// </summary>
    private bool IsLevelEnd()
    {
        if (SoulsToSave == SoulsSaved && SoulsToSave>0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    private bool IsLevelLost()
    {

        return false;
    }

    public static void Play(AudioClip clip) {
        AudioSource.PlayClipAtPoint(clip, new Vector3(0, 0, 0));

    }

    /// <summary>
    /// Int Random.Range excludes the upper bound, so any index from 0 to Length-1 can be picked;
    /// the array must be non-empty.
    /// </summary>
    public static void Play(AudioClip[] clipList)
    {
        int index = UnityEngine.Random.Range(0, clipList.Length);
        AudioSource.PlayClipAtPoint(clipList[index], new Vector3(0, 0, 0));

    }

}
