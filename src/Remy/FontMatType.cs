/*
 * Font material kinds: title 0, text effect 1, black border 2.
 */
namespace Remy
{
    public enum FontMatType
    {
        eTitleMat = 0,
        eTextEffect,
        eBlackBorder
    }
}
