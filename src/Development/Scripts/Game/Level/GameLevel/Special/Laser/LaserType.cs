/// <summary>
/// 激光方向，0上，1下，2左，3右
/// </summary>
public enum LaserType
{
    /// <summary>
    /// The declaration order gives 0 to 3 as the summary says; the diagonals start at 4.
    /// </summary>
    Up,
    Down,
    Left,
    Right,
    RightUp,
    RightDown,
    LeftUp,
    LeftDown,
    /// <summary>
    /// 接收器
    /// </summary>
    Receive,
}
