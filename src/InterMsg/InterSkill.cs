namespace InterMsg
{
    /// <summary>A skill the main character has (16136).</summary>
    public class InterSkill
    {
        public int mTypeID, mLevel, mExp, mParam1, misactive, power_add;
    }
}
