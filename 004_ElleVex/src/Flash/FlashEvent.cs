/*
 * Values naming the events of a flash run, from start to outcome.
 */
namespace ElleVex.Flash
{
    public enum FlashEvent
    {
        UserOpenUri,
        StartFlash,
        FlashOk,
        FlashError,
        FlashFinished, 
        FlashDisabled
    }
}
