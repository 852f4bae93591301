/// <summary>
/// A sign-in-table row with a Day field beside RefBase's cells.
/// </summary>
public class RefSign : RefBase
{
    public int Day;
}
