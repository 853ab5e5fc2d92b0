/*
 * Skill levels: low 0, optimal 1, high 2.
 */
namespace Remy
{
    public enum PlayerSkillLevel
    {
        eLowSkilledPlayer = 0,
        eOptimalSkilledPlayer,
        eHighSkilledPlayer
    }
}
