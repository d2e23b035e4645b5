/*
 * Contract for effects that report playing state and can start or stop, optionally clearing.
 */
namespace DRARITEC.Unity
{
    public interface IControlableFX
    {
        bool IsPlaying { get; }

        void Play();

        void Stop(bool clear = false);
    }
}
