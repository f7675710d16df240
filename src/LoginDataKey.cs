/// <summary>
/// Key names for a login response: status, data and error envelope, then token, user, platform and
/// expiry fields.
/// </summary>
public struct LoginDataKey
{
    public const string status = "status";
    public const string data = "data";
    public const string error = "error";


    public const string token = "token";
    public const string user_id = "user_id";
    public const string user_name = "user_name";
    public const string platform = "platform";
    public const string expire_at = "expire_at";
}
