namespace DRARITEC.Bears
{
    /// <summary>
    /// The aerostat ride; while it runs, touches do not count as taps on the hero.
    /// </summary>
    public class AerostatEvent : AnimationEvent
    {
    }
}
