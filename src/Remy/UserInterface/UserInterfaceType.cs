/*
 * Screen kinds: CompleteUI starts the manager's ClosePreviousUI on show; PopUpUI scales in
 * instead.
 */
namespace Remy.UserInterface
{
    public enum UserInterfaceType
    {
        CompleteUI = 0,
        PopUpUI = 1
    }
}
