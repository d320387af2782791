/*
 * Drives the profile window. It fills in the name, invite code and contact text, loads the avatar
 * from a URL in a coroutine, and wires the buttons. The settings panel is navigated by toggling
 * sibling pages. onSetClose acts as a back button: it checks which page is visible and goes back
 * one level, using isShowGuanyu to remember whether a page was opened from m_guanyu. Native ads
 * follow the window: loadNative on open, hiddenNative when settings open, showNative when settings
 * close from the main list, and closeNative when the window closes.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UI_UserInfoLogic : UI_UserInfo
{
    public override void SetInterestNotify()
    {
        this.mNotificationList = new CLIENT_NOTIFI_ID[]
        {
        };
    }
    public override void OnMemberVars()
    {
    }
    public override void Ready()
    {
        // qq must be read before OnInitContext writes it into the contact label; onLianXiBtn also
        // copies it.
        qq = PlayerInfo.Instance.getGameCfg("qq");
        OnInitEvent();
        OnInitContext();
        // The avatar arrives after Ready returns, and until then the icon keeps its prefab sprite.
        StartCoroutine(DownSprite());
    }
    public override void OnClear()
    {
    }
    public override void HandleNotification(NotifyArgs notification)
    {
    }
    //所有的添加监听方法写在此处
    private void OnInitEvent()
    {
        UIHelper.AddButtonClick(m_close, () =>
        {
            onClose();
        });
        UIHelper.AddButtonClick(m_setClose, () =>
        {
            onSetClose();
        });
        UIHelper.AddButtonClick(m_setBtn, () =>
        {
            onSet();
        });
        UIHelper.AddButtonClick(m_inviteBtn, () =>
        {
            onInvite();
        });
        // The copy button is looked up by child name here rather than in Init.
        UIHelper.AddButtonClick(m_info.transform.GetChildByName("copy").GetComponent<Button>(), () =>
        {
            onCopy();
        });
        UIHelper.AddButtonClick(m_lianxiBtn, () =>
        {
            onLianXiBtn();
        });
        UIHelper.AddButtonClick(m_huancunBtn, () =>
        {
            onHuanCunBtn();
        });
        UIHelper.AddButtonClick(m_guanyuBtn, () =>
        {
            onGuanYuBtn();
        });
        UIHelper.AddButtonClick(m_banbenBtn, () =>
        {
            onBanBenBtn();
        });
        UIHelper.AddButtonClick(m_yinsiBtn, () =>
        {
            onYinSiBtn();
        });
        UIHelper.AddButtonClick(m_xieyiBtn, () =>
        {
            onXieYiBtn();
        });
        UIHelper.AddButtonClick(m_zhuxiaoBtn, () =>
        {
            onZhuXiaoBtn();
        });
        // The button on the m_zhuxiao page reuses the contact action and copies the QQ number.
        UIHelper.AddButtonClick(m_zhuxiao.transform.GetChildByName("btn").GetComponent<Button>(), () =>
        {
            onLianXiBtn();
        });
        UIHelper.AddButtonClick(m_guanyu.transform.GetChildByName("yonghu").GetComponent<Button>(), () =>
        {
            openYongHu();
        });
        UIHelper.AddButtonClick(m_guanyu.transform.GetChildByName("yinsi").GetComponent<Button>(), () =>
        {
            openYinsi();
        });
        UIHelper.AddButtonClick(m_setMain.transform.GetChildByName("exitBtn").GetComponent<Button>(), () =>
        {
            onExitBtn();
        });
        UIHelper.AddButtonClick(m_exit.transform.GetChildByName("ok").GetComponent<Button>(), () =>
        {
            onExitOk();
        });
        UIHelper.AddButtonClick(m_exit.transform.GetChildByName("cancel").GetComponent<Button>(), () =>
        {
            onExitCancel();
        });
    }

    IEnumerator DownSprite()
    {
        UnityEngine.Networking.UnityWebRequest wr = new UnityEngine.Networking.UnityWebRequest(PlayerInfo.Instance.wxImgUrl);
        UnityEngine.Networking.DownloadHandlerTexture textureHandler = new UnityEngine.Networking.DownloadHandlerTexture(true);
        wr.downloadHandler = textureHandler;
        // Waits until the download finishes; on a network or HTTP error the icon is left unchanged.
        yield return wr.SendWebRequest();
        int wwidth = 1920;
        int wheight = 1080;
        if (!(wr.isNetworkError || wr.isHttpError))
        {
            Texture2D tex2D = new Texture2D(wwidth, wheight);
            tex2D = textureHandler.texture;
            // The sprite covers the whole downloaded texture and has a centred pivot.
            Sprite net_sprite = Sprite.Create(tex2D, new Rect(0, 0, tex2D.width, tex2D.height), new Vector2(0.5f, 0.5f));
            m_info.transform.GetChildByName("mask").GetChildByName("icon").transform.GetComponent<Image>().sprite = net_sprite;
        }
        wr.Dispose();
    }
    private void onSet()
    {
        m_set.gameObject.SetActive(true);
        // The native ad is hidden while settings cover the screen.
        UAndAManager.Instance.hiddenNative();
        m_banbenBtn.transform.GetChildByName("txt").GetComponent<Text>().text = "v" + PlayerInfo.Instance.appVersion;
    }

    private void onInvite()
    {
        string sharecode = PlayerInfo.Instance.getUserData("sharecode");
        UAndAManager.Instance.shareText(sharecode);
    }

    private void onExitBtn()
    {
        m_exit.gameObject.SetActive(true);
    }

    private void onExitCancel()
    {
        m_exit.gameObject.SetActive(false);
    }

    private void onExitOk()
    {
        // Quit has no effect in the Unity editor.
        Application.Quit();
    }

    private void onClose()
    {
        UAndAManager.Instance.closeNative();
        SingletonForMono<UIManager>.Instance.CloseWndBy("UserInfoWnd");
    }
    private void onSetClose()
    {
        // Checks run from the deepest page upward, so each press closes only the visible subpage.
        if (m_zhuxiao.gameObject.activeSelf)
        {
            m_zhuxiao.gameObject.SetActive(false);
            m_setMain.gameObject.SetActive(true);
        }
        else if (m_yinsi.gameObject.activeSelf)
        {
            m_yinsi.gameObject.SetActive(false);
            // Goes back to m_guanyu if the page was opened from there, and to the main list
            // otherwise.
            if (isShowGuanyu)
            {
                isShowGuanyu = false;
                m_guanyu.gameObject.SetActive(true);
            }
            else
                m_setMain.gameObject.SetActive(true);
        }
        else if (m_yonghu.gameObject.activeSelf)
        {
            m_yonghu.gameObject.SetActive(false);
            if (isShowGuanyu)
            {
                isShowGuanyu = false;
                m_guanyu.gameObject.SetActive(true);
            }
            else
                m_setMain.gameObject.SetActive(true);
        }
        else if (m_guanyu.gameObject.activeSelf)
        {
            m_guanyu.gameObject.SetActive(false);
            m_setMain.gameObject.SetActive(true);
        }
        else if (m_setMain.gameObject.activeSelf)
        {
            // Back closes the whole settings panel only when pressed on the main list.
            m_set.gameObject.SetActive(false);
            UAndAManager.Instance.showNative();
        }
    }
    private void onCopy()
    {
        UIHelper.ShowTips("复制成功!");
        string sharecode = PlayerInfo.Instance.getUserData("sharecode");
        UAndAManager.Instance.copyText(sharecode);
    }
    private void onLianXiBtn()
    {
        UIHelper.ShowTips("官方QQ号已复制！");
        UAndAManager.Instance.copyText(qq);
    }
    private void onGuanYuBtn()
    {
        m_setMain.gameObject.SetActive(false);
        m_guanyu.gameObject.SetActive(true);
        m_guanyu.transform.GetChildByName("version").GetComponent<Text>().text = "v" + PlayerInfo.Instance.appVersion;
    }
    /// <summary>
    /// openYongHu and openYinsi set this flag, and going back from those pages clears it.
    /// onYinSiBtn and onXieYiBtn leave it alone, so back from pages opened that way returns to the
    /// main list.
    /// </summary>
    private bool isShowGuanyu;

    private void openYongHu()
    {
        isShowGuanyu = true;
        m_guanyu.gameObject.SetActive(false);
        m_yonghu.gameObject.SetActive(true);
    }

    private void openYinsi()
    {
        isShowGuanyu = true;
        m_guanyu.gameObject.SetActive(false);
        m_yinsi.gameObject.SetActive(true);
    }

    private void onHuanCunBtn()
    {
        // Only shows a tip; nothing is cleared here.
        UIHelper.ShowTips("清除成功！");
    }
    private void onBanBenBtn()
    {
        // Shows a fixed tip without checking any version.
        UIHelper.ShowTips("已经是最新版本！");
    }

    private void onYinSiBtn()
    {
        m_yinsi.gameObject.SetActive(true);
        m_setMain.gameObject.SetActive(false);
    }
    private void onXieYiBtn()
    {
        m_yonghu.gameObject.SetActive(true);
        m_setMain.gameObject.SetActive(false);
    }
    private void onZhuXiaoBtn()
    {
        m_zhuxiao.gameObject.SetActive(true);
        m_setMain.gameObject.SetActive(false);
    }
    //所有上下文的变化都写在此处
    private void OnInitContext()
    {
        m_info.transform.GetChildByName("name").GetComponent<Text>().text = PlayerInfo.Instance.fullName;
        // The code label uses the same sharecode value that onCopy and onInvite send.
        m_info.transform.GetChildByName("code").GetComponent<Text>().text = "邀请码:" + PlayerInfo.Instance.getUserData("sharecode");
        m_lianxiBtn.transform.GetChildByName("txt").GetComponent<Text>().text = "官方QQ：" + qq;
        UAndAManager.Instance.loadNative();
    }
    string qq = "";
}
