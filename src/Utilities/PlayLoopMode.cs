/*
 * Playback loop modes: none, which is zero, sequential, or random.
 */
namespace Utilities
{
    public enum PlayLoopMode
    {
        NOLOOP = 0,
        SEQUENCE,
        RANDOM
    }
}
