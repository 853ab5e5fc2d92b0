/*
 * Two behaviour types: Type1 is 0 and Type2 is 1.
 */
namespace Remy
{
    public enum PlayerBehaviourType
    {
        Type1 = 0,
        Type2
    }
}
