/// <summary>
/// The player's VIP state: VIPTIME above 0 while VIP is active.
/// </summary>
public class VIP
{
    public static int VIPTIME = 0;
}
