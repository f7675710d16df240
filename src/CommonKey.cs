/// <summary>
/// Key strings for the status, data, error and extra_data fields of interface responses.
/// </summary>
public struct CommonKey
{
    // 接口返回状态码
    public const string STATUS = "status";
    
    // 接口返回数据
    public const string DATA = "data";

    // 错误信息
    public const string ERROR = "error";

    // 额外参数(Unity3d)
    public const string EXTRA_DATA = "extra_data";

}
