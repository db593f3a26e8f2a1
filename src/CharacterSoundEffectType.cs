/// <summary>
/// 角色音效类型
/// </summary>
public enum CharacterSoundEffectType
{
    Death,
    Attack,
    Dodge,
    Zhuangji
}
