/*
 * Grid styles: theme based is 0 and eXMAS is 1.
 */
namespace Remy
{
    public enum GridStyle
    {
        eThemeBased = 0,
        eXMAS
    }
}
