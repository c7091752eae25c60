namespace InterMsg
{
    /// <summary>One row of an NPC shop page (13329).</summary>
    public class InterGoods
    {
        public int pos, good_id, type_id, number, price_type, price, oldprice;
    }
}
