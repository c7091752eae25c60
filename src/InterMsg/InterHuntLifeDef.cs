/*
 * Holds one hunt-life bonus definition: its id, a probability, attribute ranges, flat bonuses and
 * a name.
 */
namespace InterMsg
{
    /// <summary>A hunt-life bonus definition (16286).</summary>
    public class InterHuntLifeDef
    {
        public int huntlifeid, prob, dc, dcmax, mc, mcmax, sc, scmax, ac, acmax, mac, macmax, hp, mp, accuracy, dodge, luck, critrate, antimagic;
        public string huntname = "";
    }
}
