/*
 * Lets an implementer raise a parameterless NextRequested event to its subscribers.
 */
namespace AddinRibbon.Interfaces
{
    public delegate void NextRequestedEventHandler();

    public interface INextRequested
    {
        event NextRequestedEventHandler NextRequested;
    }
}
