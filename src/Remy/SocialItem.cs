/*
 * Kinds of item players exchange socially; lives are the only kind.
 */
namespace Remy
{
    public enum SocialItem
    {
        eLifes = 0
    }
}
