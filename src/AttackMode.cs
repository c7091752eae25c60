/// <summary>
/// The attack modes the server knows (ChangeAttackMode, mAttackMode).
/// </summary>
public enum AttackMode
{
    Massacre,
    Attack,
    Team,
    Guild,
    Evil,
    Camp,
}
