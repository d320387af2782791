/*
 * Handles the entry screen. checkVersion wires the buttons and requests version data. init shows
 * the update panel when the server version is higher; otherwise it starts login if consent is
 * stored, or else shows the terms panel, whose ok button stores consent and logs in. The terms and
 * policy buttons only toggle their panels.
 */
using LitJson;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Networking;
using static UnityEngine.Debug;
using System;

public class UILogin : MonoBehaviour
{
    /// <summary>
    /// Download link taken from the version reply and opened by the download button; it stays empty
    /// unless an update was found.
    /// </summary>
    private string url = "";
    void Start()
    {
    }

    public void checkVersion()
    {
        UIHelper.AddButtonClick(CustomExtendMethod.GetChildByName(transform, "ok").GetComponent<Button>(), () =>
        {
            onOk();
        });
        UIHelper.AddButtonClick(CustomExtendMethod.GetChildByName(transform, "no").GetComponent<Button>(), () =>
        {
            onExit();
        });


        UIHelper.AddButtonClick(CustomExtendMethod.GetChildByName(transform, "xieyi").GetComponent<Button>(), () =>
        {
            onXieYi();
        });
        UIHelper.AddButtonClick(CustomExtendMethod.GetChildByName(transform, "zhengce").GetComponent<Button>(), () =>
        {
            onZhengCe();
        });
        UIHelper.AddButtonClick(CustomExtendMethod.GetChildByName(transform, "closezhengce").GetComponent<Button>(), () =>
        {
            onCloseZhengCe();
        });
        UIHelper.AddButtonClick(CustomExtendMethod.GetChildByName(transform, "closexieyi").GetComponent<Button>(), () =>
        {
            onCloseXieYi();
        });



        UIHelper.AddButtonClick(CustomExtendMethod.GetChildByName(transform, "downBtn").GetComponent<Button>(), () =>
        {
            onDown();
        });

        HttpManager.Instance.RequestVersion(init);
    }

    private void init(string jsonStr)
    {
        UnityEngine.Debug.Log("++++++++" + jsonStr);
        JsonData json = JsonMapper.ToObject(jsonStr);

        // A non-200 code or missing data skips the version check and goes on to the consent and
        // login path.
        if (int.Parse(json["code"].ToString()) == 200 && json.ContainsKey("data"))
        {
            bool forceState = bool.Parse(json["data"]["forceState"].ToString());
            int subVersion = int.Parse(json["data"]["subVersion"].ToString());
            int version = int.Parse(json["data"]["version"].ToString());
            string[] versionParts = PlayerInfo.Instance.appVersion.Split('.');
            // The three version parts are joined as digits: parts 1, 2 and 3 give 123, compared
            // with the server's number.
            int localVersion = int.Parse(versionParts[0] + versionParts[1] + versionParts[2]);

            if (version > localVersion)
            {
                CustomExtendMethod.GetChildByName(transform, "version").gameObject.SetActive(true);
                url = json["data"]["downloadFile"].ToString();
                // Returning here keeps login from starting while the update panel is shown.
                return;
            }
        }


        // Any stored non-empty value counts as consent; onOk writes it before logging in.
        string isFirst = PlayerPrefs.GetString("restaurant_isFirst");

        if (isFirst != "")
        {
            UnityEngine.Debug.Log(HttpManager.Instance + "++++++++++" + isFirst);
            HttpManager.Instance.StartLogin();
        }
        else
        {
            CustomExtendMethod.GetChildByName(transform, "info").gameObject.SetActive(true);
        }
    }

    private void onOk()
    {
        PlayerPrefs.SetString("restaurant_isFirst", "true");
        CustomExtendMethod.GetChildByName(transform, "info").gameObject.SetActive(false);
        HttpManager.Instance.StartLogin();
    }

    private void onDown()
    {
        Application.OpenURL(url);
    }

    private void onExit()
    {
        Application.Quit();
    }


    private void onXieYi()
    {
        CustomExtendMethod.GetChildByName(transform, "yonghuxieyi").gameObject.SetActive(true);
    }
    private void onCloseXieYi()
    {
        CustomExtendMethod.GetChildByName(transform, "yonghuxieyi").gameObject.SetActive(false);
    }

    private void onZhengCe()
    {
        CustomExtendMethod.GetChildByName(transform, "yinsizhengce").gameObject.SetActive(true);
    }

    private void onCloseZhengCe()
    {
        CustomExtendMethod.GetChildByName(transform, "yinsizhengce").gameObject.SetActive(false);
    }

    void Update()
    {
    }
}
