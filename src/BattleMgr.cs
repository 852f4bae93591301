/// <summary>
/// Holds the battle state; StartBattle starts the player's battle first and then sets the state to
/// Game.
/// </summary>
public class BattleMgr : Singleton<BattleMgr>
{
    public BattleState state;

    public void Init()
    {
    }

    public void Clear()
    {
    }

    public void StartBattle()
    {
        Singleton<PlayerMgr>.Instance.StartBattle();
        state = BattleState.Game;
    }
}
