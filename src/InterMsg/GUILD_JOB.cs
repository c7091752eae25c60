namespace InterMsg
{
    /// <summary>Guild titles (InterGhost.mGuildTitle); 0 is no guild.</summary>
    public enum GUILD_JOB
    {
        JOB_GUILD_REQUEST = 1,
    }
}
