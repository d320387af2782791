/*
 * Builds endpoint URLs by joining a base address, resolved and cached on first use, with an
 * endpoint name.
 */
using System;
using UnityEngine;
using LitJson;

/// <summary>
/// 服务器地址管理: 基础地址取自 Resources/Config/server.json 的 baseUrl, 环境变量 GAME_SERVER_URL 优先
/// </summary>
public class HttpURLManager : Singleton<HttpURLManager>
{
    private string baseUrl;

    public string GetHttpURL(string name)
    {
        if (baseUrl == null)
        {
            baseUrl = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
            if (string.IsNullOrEmpty(baseUrl))
            {
                baseUrl = JsonMapper.ToObject(Resources.Load<TextAsset>("Config/server").text)["baseUrl"].ToString();
            }
            // Trailing slashes are cut so the join below puts exactly one slash before the name.
            baseUrl = baseUrl.TrimEnd('/');
        }
        return baseUrl + "/" + name;
    }
}
