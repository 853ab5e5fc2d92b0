/*
 * Three addiction levels, numbered 0 to 2 from least to heaviest.
 */
namespace Remy
{
    public enum AddictionType
    {
        eLessAddicted = 0,
        eFairlyAddicted,
        eHeavilyAddicted
    }
}
