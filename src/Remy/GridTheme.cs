/*
 * Grid themes: normal 0, grass 1, desert 2.
 */
namespace Remy
{
    public enum GridTheme
    {
        eNormal = 0,
        eGrass,
        eDesert
    }
}
