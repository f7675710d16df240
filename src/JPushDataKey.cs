/// <summary>
/// Key names for the user id, language, platform and version push fields.
/// </summary>
public struct JPushDataKey
{
    public const string USER_ID = "user_id";
    public const string LANGUAGE = "language";
    public const string PLATFORM = "platform";
    public const string VERSION = "version";


}
