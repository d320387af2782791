/*
 * Drives the exchange window. Ready loads the prize table, wires the buttons, then fills in the
 * red-packet total and builds one row per prize from the m_item template. The log and address
 * panels open and close in place by activating their objects. The address form is checked field by
 * field; once all six fields are filled, they are written into the owner's uAddress and flagged
 * through MaybeChanged, and reopening the form refills it from that record. A prize button
 * compares redPacketNum with the prize's gold and shows one of two tips.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_ExchangeLogic : UI_Exchange
{
    /// <summary>
    /// Prize rows from TableManager, filled in Ready before OnInitContext iterates them.
    /// </summary>
    List<PExchange> itemData;
    public override void SetInterestNotify()
    {
        mNotificationList = new CLIENT_NOTIFI_ID[0];
    }

    public override void OnMemberVars()
    {
    }

    public override void Ready()
    {
        // Loaded first because OnInitContext walks this list to build the rows.
        itemData = Singleton<TableManager>.Instance.GetPExchangeData();
        OnInitEvent();
        OnInitContext();
    }
    public override void OnClear()
    {

    }

    public override void HandleNotification(NotifyArgs notification)
    {

    }

    void OnInitEvent()
    {
        UIHelper.AddButtonClick(m_close,()=> 
        {
            onClose();
        });
        UIHelper.AddButtonClick(m_logBtn, () =>
        {
            onOpenLog();
        });
        UIHelper.AddButtonClick(m_closeLog, () =>
        {
            onCloseLog();
        });
        UIHelper.AddButtonClick(m_addressBtn, () =>
        {
            onOpenAddress();
        });

        UIHelper.AddButtonClick(m_closeAddress, () =>
        {
            onCloseAddress();
        });

        UIHelper.AddButtonClick(m_okBtn, () =>
        {
            onSaveAddress();
        });
    }

    void onSaveAddress()
    {
        // Fields are checked in form order, and the first empty one stops the save with its own
        // tip, so nothing is stored until all six are non-empty; a field holding only spaces
        // counts as filled.
        string name = m_address.transform.GetChildByName("name").GetComponent<InputField>().text;
        if(name == "")
        {
            UIHelper.ShowTips("请填写收件人信息！");
            return;
        }

        string phone = m_address.transform.GetChildByName("phone").GetComponent<InputField>().text;
        if (phone == "")
        {
            UIHelper.ShowTips("请填写手机号！");
            return;
        }

        string province = m_address.transform.GetChildByName("province").GetComponent<InputField>().text;
        if (province == "")
        {
            UIHelper.ShowTips("请填写省份！");
            return;
        }

        string city = m_address.transform.GetChildByName("city").GetComponent<InputField>().text;
        if (city == "")
        {
            UIHelper.ShowTips("请填写所在市区！");
            return;
        }

        string county = m_address.transform.GetChildByName("county").GetComponent<InputField>().text;
        if (county == "")
        {
            UIHelper.ShowTips("请填写所在县或区！");
            return;
        }

        string address = m_address.transform.GetChildByName("address").GetComponent<InputField>().text;
        if (address == "")
        {
            UIHelper.ShowTips("请填写详细地址！");
            return;
        }

        // Writes all six fields to the shared owner record, then MaybeChanged flags the record as
        // changed.
        SingletonForMono<UserManager>.Instance.Owner.uAddress.name = name;
        SingletonForMono<UserManager>.Instance.Owner.uAddress.phone = phone;
        SingletonForMono<UserManager>.Instance.Owner.uAddress.province = province;
        SingletonForMono<UserManager>.Instance.Owner.uAddress.city = city;
        SingletonForMono<UserManager>.Instance.Owner.uAddress.county = county;
        SingletonForMono<UserManager>.Instance.Owner.uAddress.address = address;
        SingletonForMono<UserManager>.Instance.MaybeChanged();
        UIHelper.ShowTips("地址保存成功！");
    }

    void onOpenAddress()
    {
        m_address.gameObject.SetActive(true);
        // A non-empty saved name is taken to mean a saved address exists; otherwise the inputs
        // keep whatever text they last held.
        if(SingletonForMono<UserManager>.Instance.Owner.uAddress.name != "")
        {
            m_address.transform.GetChildByName("name").GetComponent<InputField>().text = SingletonForMono<UserManager>.Instance.Owner.uAddress.name;
            m_address.transform.GetChildByName("phone").GetComponent<InputField>().text = SingletonForMono<UserManager>.Instance.Owner.uAddress.phone;
            m_address.transform.GetChildByName("province").GetComponent<InputField>().text = SingletonForMono<UserManager>.Instance.Owner.uAddress.province;
            m_address.transform.GetChildByName("city").GetComponent<InputField>().text = SingletonForMono<UserManager>.Instance.Owner.uAddress.city;
            m_address.transform.GetChildByName("county").GetComponent<InputField>().text = SingletonForMono<UserManager>.Instance.Owner.uAddress.county;
            m_address.transform.GetChildByName("address").GetComponent<InputField>().text = SingletonForMono<UserManager>.Instance.Owner.uAddress.address;

        }

        
    }

    void onCloseAddress()
    {
        m_address.gameObject.SetActive(false);
        
    }

    void onOpenLog()
    {
        m_log.gameObject.SetActive(true);
    }

    void onCloseLog()
    {
        m_log.gameObject.SetActive(false);
    }

    void onClose()
    {
        SingletonForMono<UIManager>.Instance.CloseWndBy("ExchangeWnd");
    }

    void OnInitContext()
    {
        // Header shows the player's current redPacketNum.
        m_redNum.text = PlayerInfo.Instance.redPacketNum + "";

        for (int i = 0; i < itemData.Count; i++)
        {
            Transform row = Instantiate(m_item.transform);
            row.transform.SetParent(m_Content.transform);
            row.gameObject.SetActive(true);
            // SetParent keeps the world position by default, so local position and scale are reset
            // afterwards to place the clone inside the list.
            row.transform.localPosition = new Vector3(0, 0, 0);
            row.transform.localScale = new Vector3(1, 1, 1);

            row.GetChildByName("name").GetComponent<Text>().text = itemData[i].name;
            // Price text is gold with a currency suffix appended.
            row.GetChildByName("gold").GetComponent<Text>().text = itemData[i].gold + "元";
            // Copied to a local so each button's lambda keeps its own prize rather than reading
            // itemData[i] at click time.
            PExchange data = itemData[i];
            // The icon is loaded by name from UI/Mall, then SetNativeSize resizes the Image to the
            // sprite's own pixel size.
            Sprite cardSprite = ResourceManager.Instance.GetSprite("UI/Mall/" + itemData[i].icon);
            row.GetChildByName("icon").GetComponent<Image>().sprite = cardSprite;

            row.GetChildByName("icon").GetComponent<Image>().SetNativeSize();

            row.GetChildByName("btn").GetComponent<Button>().onClick.AddListener(() => {
                onBtn(data);
            });
        } 
    }

    void onBtn(PExchange data)
    {
        Debug.Log("++++++++++"+ data.gold);
        // A balance at or above gold shows the out-of-stock tip and a lower one shows the
        // insufficient-funds tip, e.g. balance 5 against gold 10 gives insufficient; no exchange
        // request is sent either way.
        if(PlayerInfo.Instance.redPacketNum >= data.gold)
        {
            UIHelper.ShowTips("今日库存已抢完，请明日再来！");
        }
        else
        {
            UIHelper.ShowTips("金额不足，无法兑换！");
        }
        
    }
}
