/*
 * Male is 1 and female is 2; MALE and FEMALE are other names for them.
 */
namespace Remy
{
    public enum FbGenderType
    {
        eMale = 1,
        eFemale = 2,
        MALE = eMale,
        FEMALE = eFemale
    }
}
