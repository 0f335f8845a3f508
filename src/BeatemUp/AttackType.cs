/*
 * Two attack kinds, punch and kick, as plain enumeration values.
 */
namespace BeatemUp
{
    public enum AttackType
    {
        Punch,
        Kick
    }
}
