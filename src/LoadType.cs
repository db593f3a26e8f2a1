/// <summary>
/// 多语言文本的加载方式：Excel取语言表，Local取自身的languageString
/// </summary>
public enum LoadType
{
    Excel,
    Local
}
