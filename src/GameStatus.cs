/// <summary>
/// 对战状态
/// </summary>
public enum GameStatus
{
    Start,
    Update,
    End
}
