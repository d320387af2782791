/*
 * Builds the level-up reward list from two chained server requests and lets the player claim the
 * cash reward of each finished task. Ready sets the task type, wires the close button and starts
 * the chain. The list callback keeps ids 2060 to 2074 and then requests details. The detail
 * callback keeps the same range and calls setTask, which merges both replies and creates one row
 * per task. Row Transforms are stored by id in task_ui, so the claim reply can find its row and
 * swap the claim button for the claimed badge. An interstitial ad is scheduled one second later,
 * but only while the owner's upLvIsShow flag is false.
 */
using DG.Tweening;
using LitJson;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UI_UpLevelLogic : UI_UpLevel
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
        // The same type list is passed to both the list and detail requests, so the two replies
        // describe the same tasks.
        taskType = new List<int>(new[] { 6 });
        OnInitEvent();
        OnInitContext();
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
    }
    private void onClose()
    {
        // Sends close_task before the window is closed.
        Singleton<ExNotify>.Instance.SendNotification(CLIENT_NOTIFI_ID.close_task);
        SingletonForMono<UIManager>.Instance.CloseWndBy("UpLevelWnd");
    }
    //所有上下文的变化都写在此处
    private void OnInitContext()
    {
        // The flag set here stops later openings from scheduling the ad again.
        if (SingletonForMono<UserManager>.Instance.Owner.uVideo.upLvIsShow == false)
        {
            SingletonForMono<UserManager>.Instance.Owner.uVideo.upLvIsShow = true;
            SingletonForMono<UserManager>.Instance.Owner.uVideo.updateTime = Util.NowUnixTime();
            SingletonForMono<UserManager>.Instance.MaybeChanged();
            // Invoke finds the method by its name string, so renaming showIntAd quietly stops the
            // ad.
            Invoke("showIntAd", 1);
        }
        getTaskList();

    }

    private void showIntAd()
    {
        UAndAManager.Instance.showInterstitial();
    }
    List<int> taskType = new List<int>();
    /// <summary>
    /// setTaskList appends to this list and setTask reads it; nothing in this class clears it.
    /// </summary>
    List<JsonData> taskList = new List<JsonData>();
    /// <summary>
    /// Details are keyed by taskId, and Add throws if one reply holds the same taskId twice.
    /// </summary>
    Dictionary<int, JsonData> taskInfo = new Dictionary<int, JsonData>();
    /// <summary>
    /// Row Transforms are keyed by the task id as a string and read back by taskGain.
    /// </summary>
    Dictionary<string, Transform> task_ui = new Dictionary<string, Transform>();

    private void getTaskList()
    {
        HttpManager.Instance.RequestTaskList(2, 20, taskType, true, delegate (string jsonStr) { this.setTaskList(jsonStr); });
    }

    private void setTaskList(string jsonStr)
    {
        JsonData reply = JsonMapper.ToObject(jsonStr);
        for (int i = 0; i < reply["data"].Count; i++)
        {
            int id = int.Parse(reply["data"][i]["id"].ToString());
            // Keeps ids 2060 through 2074. The detail reply is filtered by the same range, so
            // setTask can match each entry.
            if (id >= 2060 && id < 2075)
            {
                taskList.Add(reply["data"][i]);
            }
        }

        // Details are requested only after the list has arrived, so setTask runs with both sets of
        // data.
        HttpManager.Instance.RequestTaskDetail(2, 20, taskType, true, delegate (string json) { this.setTaskInfo(json); });
    }

    private void setTaskInfo(string jsonStr)
    {
        JsonData reply = JsonMapper.ToObject(jsonStr);
        for (int i = 0; i < reply["data"].Count; i++)
        {
            int taskId = int.Parse(reply["data"][i]["taskId"].ToString());
            if (taskId >= 2060 && taskId < 2075)
            {
                taskInfo.Add(int.Parse(reply["data"][i]["taskId"].ToString()), reply["data"][i]);
            }
        }

        setTask();
    }

    private void setTask()
    {
        List<JsonData> new_task_list = new List<JsonData>();
        for (int i = 0; i < taskList.Count; i++)
        {
            int id = int.Parse(taskList[i]["id"].ToString());
            // Every listed id needs a detail entry; otherwise the dictionary lookup throws
            // KeyNotFoundException.
            taskList[i]["finish"] = taskInfo[id]["finish"];
            taskList[i]["rate"] = taskInfo[id]["rate"];
            taskList[i]["gain"] = taskInfo[id]["gain"];
            taskList[i]["hidden"] = taskInfo[id]["hidden"];
            // The level is the task's position in the filtered list before sorting. For example,
            // the third kept task is labelled level 3 even if sorting moves it.
            taskList[i]["lv"] = i + 1;
            new_task_list.Add(taskList[i]);
        }
        // Rows with gain 0 come first and claimed rows last. A task with finish 0 and gain 1 falls
        // into neither group and gets no row.
        new_task_list = sortList(new_task_list);
        for (int i = 0; i < new_task_list.Count; i++)
        {
            Transform row = Instantiate(m_item.transform);
            row.transform.SetParent(m_Content.transform);
            row.gameObject.SetActive(true);
            row.transform.localPosition = new Vector3(0, 0, 0);
            row.transform.localScale = new Vector3(1, 1, 1);

            Transform inProgress = row.GetChildByName("jingxingzhong");
            Transform tixian = row.GetChildByName("tixian");
            Transform finished = row.GetChildByName("yiwancheng");
            JsonData rowData = new_task_list[i];
            row.GetChildByName("txt").GetComponent<Text>().text = new_task_list[i]["title"].ToString();
            // rowData is a local inside the loop, so each button's closure keeps its own row
            // data.
            tixian.GetComponent<Button>().onClick.AddListener(delegate () { onBtn(rowData); });

            task_ui.Add(new_task_list[i]["id"].ToString(), row);

            // Only the first entry of the rewards array is shown.
            JsonData reward = JsonMapper.ToObject(new_task_list[i]["rewards"].ToString())[0];
            // This is integer division, so a value of 35000 shows as 3元.
            row.GetChildByName("gold").GetComponent<Text>().text = int.Parse(reward["value"].ToString()) / 10000 + "元";
            row.GetChildByName("lv").GetComponent<Text>().text = rowData["lv"].ToString() + "级餐厅";
            inProgress.gameObject.SetActive(false);
            tixian.gameObject.SetActive(false);
            finished.gameObject.SetActive(false);
            int finish = int.Parse(new_task_list[i]["finish"].ToString());
            int gain = int.Parse(new_task_list[i]["gain"].ToString());
            // finish 1 with gain 0 means claimable, and finish 1 with gain 1 means claimed. Any
            // other pair shows as in progress.
            if (finish == 1 && gain == 0)
            {
                tixian.gameObject.SetActive(true);

                row.GetChildByName("bar").GetComponent<Image>().fillAmount = 1f;
                row.GetChildByName("num").GetComponent<Text>().text = "100%";
            }
            else if (finish == 1 && gain == 1)
            {
                finished.gameObject.SetActive(true);

                row.GetChildByName("bar").GetComponent<Image>().fillAmount = 1f;
                row.GetChildByName("num").GetComponent<Text>().text = "100%";
            }
            else
            {
                inProgress.gameObject.SetActive(true);

                // A rate of 45 gives fillAmount 0.45 and the text 45%.
                row.GetChildByName("bar").GetComponent<Image>().fillAmount = int.Parse(new_task_list[i]["rate"].ToString()) / 100f;
                row.GetChildByName("num").GetComponent<Text>().text = new_task_list[i]["rate"].ToString() + "%";
            }

        }
    }

    private void onBtn(JsonData data)
    {
        int finish = int.Parse(data["finish"].ToString());
        int gain = int.Parse(data["gain"].ToString());
        int id = int.Parse(data["id"].ToString());
        // The claim request sends the detail record's own id, not the list id used as the
        // dictionary key.
        int taskId = int.Parse(taskInfo[id]["id"].ToString());
        if (finish == 1 && gain == 0)
        {
            HttpManager.Instance.RequestTaskGain(taskId, 0, delegate (string json) { taskGain(json); });
        }
        else
        {
            // Both already-claimed rows and unfinished rows reach this message.
            Debug.Log("--------------已领取");
            UIHelper.ShowTips("已领取!");
        }
    }

    private void taskGain(string jsonStr)
    {
        // The reply's taskId must equal a list id stored in task_ui; otherwise the lookup throws.
        int taskId = int.Parse(JsonMapper.ToObject(jsonStr)["data"]["taskId"].ToString());
        Transform row = task_ui[taskId.ToString()];
        Transform btn_reward = row.GetChildByName("tixian");
        Transform finished = row.GetChildByName("yiwancheng");
        // Hiding the claim button is what stops a second claim from this row, because the row's
        // stored data still holds gain 0.
        btn_reward.gameObject.SetActive(false);
        finished.gameObject.SetActive(true);
        UIHelper.ShowTips("领取成功！");
        // Sends update_RedPacket, then shows a reward ad with no callback.
        Singleton<ExNotify>.Instance.SendNotification(CLIENT_NOTIFI_ID.update_RedPacket);
        UAndAManager.Instance.showReward(-1, null);
    }

    private List<JsonData> sortList(List<JsonData> list)
    {
        List<JsonData> task_list = new List<JsonData>();
        List<JsonData> task_unfinish = new List<JsonData>();
        List<JsonData> task_finished = new List<JsonData>();
        List<JsonData> task_getfinished = new List<JsonData>();
        // Each group keeps the order of the input list.
        for (int i = 0; i < list.Count; i++)
        {
            int finish = int.Parse(list[i]["finish"].ToString());
            int gain = int.Parse(list[i]["gain"].ToString());
            if (gain == 0)
            {
                task_unfinish.Add(list[i]);
            }
            if (finish == 1 && gain == 1)
            {
                task_getfinished.Add(list[i]);
            }
        }
        for (int i = 0; i < task_finished.Count; i++)
        {
            task_list.Add(task_finished[i]);
        }
        for (int i = 0; i < task_unfinish.Count; i++)
        {
            task_list.Add(task_unfinish[i]);
        }
        for (int i = 0; i < task_getfinished.Count; i++)
        {
            task_list.Add(task_getfinished[i]);
        }
        return task_list;
    }
}
