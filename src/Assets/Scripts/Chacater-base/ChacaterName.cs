/// <summary>
/// 角色名
/// </summary>
public enum ChacaterName
{
}
