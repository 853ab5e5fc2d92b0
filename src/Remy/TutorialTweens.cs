/*
 * Tween animations that tutorials play: chef hands and two pop-ups.
 */
namespace Remy
{
    public enum TutorialTweens
    {
        eChefTweenHands = 0,
        eMessageBoxPopup,
        eToothpastePopup
    }
}
