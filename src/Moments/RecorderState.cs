/*
 * Recorder states, starting at zero, so Recording is the default value.
 */
namespace Moments
{
    public enum RecorderState : int
    {
        Recording = 0,
        PrematureEnding = 1,
        Paused = 2,
        PreProcessing = 3,
    }
}
