/*
 * Start runs one-time setup behind a static flag: 60 fps target, screen kept awake, then the
 * managers start in order, with tables loaded before users. StartUp, on first run only, saves each
 * owned item's power as JSON in player prefs, then loads scene index 1.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class MainEntry : SingletonForMono<MainEntry>
{
     /// <summary>
     /// Static, so it survives scene reloads and a later MainEntry skips setup.
     /// </summary>
     private static bool bInitSuccess;
     void Start()
     {
          if (!bInitSuccess)
          {
               bInitSuccess = true;
               Debug.Log("开始游戏初始化");
               Application.targetFrameRate = Const.NORMAL_FRAMERATE;
               Screen.sleepTimeout = SleepTimeout.NeverSleep;

               Debug.Log("开启单例");
               UIManager.Instance.Startup();
               Debug.Log("加载UIManager");
               Singleton<TableManager>.Instance.LoadTableData();
               Debug.Log("加载数据表");
               UserManager.Instance.Startup();
               BIManager.Instance.Startup();
               AdManager.Instance.Startup();

               Debug.Log("结束初始化");
          }
     }

     public void StartUp()
     {
          // GetString returns an empty string for a missing key, so the snapshot is written only
          // when none is saved yet.
          if(PlayerPrefs.GetString("restaurant_status") == "")
          {
               List<PItem> items = TableManager.Instance.GetPItemData();
               Dictionary<string, int> itemPowers = new Dictionary<string, int>();
               for(int i=0;i< items.Count;i++)
               {
                    var prop = PlayerInfo.Instance.GetUserProp(items[i].id);
                    // Items the player doesn't own give no prop data and are left out.
                    if(prop != null)
                    {
                         var power = int.Parse(prop["power"].ToString());
                         itemPowers[items[i].id.ToString()] = power;
                    }
               }

               string info = JsonMapper.ToJson(itemPowers);
               
               PlayerPrefs.SetString("restaurant_status", info);
          }
          UnityEngine.SceneManagement.SceneManager.LoadScene(1, UnityEngine.SceneManagement.LoadSceneMode.Single);
     }
}
