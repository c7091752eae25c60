/// <summary>
/// Item type ids that stand for the character's money rather than bag items.
/// </summary>
public class ItemTypeID
{
    public const int GAME_MONEY = 19000;      // mGameMoney
    public const int BIND_GAME_MONEY = 19007; // mGameMoneyBind
    public const int VCOIN = 19008;           // mVCoin
    public const int GAMEVCION = 19009;       // mVCoinBind
    public const int TIANCI_COIN = 19010;
}
