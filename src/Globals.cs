public class Globals
{
    /// <summary>
    /// A_STATION_FIRST marks the small kettle, A_BigKettle the big one.
    /// </summary>
    public enum eActorTypes
    {
        A_STATION_FIRST,
        A_BigKettle
    }
}
