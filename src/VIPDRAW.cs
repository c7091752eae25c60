/// <summary>
/// Bits of the VIP reward flags ("draw").
/// </summary>
public enum VIPDRAW
{
    WEEK = 1,
}
