/*
 * Has a single member, eSpecial, with the value one.
 */
namespace Remy
{
    public enum ChefSpecialType
    {
        eSpecial = 1
    }
}
