/*
 * Sends POST requests to the game server from a MonoBehaviour singleton, running one coroutine per
 * request. Request posts a string dictionary as a form, and JsonDataRequest posts a JSON body,
 * adding the token header when asked. Both hand the request to Send, which waits for the reply. On
 * success it passes the response text to success and then to callback. On failure it passes the
 * status code and error text to fail, together with the url and the data that was sent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;
using LitJson;

/// <summary>
/// Http请求驱动: 发送表单或Json, 成功时把返回内容交给success再交给callback, 失败或超时交给fail
/// </summary>
public class HttpDriver : SingletonForMono<HttpDriver>
{
    public void Request(HttpRequestType type, string url, Action<string> success, Action<int, string, string, Dictionary<string, string>> fail, Dictionary<string, string> data, int timeout, UnityAction<string> callback)
    {
        UnityWebRequest request = UnityWebRequest.Post(url, data);
        StartCoroutine(Send(request, timeout, success, (code, error) => { if (fail != null) fail(code, error, url, data); }, callback));
    }

    public void JsonDataRequest(HttpRequestType type, string url, Action<string> success, Action<int, string, string, JsonData> fail, JsonData data, int timeout, bool withToken, UnityAction<string> callback)
    {
        UnityWebRequest request = new UnityWebRequest(url, UnityWebRequest.kHttpVerbPOST);
        request.uploadHandler = new UploadHandlerRaw(Encoding.UTF8.GetBytes(data == null ? "{}" : data.ToJson()));
        request.downloadHandler = new DownloadHandlerBuffer();
        request.SetRequestHeader("Content-Type", "application/json");
        if (withToken)
        {
            // tokenId is read at send time, so a request made before sign-in carries its empty
            // default.
            request.SetRequestHeader("access_token", PlayerInfo.Instance.tokenId);
        }
        StartCoroutine(Send(request, timeout, success, (code, error) => { if (fail != null) fail(code, error, url, data); }, callback));
    }

    private IEnumerator Send(UnityWebRequest request, int timeout, Action<string> success, Action<int, string> fail, UnityAction<string> callback)
    {
        // UnityWebRequest.timeout is in seconds, and 0 sets no timeout.
        request.timeout = timeout;
        yield return request.SendWebRequest();
        if (request.isNetworkError || request.isHttpError)
        {
            Debug.Log("HttpDriver error " + request.responseCode + " " + request.url + ": " + request.error);
            // responseCode is 0 when no response arrived at all. An HTTP status of 400 or above
            // also lands here.
            fail((int)request.responseCode, request.error);
        }
        else
        {
            string text = request.downloadHandler.text;
            if (success != null) success(text);
            if (callback != null) callback(text);
        }
        request.Dispose();
    }
}
