/*
 * Drives the task panel: Ready fills the two task-type lists and starts a chain of four server
 * requests (day list, day details, target list, target details), each callback storing its JSON
 * and issuing the next. The last callback sets the target tab's mark and calls setTask to build
 * rows for the selected tab. Rows combine list entries with detail fields keyed by task id. A
 * row's buttons either close the panel or request a claim, and the claim callback updates that
 * row, passes on the reward and closes the panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using LitJson;
using UnityEngine.Events;
using UnityEngine.Networking;
#pragma warning disable 436
public class UI_TaskLogic : UI_Task
{
    /// <summary>
    /// Task type values sent with both day-tab requests; Ready replaces this list before any
    /// request is made.
    /// </summary>
    private List<int> day_taskType = new List<int>();
    /// <summary>
    /// Task type values sent with both target-tab requests, also set in Ready.
    /// </summary>
    private List<int> target_taskType = new List<int>();

    /// <summary>
    /// Raw entries from the two list requests, in server order; setTask writes detail fields into
    /// these same JsonData objects.
    /// </summary>
    private List<JsonData> dayTaskList = new List<JsonData>();
    private List<JsonData> targetTaskList = new List<JsonData>();

    /// <summary>
    /// Detail entries keyed by their taskId field; setTask and onBtn look them up with a list
    /// entry's id, so a list id that has no detail throws KeyNotFoundException.
    /// </summary>
    private Dictionary<int, JsonData> dayTaskInfo = new Dictionary<int, JsonData>();
    private Dictionary<int, JsonData> targetTaskInfo = new Dictionary<int, JsonData>();
    /// <summary>
    /// Merged entries of every row built so far, in both tabs, keyed by id; onBtn reads a row's
    /// finish and gain here.
    /// </summary>
    private Dictionary<int, JsonData> taskInfo = new Dictionary<int, JsonData>();
    /// <summary>
    /// Row transforms keyed by the id string; taskGain finds the claimed row here from the id in
    /// the server reply.
    /// </summary>
    private Dictionary<string, Transform> task_ui = new Dictionary<string, Transform>();
    /// <summary>
    /// Selected tab: 1 is the day tab, 2 the target tab; Ready starts it at 1.
    /// </summary>
    private int nowSelect;

    /// <summary>
    /// Set once a tab's rows are built, so selecting that tab again does not call setTask a second
    /// time and add duplicate keys to task_ui and taskInfo.
    /// </summary>
    private bool initDayTask;
    private bool initTargetTask;

    public override void SetInterestNotify()
    {
        mNotificationList = new CLIENT_NOTIFI_ID[]
        {
        };
    }

    public override void OnMemberVars()
    {
    }
    public override void Ready()
    {
        day_taskType = new List<int>(new int[] { 16, 17, 14, 11 });

        target_taskType = new List<int>(new int[] { 4, 6, 36 });

        nowSelect = 1;

        // Listeners are attached before the requests start; the chain ends by building the day
        // tab, because nowSelect is already 1.
        OnInitEvent();
        OnInitContext();
    }

    public override void OnClear()
    {

    }

    public override void HandleNotification(NotifyArgs notification)
    {

    }

    private void OnInitEvent()
    {
        UIHelper.AddButtonClick(m_close, () => { onClose(); });
        UIHelper.AddToggleClick(m_dayBtn, (Toggle btn, bool b) => { onDayTaskBtn(btn, b); });
        UIHelper.AddToggleClick(m_targetBtn, (Toggle btn, bool b) => { onTargetTaskBtn(btn, b); });
    }

    /// <summary>
    /// Used by the close button and by every row action, including after each successful claim.
    /// </summary>
    private void onClose()
    {
        Singleton<ExNotify>.Instance.SendNotification(CLIENT_NOTIFI_ID.close_task);

        SingletonForMono<UIManager>.Instance.CloseWndBy("TaskWnd");
    }

    private void OnInitContext()
    {
        getDayTaskList();
    }

    private void getDayTaskList()
    {
        // First of four chained requests; each callback parses the reply's data array and starts
        // the next one, so the order day list, day details, target list, target details is fixed.
        HttpManager.Instance.RequestTaskList(1, 10, day_taskType, true, setTaskList);
    }

    /// <summary>
    /// Appends each element to the existing list, so a second reply would add to earlier entries;
    /// then asks for the day details with the same arguments.
    /// </summary>
    private void setTaskList(string jsonStr)
    {
        JsonData data = JsonMapper.ToObject(jsonStr);
        for (int i = 0; i < data["data"].Count; i++)
        {
            dayTaskList.Add(data["data"][i]);
        }
        HttpManager.Instance.RequestTaskDetail(1, 10, day_taskType, true, setDayTaskInfo);
    }

    private void setDayTaskInfo(string jsonStr)
    {
        JsonData data = JsonMapper.ToObject(jsonStr);
        for (int i = 0; i < data["data"].Count; i++)
        {
            // Dictionary.Add throws ArgumentException if two details share a taskId.
            dayTaskInfo.Add(int.Parse(data["data"][i]["taskId"].ToString()), data["data"][i]);
        }
        // The target requests differ from the day requests only in the second argument, 25 instead
        // of 10, and in the type list.
        HttpManager.Instance.RequestTaskList(1, 25, target_taskType, true, getTargetTaskList);
    }

    private void getTargetTaskList(string jsonStr)
    {
        JsonData data = JsonMapper.ToObject(jsonStr);
        for (int i = 0; i < data["data"].Count; i++)
        {
            targetTaskList.Add(data["data"][i]);
        }
        HttpManager.Instance.RequestTaskDetail(1, 25, target_taskType, true, setTargetTaskInfo);
    }

    private void setTargetTaskInfo(string jsonStr)
    {
        JsonData data = JsonMapper.ToObject(jsonStr);
        bool show_mark = false;
        for (int i = 0; i < data["data"].Count; i++)
        {
            targetTaskInfo.Add(int.Parse(data["data"][i]["taskId"].ToString()), data["data"][i]);
            int finish = int.Parse(data["data"][i]["finish"].ToString());
            int gain = int.Parse(data["data"][i]["gain"].ToString());

            // The mark turns on if any detail with taskId at most 2055 has finish 1 and gain 0;
            // e.g. taskId 2030 with finish 1 and gain 0 turns it on, while taskId 2060 never does.
            if (int.Parse(data["data"][i]["taskId"].ToString()) <= 2055 && finish == 1 && gain == 0)
            {
                show_mark = true;
            }
        }
        if (show_mark)
        {
            m_targetRed.gameObject.SetActive(true);
        }
        else
        {
            m_targetRed.gameObject.SetActive(false);
        }
        // Reached only after all four replies are stored; builds the tab named by nowSelect.
        setTask();
    }

    /// <summary>
    /// Keeps target entries with id from 2010 to 2055 whose detail gain is 0, and drops an entry
    /// whose content equals the content of the entry kept just before it. Example: unclaimed
    /// entries with content 3, 3, 4, 3 keep the first 3, the 4 and the last 3, since only the last
    /// kept content is compared.
    /// </summary>
    private List<JsonData> getTargetShowTask()
    {
        List<JsonData> list = new List<JsonData>();
        int showed_content = -1;
        for (int i = 0; i < targetTaskList.Count; i++)
        {
            int id = int.Parse(targetTaskList[i]["id"].ToString());
            if (id >= 2010 && id <= 2055)
            {
                int gain = int.Parse(targetTaskInfo[id]["gain"].ToString());
                int content = int.Parse(targetTaskList[i]["content"].ToString());
                if (showed_content != content && gain == 0)
                {
                    list.Add(targetTaskList[i]);
                    showed_content = content;
                }
            }
        }
        return list;
    }

    /// <summary>
    /// Builds one row per task for the selected tab and marks that tab built; each row is a clone
    /// of m_item parented under that tab's content object.
    /// </summary>
    private void setTask()
    {
        GameObject content_go;
        List<JsonData> task_list = new List<JsonData>();
        Dictionary<int, JsonData> detailInfo;
        if (nowSelect == 1)
        {
            task_list = dayTaskList;
            detailInfo = dayTaskInfo;
            content_go = m_dayContent;
            initDayTask = true;
        }
        else
        {
            detailInfo = targetTaskInfo;
            task_list = getTargetShowTask();
            content_go = m_targetContent;
            initTargetTask = true;
        }

        List<JsonData> showList = new List<JsonData>();
        for (int i = 0; i < task_list.Count; i++)
        {
            int id = int.Parse(task_list[i]["id"].ToString());
            // Detail fields are copied onto the list entry itself, so the stored entries, and
            // later taskInfo, carry the current status.
            task_list[i]["finish"] = detailInfo[id]["finish"];
            task_list[i]["rate"] = detailInfo[id]["rate"];
            task_list[i]["gain"] = detailInfo[id]["gain"];
            task_list[i]["hidden"] = detailInfo[id]["hidden"];
            task_list[i]["finishNum"] = detailInfo[id]["finishNum"];

            showList.Add(task_list[i]);
        }

        // Rows are created in the order sortList returns.
        showList = sortList(showList);
        for (int i = 0; i < showList.Count; i++)
        {
            Transform trans = Transform.Instantiate(m_item.transform);
            trans.transform.SetParent(content_go.transform);
            trans.gameObject.SetActive(true);
            // Position and scale are reset after SetParent, which by default keeps the clone's
            // world placement.
            trans.transform.localPosition = new Vector3(0, 0, 0);
            trans.transform.localScale = new Vector3(1, 1, 1);

            Transform jxz = trans.GetChildByName("jingxingzhong");
            Transform tx = trans.GetChildByName("tixian");
            Transform yiwancheng = trans.GetChildByName("yiwancheng");

            // The loop-local copy gives each row's listeners their own entry; capturing i instead
            // would see its final value.
            var data = showList[i];
            trans.GetChildByName("txt").GetComponent<Text>().text = showList[i]["title"].ToString();
            tx.GetComponent<Button>().onClick.AddListener(() => { onBtn(data); });
            jxz.GetComponent<Button>().onClick.AddListener(() => { onGo(data); });

            // rewards holds a JSON array as text and only its first element is used: a reward id
            // of 2 shows the cp child, any other id the hb child, and a value of 50 shows "X 50".
            JsonData rewards = JsonMapper.ToObject(showList[i]["rewards"].ToString())[0];
            if (int.Parse(rewards["id"].ToString()) == 2)
            {
                trans.GetChildByName("hb").gameObject.SetActive(false);
                trans.GetChildByName("cp").gameObject.SetActive(true);
            }
            else
            {
                trans.GetChildByName("hb").gameObject.SetActive(true);
                trans.GetChildByName("cp").gameObject.SetActive(false);
            }
            trans.GetChildByName("gold").GetComponent<Text>().text = "X " + rewards["value"];
            task_ui.Add(showList[i]["id"].ToString(), trans);

            // All three status children are hidden first, then one is shown: the claim button when
            // finish is 1 and gain 0, the done marker when both are 1, and the go button
            // otherwise.
            jxz.gameObject.SetActive(false);
            tx.gameObject.SetActive(false);
            yiwancheng.gameObject.SetActive(false);

            int finish = int.Parse(showList[i]["finish"].ToString());
            int gain = int.Parse(showList[i]["gain"].ToString());
            if (finish == 1 && gain == 0)
            {
                tx.gameObject.SetActive(true);
                trans.GetChildByName("bar").GetComponent<Image>().fillAmount = 1;
                trans.GetChildByName("num").GetComponent<Text>().text = "100%";
            }
            else if (finish == 1 && gain == 1)
            {
                yiwancheng.gameObject.SetActive(true);
                trans.GetChildByName("bar").GetComponent<Image>().fillAmount = 1;
                trans.GetChildByName("num").GetComponent<Text>().text = "100%";
            }
            else
            {
                jxz.gameObject.SetActive(true);
                // Rate is a percent; e.g. rate 40 gives fillAmount 0.4 and the text 40%.
                trans.GetChildByName("bar").GetComponent<Image>().fillAmount = int.Parse(showList[i]["rate"].ToString()) / 100f;
                trans.GetChildByName("num").GetComponent<Text>().text = showList[i]["rate"].ToString() + "%";
            }

            // taskInfo and task_ui throw on an id that already has a row, including the same id
            // appearing in both tabs.
            taskInfo.Add(int.Parse(showList[i]["id"].ToString()), showList[i]);
        }
    }

    /// <summary>
    /// Every go button closes the panel; for id 2002, showReward is called with 1 first.
    /// </summary>
    private void onGo(JsonData data)
    {
        if (int.Parse(data["id"].ToString()) == 2002)
        {
            UAndAManager.Instance.showReward(1, null);
        }
        onClose();
    }

    /// <summary>
    /// Reads the status from taskInfo, but the value sent with the claim request is the detail's
    /// own id field, taken from the selected tab's detail dictionary.
    /// </summary>
    private void onBtn(JsonData data)
    {
        int taskId = int.Parse(data["id"].ToString());
        int finish = int.Parse(taskInfo[taskId]["finish"].ToString());
        int gain = int.Parse(taskInfo[taskId]["gain"].ToString());
        int detailId;
        if (nowSelect == 1)
        {
            detailId = int.Parse(dayTaskInfo[taskId]["id"].ToString());
        }
        else
        {
            detailId = int.Parse(targetTaskInfo[taskId]["id"].ToString());
        }

        if (finish == 1 && gain == 0)
        {
            HttpManager.Instance.RequestTaskGain(detailId, 0, taskGain);
        }
        else
        {
            Debug.Log("--------------已领取");
            UIHelper.ShowTips("已领取!");
        }
    }

    /// <summary>
    /// Locates the row by the reply's taskId, swaps its claim button for the done marker, then
    /// applies the first reward: id 2 passes its value to PlayerInfo.setGold, and any other id
    /// sends update_RedPacket.
    /// </summary>
    private void taskGain(string jsonStr)
    {
        JsonData data = JsonMapper.ToObject(jsonStr);
        int taskId = int.Parse(data["data"]["taskId"].ToString());
        Transform trans = task_ui[taskId.ToString()];
        Transform tx = trans.GetChildByName("tixian");
        Transform yiwancheng = trans.GetChildByName("yiwancheng");
        tx.gameObject.SetActive(false);
        yiwancheng.gameObject.SetActive(true);

        Debug.Log("--------------领取成功！");
        UIHelper.ShowTips("领取成功！");
        JsonData rewardData = JsonMapper.ToObject(data["data"]["rewards"].ToString())[0];
        if (int.Parse(rewardData["id"].ToString()) == 2)
        {
            PlayerInfo.Instance.setGold(int.Parse(rewardData["value"].ToString()));
        }
        else
        {
            Singleton<ExNotify>.Instance.SendNotification(CLIENT_NOTIFI_ID.update_RedPacket);
        }

        // After a day-tab claim of any task other than 2001, a finish check for task 2001 is
        // requested; its callback does nothing.
        if (nowSelect == 1 && taskId != 2001)
        {
            HttpManager.Instance.RequestCheckFinishTask(-1, 1, 2001, updateRdepacketTask);
        }

        onClose();
        UAndAManager.Instance.showReward(-1, null);
    }

    private void updateRdepacketTask(string jsonStr)
    {
    }

    /// <summary>
    /// Puts entries with gain 0 first and entries with finish 1 and gain 1 after them, each group
    /// in input order. Example: A (finish 1, gain 1), B (0, 0), C (1, 0) becomes B, C, A.
    /// </summary>
    private List<JsonData> sortList(List<JsonData> list)
    {
        List<JsonData> sortList = new List<JsonData>();
        List<JsonData> jxzList = new List<JsonData>();
        List<JsonData> txList = new List<JsonData>();
        List<JsonData> yiwanchengList = new List<JsonData>();

        for (int i = 0; i < list.Count; i++)
        {
            int finish = int.Parse(list[i]["finish"].ToString());
            int gain = int.Parse(list[i]["gain"].ToString());
            if (gain == 0)
            {
                jxzList.Add(list[i]);
            }
            if (finish == 1 && gain == 1)
            {
                yiwanchengList.Add(list[i]);
            }
        }
        for (int i = 0; i < txList.Count; i++)
        {
            sortList.Add(txList[i]);
        }
        for (int i = 0; i < jxzList.Count; i++)
        {
            sortList.Add(jxzList[i]);
        }

        for (int i = 0; i < yiwanchengList.Count; i++)
        {
            sortList.Add(yiwanchengList[i]);
        }

        return sortList;
    }

    /// <summary>
    /// Selecting shows the day list, swaps the "1" and "2" child visuals of both toggles, and
    /// builds the day rows on first selection; deselecting only swaps the visuals back.
    /// </summary>
    public void onDayTaskBtn(Toggle btn, bool b)
    {
        if (b)
        {
            nowSelect = 1;
            m_targetList.gameObject.SetActive(false);
            m_dayList.gameObject.SetActive(true);
            m_dayBtn.transform.GetChildByName("1").gameObject.SetActive(true);
            m_dayBtn.transform.GetChildByName("2").gameObject.SetActive(false);
            m_targetBtn.transform.GetChildByName("2").gameObject.SetActive(true);
            m_targetBtn.transform.GetChildByName("1").gameObject.SetActive(false);
            if (!initDayTask)
            {
                setTask();
            }
        }
        else
        {
            m_dayBtn.transform.GetChildByName("2").gameObject.SetActive(true);
            m_dayBtn.transform.GetChildByName("1").gameObject.SetActive(false);
            m_targetBtn.transform.GetChildByName("1").gameObject.SetActive(true);
            m_targetBtn.transform.GetChildByName("2").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Mirrors onDayTaskBtn for the target tab; selecting it also hides the target mark.
    /// </summary>
    public void onTargetTaskBtn(Toggle btn, bool b)
    {
        if (b)
        {
            nowSelect = 2;
            m_targetList.gameObject.SetActive(true);
            m_dayList.gameObject.SetActive(false);
            m_targetRed.gameObject.SetActive(false);
            m_dayBtn.transform.GetChildByName("2").gameObject.SetActive(true);
            m_dayBtn.transform.GetChildByName("1").gameObject.SetActive(false);
            m_targetBtn.transform.GetChildByName("1").gameObject.SetActive(true);
            m_targetBtn.transform.GetChildByName("2").gameObject.SetActive(false);
            if (!initTargetTask)
            {
                setTask();
            }
        }
        else
        {
            m_dayBtn.transform.GetChildByName("1").gameObject.SetActive(true);
            m_dayBtn.transform.GetChildByName("2").gameObject.SetActive(false);
            m_targetBtn.transform.GetChildByName("2").gameObject.SetActive(true);
            m_targetBtn.transform.GetChildByName("1").gameObject.SetActive(false);
        }
    }
}
