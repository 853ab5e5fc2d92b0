/*
 * Hint kinds with explicit values, from none at 0 to image at 3.
 */
namespace Remy
{
    public enum HintType
    {
        eNone = 0,
        eChefHint = 1,
        ePlainHint = 2,
        eImageHint = 3
    }
}
