using UnityEngine;
using System.Xml;

/// <summary>
/// A soul appears after its Delay, is dragged onto stations, and is saved after SAVE_TIME seconds
/// in a working kettle. A saved soul rises and leaves the screen.
/// </summary>
public class Soul : Actor
{
    public enum eSoulMode
    {
        SM_Wait,
        SM_Idle,
        SM_Drag,
        SM_Station,
        SM_Leave
    }

    public const float SAVE_TIME = 3;
    const float LEAVE_SPEED = 100;

    public eSoulMode Mode = eSoulMode.SM_Wait;
    public bool WasTouchCatched;
    public Animator _anim;

    private float _delay;
    private float _time;
    private Station _station;
    private Station _homeStation;
    private Vector3 _homePosition;

    void Awake()
    {
        _anim = GetComponent<Animator>();
    }

    /// <summary>
    /// The soul stays hidden and cannot be touched until it is born.
    /// </summary>
    public static void Create(XmlNode node)
    {
        Actor.ParseXML(node);
        GameObject go = (GameObject)Instantiate(Resources.Load("Soul"));
        go.transform.position = Actor.Position;
        go.GetComponent<Soul>()._delay = Actor.GetParamInt(node, "Delay", 0);
        go.renderer.enabled = false;
        go.collider2D.enabled = false;
    }

    void Update()
    {
        switch (Mode)
        {
            case eSoulMode.SM_Wait:
                _delay -= Time.deltaTime;
                if (_delay <= 0)
                {
                    Mode = eSoulMode.SM_Idle;
                    renderer.enabled = true;
                    collider2D.enabled = true;
                    Game.SoulsToBorn--;
                    Game.Play(Game.game.SoundSoul_Born);
                }
                break;
            case eSoulMode.SM_Drag:
                transform.position = PointerPosition();
                break;
            case eSoulMode.SM_Station:
                Kettle kettle = _station as Kettle;
                if (kettle != null && kettle.IsWorking())
                {
                    _time += Time.deltaTime;
                    if (_time >= SAVE_TIME)
                    {
                        kettle.SoulSaved();
                        Save();
                    }
                }
                break;
            case eSoulMode.SM_Leave:
                transform.position += new Vector3(0, LEAVE_SPEED * Time.deltaTime, 0);
                if (WasTouchCatched || transform.position.y > Game.SCREEN_TOP + 100)
                {
                    Destroy(gameObject);
                }
                break;
        }
    }

    /// <summary>
    /// A born soul that is not leaving can be saved, by a kettle or by a spell.
    /// </summary>
    public bool CanBeSaved()
    {
        return Mode == eSoulMode.SM_Idle || Mode == eSoulMode.SM_Station;
    }

    public void Save()
    {
        LeaveStation();
        Game.SoulsSaved++;
        Game.Play(Game.game.SoundSoul_Saved);
        Mode = eSoulMode.SM_Leave;
    }

    void LeaveStation()
    {
        if (_station != null)
        {
            _station.Remove(this);
            _station = null;
        }
    }

    public void OnBeginTouch()
    {
        if (!CanBeSaved())
        {
            return;
        }
        _homePosition = transform.position;
        _homeStation = _station;
        LeaveStation();
        Mode = eSoulMode.SM_Drag;
    }

    /// <summary>
    /// Dropped on a station with room, the soul stays there; anywhere else it goes back where it
    /// was. Only a soul being dragged reacts.
    /// </summary>
    public void OnEndTouch(GameObject goStation)
    {
        if (Mode != eSoulMode.SM_Drag)
        {
            return;
        }
        Station station = goStation == null ? null : goStation.GetComponent<Station>();
        if (station != null && station.HasRoom())
        {
            Game.Play(Game.game.SoundPutToStation);
        }
        else
        {
            transform.position = _homePosition;
            station = _homeStation;
        }
        Mode = eSoulMode.SM_Idle;
        if (station != null)
        {
            station.Put(this);
            _station = station;
            _time = 0;
            Mode = eSoulMode.SM_Station;
        }
    }
}
