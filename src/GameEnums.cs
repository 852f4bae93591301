/// <summary>
/// Enums shared across the game: ant states and kinds, upgrades, double rewards, reward windows,
/// world, VIP ant and battle states, red packet cooldowns and redeem kinds, buttons, sign-in, shop
/// items and vibration.
/// </summary>
public enum AntState { Idle, OutHole, Walk, Loading, SeekItems, Back, IntoHole }

public enum AntType { None, Normal, Squad, Turbo, Hulk, Rocket, Flash, Gold }

public enum UpgradeType { Speed, Workers, Strength }

public enum DoubleRewardType { None, Cash, Speed, Ant }

public enum RewardWinType { Offline, ItemsComplete, SuperAnt, FreeCash, VIP }

public enum WorldState { Lock, Unlock, Cur }

public enum VIPAntState { Idle, Show, Hide }

public enum BattleState { None, Game }

public enum HBCDType { UpLeft, Drop }

public enum HBRedeemType { Newer, NotLimit }

public enum HBBtnState { UnSelect, Select }

public enum SignState { SignLock, CanSign, Signed }

public enum ShopItemState { Lock, CanUse }

public enum VibrateType { Little }
