/*
 * Screen commands: animate UI 0, mixer frenzy complete 1.
 */
namespace Remy
{
    public enum GameScreenCommand
    {
        eAnimateUI = 0,
        eMixerFrenzyComplete
    }
}
