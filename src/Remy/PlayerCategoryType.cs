/*
 * Player categories: casual 0, hardcore 1.
 */
namespace Remy
{
    public enum PlayerCategoryType
    {
        eCasualPlayer = 0,
        eHardcorePlayer
    }
}
