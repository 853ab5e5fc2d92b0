/*
 * Hint parameter indices: type 0, description 1, chef 2, start level 3.
 */
namespace Remy
{
    public enum HintsParam
    {
        eHintType = 0,
        eDescription,
        eChefId,
        eStartLevel
    }
}
