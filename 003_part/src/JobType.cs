public enum JobType
{
    JobSoldier = Job.ZHANSHI_INDEX,
    JobMagi = Job.FASHI_INDEX,
    JobTaoist = Job.DAOSHI_INDEX,
}
