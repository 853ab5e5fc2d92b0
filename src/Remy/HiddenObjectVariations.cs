/*
 * Hidden object looks: eCandy is 0 and eMarshamallow is 1.
 */
namespace Remy
{
    public enum HiddenObjectVariations
    {
        eCandy = 0,
        eMarshamallow
    }
}
