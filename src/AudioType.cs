/// <summary>
/// 声音类型
/// </summary>
public enum AudioType
{
    Music,
    SoundEffect
}
