/*
 * Builds the daily check-in task list by chaining two server calls and then drawing one row per
 * task under m_Content. Ready asks for the task list of type 1, and setTaskList requests each
 * task's progress detail only after that list arrives, so setTask runs with both taskList and
 * taskInfo filled. setTask merges the two by task id and instantiates the rows. The first row that
 * is not both finished and claimed becomes selectTask, which decides each row button's tip and
 * supplies the day counter. A claim goes through RequestTaskGain, and taskGain then marks that
 * task as claimed in taskInfo.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityEngine.UI;

public class UI_DayClockLogic : UI_DayClock
{
    /// <summary>
    /// Task type ids sent with both requests; Ready sets this to the single type 1.
    /// </summary>
    List<int> taskType = new List<int>();
    /// <summary>
    /// Entries from the list response in server order; setTask writes the merged progress fields
    /// straight into these entries.
    /// </summary>
    List<JsonData> taskList = new List<JsonData>();
    /// <summary>
    /// Detail records keyed by their taskId. setTask looks up every list entry's id here, so a list
    /// id with no detail record throws KeyNotFoundException.
    /// </summary>
    Dictionary<int, JsonData> taskInfo = new Dictionary<int, JsonData>();
    /// <summary>
    /// Row transforms keyed by task id as a string; Add throws on a repeated id.
    /// </summary>
    Dictionary<string, Transform> task_ui = new Dictionary<string, Transform>();
    /// <summary>
    /// Id of the current task, or -1 until setTask picks one; onBtn compares a row's id against it
    /// to choose between the not-enough-days tip and the locked tip.
    /// </summary>
    int selectTask = -1;
    public override void SetInterestNotify()
    {
        mNotificationList = new CLIENT_NOTIFI_ID[0];
    }

    public override void OnMemberVars()
    {
    }

    public override void Ready()
    {
        // Has to be set before OnInitContext, which sends these types with the requests.
        taskType = new List<int>(new int[] { 1 });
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
        UIHelper.AddButtonClick(m_close, () =>
        {
            onClose();
        });
    }

    void onClose()
    {
        SingletonForMono<UIManager>.Instance.CloseWndBy("DayClockWnd");
    }

    void OnInitContext()
    {
        // Shows the owner's autoTimes against a fixed cap of 5.
        m_auto.text = "使用自动服务"  + SingletonForMono<UserManager>.Instance.Owner.uSign.autoTimes + "/5次";
        getTaskList();
    }

    void getTaskList()
    {
        // The response JSON string comes back to setTaskList.
        HttpManager.Instance.RequestTaskList(1, 20, taskType, true, setTaskList);
    }

    void setTaskList(string jsonStr)
    {
        JsonData jd = JsonMapper.ToObject(jsonStr);
        for (int i = 0; i < jd["data"].Count; i++)
        {
            // Entries are kept as JsonData so setTask can add fields to them later.
            taskList.Add(jd["data"][i]);
        }

        // Sent only after the list is stored, so setTaskInfo's merge always finds taskList filled.
        HttpManager.Instance.RequestTaskDetail(1, 20, taskType, true, setTaskInfo);

    }

    void setTaskInfo(string jsonStr)
    {
        JsonData jd = JsonMapper.ToObject(jsonStr);

        for (int i = 0; i < jd["data"].Count; i++)
        {
            // ToString followed by int.Parse reads taskId whether the JSON holds it as a number or
            // as a numeric string; a repeated taskId makes Add throw.
            taskInfo.Add(int.Parse(jd["data"][i]["taskId"].ToString()), jd["data"][i]);
        }
        setTask();
    }

    void setTask()
    {
        List<JsonData> list = new List<JsonData>();

        for (int i= 0; i < taskList.Count; i++)
        {
            // Copies finish, rate, gain and hidden from the detail record with the
            // same id, and numbers rows from 1 in list order as lv.
            int taskid = int.Parse(taskList[i]["id"].ToString());

            taskList[i]["finish"] = taskInfo[taskid]["finish"];
            taskList[i]["rate"] = taskInfo[taskid]["rate"];
            taskList[i]["gain"] = taskInfo[taskid]["gain"];
            taskList[i]["hidden"] = taskInfo[taskid]["hidden"];

            taskList[i]["lv"] = i+1;

            list.Add(taskList[i]);
        }

        for (int i = 0; i < list.Count; i++)
        {
            Transform row = Instantiate(m_item.transform);
            row.transform.SetParent(m_Content.transform);
            row.gameObject.SetActive(true);
            // SetParent keeps the world position by default, so local position and scale are reset
            // to 0 and 1 to sit the clone inside the content.
            row.transform.localPosition = new Vector3(0f,0f,0f);
            row.transform.localScale = new Vector3(1f, 1f, 1f);
            // Captured per row so each click handler gets its own row's data instead of whatever i
            // holds when the click happens.
            JsonData data = list[i];

            row.GetChildByName("txt").GetComponent<Text>().text = list[i]["title"].ToString();

      
            task_ui.Add(list[i]["id"].ToString(), row);
            row.GetChildByName("redNum").GetComponent<Text>().text = list[i]["content"].ToString();

            // Three row states: finished and unclaimed gives a full bar and is claimable; finished
            // and claimed gives a full bar with no marker; anything else shows rate, e.g. rate 40
            // gives fillAmount 0.4 and "40%".
            int finish = int.Parse(list[i]["finish"].ToString()) ;
            int gain = int.Parse(list[i]["gain"].ToString()) ;

            // Both markers start hidden; the first claimable or in-progress row gets icon2 and
            // becomes selectTask, and later such rows get icon1.
            row.GetChildByName("icon2").gameObject.SetActive(false);
            row.GetChildByName("icon1").gameObject.SetActive(false);
            if (finish == 1 && gain == 0)
            {
                row.GetChildByName("bar").GetComponent<Image>().fillAmount = 1f;
                row.GetChildByName("num").GetComponent<Text>().text = "100%";
                if (selectTask == -1)
                {
                    row.GetChildByName("icon2").gameObject.SetActive(true);
                    selectTask = int.Parse(list[i]["id"].ToString());
                }
                else
                {
                    row.GetChildByName("icon1").gameObject.SetActive(true);
                }
            } else if (finish == 1 && gain == 1)
            {
                row.GetChildByName("bar").GetComponent<Image>().fillAmount = 1f;
                row.GetChildByName("num").GetComponent<Text>().text = "100%";
            }
            else
            {
                row.GetChildByName("bar").GetComponent<Image>().fillAmount = int.Parse(list[i]["rate"].ToString()) / 100f;
                row.GetChildByName("num").GetComponent<Text>().text = list[i]["rate"].ToString() + "%";
                if (selectTask == -1)
                {
                    row.GetChildByName("icon2").gameObject.SetActive(true);
                    selectTask = int.Parse(list[i]["id"].ToString());
                }
                else
                {
                    row.GetChildByName("icon1").gameObject.SetActive(true);
                }
            }


            row.GetChildByName("red").GetComponent<Button>().onClick.AddListener(() => { onBtn(data); });
        }
        // The day counter reads the selected task's totalFinishNum, or the last task's when every
        // task is finished and claimed and no row set selectTask.
        int dayTask = selectTask != -1 ? selectTask : int.Parse(list[list.Count - 1]["id"].ToString());
        int day = int.Parse(taskInfo[dayTask]["totalFinishNum"].ToString());
        m_day.text =  day + "";
    }

    void onBtn(JsonData data)
    {
        // A claim needs a bound wxopenId; when it is empty, the method shows a tip and returns.
        if (PlayerInfo.Instance.wxopenId == "")
        {
            UIHelper.ShowTips("需要绑定微信哦!");
            return;
        }
        // finish is read from the row's data as merged by setTask; gain from taskInfo, where
        // taskGain marks a claim.
        int finish =  int.Parse(data["finish"].ToString()) ;
        int gain =    int.Parse(taskInfo[int.Parse(data["id"].ToString())]["gain"].ToString()) ;
        // The row id is used as a taskInfo key, and the claim request then sends the detail
        // record's own id field.
        int rowId = int.Parse(data["id"].ToString());
        int taskid = int.Parse(taskInfo[rowId]["id"].ToString());
        // Tip order: claimable first, then already claimed, then the current task that still lacks
        // days, and otherwise a later task that the current one must unlock.
        if (finish == 1 && gain == 0)
        {

            HttpManager.Instance.RequestTaskGain(taskid,0, taskGain);
        }
        else if (gain == 1)
        {
            UIHelper.ShowTips("已领取!");
        }
        else if(selectTask == rowId)
        {
            UIHelper.ShowTips("天数不足，继续努力哦!");
        }
        else
        {
            UIHelper.ShowTips("完成当前打卡，可解锁下一打卡任务!");
        }
        

    }

    void taskGain(string jsonStr)
    {
        JsonData jd = JsonMapper.ToObject(jsonStr);
        // The response names the claimed task, and that task's gain is set to 1 in taskInfo; its
        // row drops its marker, as setTask draws a claimed row.
        int task_id = int.Parse( jd["data"]["taskId"].ToString());
        Transform row  =  task_ui[task_id.ToString()];
        taskInfo[task_id]["gain"] = 1;
        row.GetChildByName("icon2").gameObject.SetActive(false);
        row.GetChildByName("icon1").gameObject.SetActive(false);
        UIHelper.ShowTips("领取成功！");
    }
}
