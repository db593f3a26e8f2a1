/// <summary>
/// 角色状态，角色开始时为Idle
/// </summary>
public enum CharacterStatus
{
    Idle,
    Attack,
    Nihility
}
