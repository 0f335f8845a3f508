namespace BeatemUp
{
    /// <summary>
    /// The state a dog starts in.
    /// </summary>
    public enum DogStates
    {
        Dog1Idle,
        Dog2Idle,
        Dog3Walking
    }
}
