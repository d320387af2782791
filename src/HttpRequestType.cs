/// <summary>
/// Http请求方式
/// </summary>
public enum HttpRequestType
{
    Post,
}
