/*
 * Declares one platform hook that plays the message-sent sound, with no inputs.
 */
namespace JaltaRix
{
    public interface IAudio
    {
        void PlayMessageSentSound();
    }
}
