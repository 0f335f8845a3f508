namespace BeatemUp
{
    /// <summary>
    /// The state a spawned enemy starts in.
    /// </summary>
    public enum StartStateEnemyEnum
    {
        EnemyIdle,
        EnemyWolfIdle
    }
}
