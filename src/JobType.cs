/// <summary>
/// A character's job as the top-left HUD reads it.
/// </summary>
public enum JobType
{
    JobSoldier = Job.ZHANSHI_INDEX,
    JobMagi = Job.FASHI_INDEX,
    JobTaoist = Job.DAOSHI_INDEX,
}
