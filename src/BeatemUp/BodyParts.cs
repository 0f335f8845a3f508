namespace BeatemUp
{
    /// <summary>
    /// Body parts of hit boxes, hurt boxes and prop holders.
    /// </summary>
    public enum BodyParts
    {
        Head,
        Body,
        LeftArm,
        RightArm,
        LeftLeg,
        RightLeg,
        RightHand
    }
}
