/// <summary>
/// Holds a gold balance that each write through Gold saves to LocalSave as text and announces with
/// GoldChange.
/// </summary>
public class CurrencyMgr : Singleton<CurrencyMgr>
{
    private const string GOLD = "Gold";

    private double m_gold;

    public double Gold { get => m_gold; set { m_gold = value; 

            LocalSave.SetString(GOLD, value + "");

            Send.SendMsg(SendType.GoldChange);
        
        } }

    public void Init()
    {
        // Starts at 30000 when nothing is saved; until Init runs, Gold reads 0.
        m_gold = double.Parse(LocalSave.GetString(GOLD, "30000"));
    }

    public void Clear()
    {
        
    }

    public void AddGold(double value,bool playFx = false)
    {
        Gold += value;
        if (playFx) Send.SendMsg(SendType.PlayCashFx);
    }


}
