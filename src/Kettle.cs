/*
 * Models a kettle station with a fire level from 0 to 100 that burns down over time and a water
 * level capped at 3 for the small style and 6 for the big one. Create builds a kettle from an XML
 * node and sets its type, levels and capacity by style. Update scales and lifts the fire sprite
 * from the fire level, and each water change recolours the contents through SetColor. IsWorking
 * requires both levels above zero.
 */
using UnityEngine;
using System.Xml;

public class Kettle : Station
{
    /// <summary>
    /// Upper bound for the fire level and its default when the XML omits FireState.
    /// </summary>
    public const int KETTLE_FIRE_LIVE = 100;
    const int    KETTLE_WATER_LIVE_1 = 3;
    const int    KETTLE_WATER_LIVE_2 = 6;

    public int WaterState { get { return _waterState; }
                              set { _waterState = value; } }

    public double FireState { get { return _fireState; } }

    /// <summary>
    /// Defaults to the big-kettle cap; Create overwrites it for both styles.
    /// </summary>
    private int    _waterState = KETTLE_WATER_LIVE_2;
    private double _fireState;

    private GameObject          _goFire;
    private Vector3             _firePositionOrig;
    private SpriteRenderer      _renWater;
    private SpriteRenderer      _renBubbles;    


    // Use this for initialization
    void Start()
    {

        _goFire = this.gameObject.FindChildByName("Kettle_Fire");
        _renWater = this.gameObject.FindChildByName("Kettle_Content").GetComponent<SpriteRenderer>();
        _renBubbles = this.gameObject.FindChildByName("Kettle_Content_Anim").GetComponent<SpriteRenderer>();

        _firePositionOrig = _goFire.transform.position;

        DevilSmall = this.gameObject.FindChildByTag("DevilSmall").GetComponent<Monster>();
        DevilSmall.Init();

        SetColor();

    }

    // Update is called once per frame
    void Update()
    {
        // The fire burns 2 units per second, so a full fire of 100 lasts 50 seconds; the bubbles
        // show only while it burns.
        if (_fireState > 0)
        {
            DecreaseFireState(Time.deltaTime*2);
        }
        else
        {
            _renBubbles.enabled = false;
        }
        // Fire 30 gives yFire 0.3 and xFire 0.6, while fire 50 or more gives full width. The
        // sprite is raised by (1 - yFire) * 20, e.g. 14 units at 0.3, using the 0.8-scaled value
        // for small kettles.
        float yFire = (float)_fireState / KETTLE_FIRE_LIVE;

        if (yFire > 1) { yFire = 1; }

        float xFire = yFire * 2;

        if (xFire > 1) { xFire = 1; }
        if (Type == Globals.eActorTypes.A_STATION_FIRST)
        {
            xFire *= 0.8f;
            yFire *= 0.8f;
        }

        _goFire.transform.localScale = new Vector3(xFire, yFire, 1);
        _goFire.transform.position = new Vector3(_firePositionOrig.x, _firePositionOrig.y + (1 - yFire) * 20, 0);

    }


    /// <summary>
    /// Style and Position are static Actor fields read after ParseXML(node); a Style other than
    /// Kettle1 or Kettle2 leaves go null and the position line throws.
    /// </summary>
    public static new void Create(XmlNode node)
    {

        Actor.ParseXML(node);
        GameObject go=null;
        switch (Actor.Style) {
            case "Kettle1":
                go = (GameObject)Instantiate(Resources.Load("Station_Kettle1"));
                break;
            case "Kettle2":
                go = (GameObject)Instantiate(Resources.Load("Station_Kettle2"));
                break;
        }
        

        go.transform.position = Actor.Position;

        Kettle k = go.GetComponent<Kettle>();
        k._fireState = Actor.GetParamInt(node, "FireState", KETTLE_FIRE_LIVE);
        if (Actor.Style == "Kettle1")
        {
            k.Type = Globals.eActorTypes.A_STATION_FIRST;
            k._waterState = Actor.GetParamInt(node, "WaterState", KETTLE_WATER_LIVE_1);
        }
        else {
            k.Type = Globals.eActorTypes.A_BigKettle;

            k._waterState = Actor.GetParamInt(node, "WaterState", KETTLE_WATER_LIVE_2);
            // Only the big style sets the inherited capacity to 2.
            k._capacity = 2;
        }


    }

