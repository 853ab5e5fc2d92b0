/*
 * Blocker animation states: idle 0, spawn 1, drop 2, destroy 3.
 */
namespace Remy
{
    public enum BlockerAnimations
    {
        eIdle = 0,
        eSpawn,
        eDrop,
        eDestroy
    }
}
