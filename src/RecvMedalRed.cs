/// <summary>
/// 勋章红点的回复; nothing of it is read
/// </summary>
public class RecvMedalRed
{
}
