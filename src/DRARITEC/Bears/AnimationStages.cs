/*
 * Holds the names of the four handlers BaseAnimationController registers for each event.
 */
namespace DRARITEC.Bears
{
    public enum AnimationStages
    {
        Enter,
        Play,
        Stop,
        Leave
    }
}
