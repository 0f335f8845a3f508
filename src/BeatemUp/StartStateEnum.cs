namespace BeatemUp
{
    /// <summary>
    /// The state a spawn point gives each enemy it spawns.
    /// </summary>
    public enum StartStateEnum
    {
        Idle
    }
}
