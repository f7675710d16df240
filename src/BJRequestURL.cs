using UnityEngine;
using Cyrador;
/// <summary>
/// Static wrappers over BGHttpRequest.simpleRequest. They return its int result and always pass
/// false for both trailing flags.
/// </summary>
public class BJRequestURL : MonoBehaviour
{
    /// <summary>
    /// 请求文本URL
    /// </summary>
    /// <param name="urlStr">访问URL</param>
    /// <param name="data">服务器返回的数据</param>
    /// <returns></returns>
    public static int RequestTextUrl(string url, HttpRequestCallBack data)
    {
        return BGHttpRequest.simpleRequest(data, BGHttpRequest.RequestType.TEXT, url,false,false);
    }

    /// <summary>
    /// 请求图片URL数据
    /// </summary>
    /// <param name="url">访问URL</param>
    /// <param name="data"></param>
    /// <returns></returns>
    public static int RequestImageUrl(string url, HttpRequestCallBack data)
    {
        return BGHttpRequest.simpleRequest(data, BGHttpRequest.RequestType.IMAGE, url, false, false);
    }
}
