namespace InterMsg
{
    /// <summary>A skill's training definition (16166).</summary>
    public class InterSkillDef
    {
        public int skill_id, L1_train, L1_need, L2_train, L2_need, L3_train, L3_need, spell_def, spell;
    }
}
