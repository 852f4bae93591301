/// <summary>
/// A shop-table row with an ItemId field beside RefBase's cells.
/// </summary>
public class RefShop : RefBase
{
    public int ItemId;
}
