/// <summary>
/// Loadable languages; the member name forms the resource path, e.g. Languages/ZH.
/// </summary>
public enum LanguageCode
{
    EN,
    ZH
}
