namespace MA
{
    /// <summary>
    /// The character's job as InterMainCharacter.mJob holds it.
    /// </summary>
    public enum eOccupationType
    {
        Occ_Warrior = Job.ZHANSHI_INDEX,
        Occ_Mage = Job.FASHI_INDEX,
        Occ_Taoist = Job.DAOSHI_INDEX,
    }
}