    /// <summary>
    /// Clamps at 100 and turns the bubbles back on, so adding fuel restarts the boiling look.
    /// </summary>
    public void IncreaseFireState(int value)
    {
        _fireState += value;
        if (_fireState > KETTLE_FIRE_LIVE)
        {
            _fireState = KETTLE_FIRE_LIVE;
        }
        _renBubbles.enabled = true;
        
    }

    /// <summary>
    /// Any call that leaves the fire at or below zero spawns an end particle; Update calls it only
    /// while the fire is positive, so burning out spawns one particle.
    /// </summary>
    public double DecreaseFireState(double value)
    {
        _fireState -= value;
        if(_fireState <= 0)
        {
            _fireState = 0;
            _renBubbles.enabled = false;
            // Create final particle
            GameObject go = (GameObject)Instantiate(Resources.Load("FireEnd_Particle"));
            go.transform.position = new Vector3(_firePositionOrig.x, _firePositionOrig.y + 20, 0);


        }
        return _fireState;
    }

    /// <summary>
    /// The cap depends on the style, e.g. a small kettle at 2 plus 5 stops at 3.
    /// </summary>
    public void IncreaseWaterState(int value)
    {

        WaterState += value;

        if (Type == Globals.eActorTypes.A_STATION_FIRST)
        {
            if (_waterState > KETTLE_WATER_LIVE_1)
            {
                _waterState = KETTLE_WATER_LIVE_1;
            }
        }
        else
        {
            if (_waterState > KETTLE_WATER_LIVE_2)
            {
                _waterState = KETTLE_WATER_LIVE_2;
            }
        }
        SetColor();

    }

    /// <summary>
    /// Floors the water at 0 and returns the clamped level.
    /// </summary>
    public int DecreaseWaterState(int value)
    {

        _waterState -= value;
        if (_waterState <= 0)
        {
            _waterState = 0;
        }
        SetColor();
        return _waterState;

    }

    public bool IsWorking()
    {
        return _fireState > 0 && _waterState > 0;
    }

    /// <summary>
    /// Each saved soul uses one unit of water and updates the tint.
    /// </summary>
    public void SoulSaved()
    {
        _waterState--;
        SetColor();
    }

    /// <summary>
    /// Small kettles tint at 2, 1 and 0 and use the default colour at 3. Big kettles share those
    /// tints over wider bands (4–3, 2–1, 0) and use the default at 5 and 6.
    /// </summary>
    void SetColor()
    {
        if (Type == Globals.eActorTypes.A_STATION_FIRST)
        {
            switch (WaterState)
            {
                case 2:
                    _renWater.color = new Color(0.76f, 0.63f, 1, 1);
                    break;
                case 1:
                    _renWater.color = new Color(1, 0.26f, 0.30f, 1);
                    break;
                case 0:
                    _renWater.color = new Color(0.34f, 0.23f, 0.05f, 1);
                    break;
                default:
                    _renWater.color = new Color(0.53f, 0.87f, 1, 1);
                    break;
            }
        }
        else
        {
            switch (WaterState)
            {
                case 4:
                case 3:
                    _renWater.color = new Color(0.76f, 0.63f, 1, 1);
                    break;
                case 2:
                case 1:
                    _renWater.color = new Color(1, 0.26f, 0.30f, 1);
                    break;
                case 0:
                    _renWater.color = new Color(0.34f, 0.23f, 0.05f, 1);
                    break;
                default:
                    _renWater.color = new Color(0.53f, 0.87f, 1, 1);
                    break;
            }
        }

    }

    /// <summary>
    /// Refills to the cap for the style, 3 for the small kettle and 6 for the big one.
    /// </summary>
    public void ClearWater()
    {
        if (Type == Globals.eActorTypes.A_STATION_FIRST)
        {
            WaterState = KETTLE_WATER_LIVE_1;
        }
        else
        {
            WaterState = KETTLE_WATER_LIVE_2;
        }
        
        SetColor();
    }

    /// <summary>
    /// Tints the child named Kettle opaque red; nothing shown here clears it.
    /// </summary>
    public void SetToDemaged()
    {

        SpriteRenderer r = this.gameObject.FindChildByName("Kettle").GetComponent<SpriteRenderer>();
        r.color = new Color(1, 0,0, 1);
    }
}
