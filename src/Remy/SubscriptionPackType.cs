/*
 * Three subscription pack sizes, numbered 1 to 3 rather than from 0.
 */
namespace Remy
{
    public enum SubscriptionPackType
    {
        eSmallPack = 1,
        eNormalPack = 2,
        eLagePack = 3
    }
}
