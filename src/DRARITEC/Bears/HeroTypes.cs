namespace DRARITEC.Bears
{
    /// <summary>
    /// The playable heroes. The order is used as an index (Heroes array, tile homes).
    /// </summary>
    public enum HeroTypes
    {
        Kesha,
        Clod,
        Fox
    }
}
