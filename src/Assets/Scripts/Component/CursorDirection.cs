/// <summary>
/// 指示箭头的移动方向
/// </summary>
public enum CursorDirection
{
    Up,
    Down,
    Left,
    Right,
    LeftDown,
}
