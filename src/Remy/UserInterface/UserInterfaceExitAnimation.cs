/*
 * How a screen leaves: the Default animated exit, or NoAnimation, which closes it at once.
 */
namespace Remy.UserInterface
{
    public enum UserInterfaceExitAnimation
    {
        Default = 0,
        NoAnimation
    }
}
