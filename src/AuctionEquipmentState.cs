/// <summary>
/// The power title of an item cell against what the character wears (EquipSpr.EquipTitleInit; -1 shows none).
/// </summary>
public class AuctionEquipmentState
{
    public const int NOFITCH_LOWERLEVEL_TAG = 0; // the character cannot wear it
    public const int BETTER_TAG = 1;
    public const int EQUAL_TAG = 2;
    public const int WORST_TAG = 3;
}
