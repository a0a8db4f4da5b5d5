/// <summary>
/// Two crown states: BattleIt is 0 and WinOrLost is 1.
/// </summary>
public enum CrownStatusEnum
{
    BattleIt,
    WinOrLost, 
}
