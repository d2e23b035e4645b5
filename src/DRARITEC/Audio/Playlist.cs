/*
 * Declares one playlist value, Default, in the audio namespace.
 */
namespace DRARITEC.Audio
{
    public enum Playlist
    {
        Default
    }
}
