/// <summary>
/// 勋章升级的回复; nothing of it is read
/// </summary>
public class RecvMedalLV
{
}
