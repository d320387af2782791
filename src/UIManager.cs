/*
 * Opens, closes and caches UI windows, loaded as prefabs from Resources/Windows, under three
 * canvas roots. Startup instantiates the Canvas and EventSystem prefabs, finds the roots, the log
 * text and the camera, and keeps both objects across scene loads; it must run before any window
 * call. Open windows live in mExistMediators, keyed by name. Closing calls Sleep, then either
 * destroys the window or, for names added through AddToDontDestroy, parks it inactive in
 * mPreloadingMediators so the next open reuses it. OpenWndByRootFlag calls WakeUp on a window that
 * newly enters the open map and Show on one that was already open.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public sealed class UIManager : SingletonForMono<UIManager>
{
    /// <summary>
    /// OpenWnd uses this to pick the parent: BACK goes to RootA, MIDDLE to RootB and FRONT to
    /// RootC.
    /// </summary>
    public enum RootFlag
    {
        /// <summary>
        /// 后级，最低层级，一般放背景
        /// </summary>
        BACK = 1,
        /// <summary>
        /// 中间，UI与NPC等游戏物体
        /// </summary>
        MIDDLE = 2,
        /// <summary>
        /// 前级，最前层级，一般放交互
        /// </summary>
        FRONT = 3,
    }

    /// <summary>
    /// 输出Log的打印面板Text
    /// </summary>
    public Text LogText;
    /// <summary>
    /// UI摄像机
    /// </summary>
    public Camera UICamera
    {
        get
        {
            return this.mUICamera;
        }
    }
    /// <summary>
    /// Canvas A
    /// </summary>
    public Transform RootA;
    /// <summary>
    /// Canvas B
    /// </summary>
    public Transform RootB;
    /// <summary>
    /// Canvas C
    /// </summary>
    public Transform RootC;
    /// <summary>
    /// 隐藏UI层
    /// </summary>
    public bool HideUI;

    /// <summary>
    /// UI摄像机
    /// </summary>
    private Camera mUICamera;
    /// <summary>
    /// 已存在的窗口
    /// </summary>
    private Dictionary<string, GameObject> mExistMediators = new Dictionary<string, GameObject>();
    /// <summary>
    /// 预加载窗口
    /// </summary>
    private Dictionary<string, GameObject> mPreloadingMediators = new Dictionary<string, GameObject>();
    /// <summary>
    /// 添加至此对象则标记为永不销毁，既每次打开关闭执行的是Hide和Show
    /// </summary>
    private List<string> mDontDestroy = new List<string>();

    /// <summary>
    /// 开始执行
    /// </summary>
    public override void Startup()
    {
        base.Startup();
        // The Canvas prefab must have the children RootA, RootB, RootC, LogText (with a Text) and
        // UICamera (with a Camera).
        GameObject canvas = GameObject.Instantiate(Resources.Load("Canvas")) as GameObject;
        canvas.name = "Canvas";
        this.RootA = canvas.transform.Find("RootA");
        this.RootB = canvas.transform.Find("RootB");
        this.RootC = canvas.transform.Find("RootC");
        this.LogText = canvas.transform.Find("LogText").GetComponent<Text>();
        this.mUICamera = canvas.transform.Find("UICamera").GetComponent<Camera>();
        GameObject eveSys = GameObject.Instantiate(Resources.Load("EventSystem")) as GameObject;
        eveSys.name = "EventSystem";
        // Keeps the canvas, every window under its roots, and the event system across scene
        // changes.
        GameObject.DontDestroyOnLoad(canvas);
        GameObject.DontDestroyOnLoad(eveSys);
    }

    /// <summary>
    /// 输出Log至游戏界面
    /// </summary>
    /// <param name="log">Log</param>
    public void SetLog(string log)
    {
        // LogText is assigned in Startup, so this needs Startup to have run.
        this.LogText.text = log;
    }

    /// <summary>
    /// 打开窗口
    /// </summary>
    /// <param name="mediatorName">窗口名称</param>
    /// <returns>窗口调节器</returns>
    public GameObject OpenWndBy(string mediatorName)
    {
        return this.OpenWndByRootFlag(mediatorName);
    }

    /// <summary>
    /// 关闭窗口
    /// </summary>
    /// <param name="mediatorName">窗口名称</param>
    public void CloseWndBy(string mediatorName)
    {
        // Closing a name that isn't open does nothing.
        if (this.CheckWndOpened(mediatorName))
        {
            this.CloseWnd(mediatorName);
        }
    }
    /// <summary>
    /// Returns null for a window that isn't open, including one parked in the preloading map.
    /// </summary>
    public GameObject GetWnd(string mediatorName) {
        GameObject go = null;
         if (this.mExistMediators.ContainsKey(mediatorName))
         {
            go = this.mExistMediators[mediatorName];
         }

       return go;
}

    /// <summary>
    /// Calls Hide without removing the window from the open map, so CheckWndOpened still reports it
    /// open and the next open takes the Show path.
    /// </summary>
    public void HideWnd(string mediatorName)
    {
        GameObject go = null;
        if (this.mExistMediators.ContainsKey(mediatorName))
        {
             go = this.mExistMediators[mediatorName];
        }

        if (go != null)
        {
           go.GetComponent<UIBase>().Hide();
      }

       
    }

    public GameObject OpenWndByRootFlag(string mediatorName)
    {
        bool isExists = false;
        GameObject go = this.OpenWnd(mediatorName, ref isExists);
        if (go != null)
        {
            go.SetActive(true);
            // The scale is set on every open, so a change to HideUI reaches a window the next time
            // it is opened.
            go.transform.localScale = this.HideUI ? Vector3.zero : Vector3.one;
            // Example: the first open of "Shop" loads it and calls WakeUp. Opening "Shop" again
            // while it is open calls Show. After a close that destroys it, the next open loads it
            // again and calls WakeUp. A window taken from the preloading map also gets WakeUp,
            // since isExists stays false.
            if (isExists)
            {
                (go.transform as RectTransform).SetAsLastSibling();
                go.GetComponent<UIBase>().Show();
            }
            else
            {
                go.GetComponent<UIBase>().WakeUp();
            }
        }
        return go;
    }

    /// <summary>
    /// 打开窗口
    /// </summary>
    /// <param name="mediatorName">窗口名称</param>
    /// <param name="isExists">是否已存在</param>
    /// <returns>窗口调节器</returns>
    private GameObject OpenWnd(string mediatorName, ref bool isExists)
    {
        // 窗口已存在则直接返回
        if (this.mExistMediators.ContainsKey(mediatorName))
        {
            // This is the only place that sets isExists, so the caller must pass it in as false.
            isExists = true;
            return this.mExistMediators[mediatorName];
        }
        // 窗口没存在则从预加载中取，没有就创新窗口
        GameObject go = this.PopFromPreloadingMap(mediatorName);
        if (go == null)
        {
            // The prefab path is Windows/ followed by the window name.
            go = GameObject.Instantiate(Resources.Load(string.Format("Windows/{0}", mediatorName))) as GameObject;
        }
        // 赋值缓存并设置好窗口正确位置
        if (go != null)
        {
            go.name = mediatorName;
            RectTransform rt = go.transform as RectTransform;
            // Every window prefab needs a UIBase, whose CustomFlag chooses the root. A flag
            // outside the three values leaves the window under its current parent.
            UIManager.RootFlag rf = go.GetComponent<UIBase>().CustomFlag;
            if (rf == UIManager.RootFlag.BACK)
            {
                rt.SetParent(this.RootA, false);
            }
            else
            {
                if (rf == UIManager.RootFlag.MIDDLE)
                {
                    rt.SetParent(this.RootB, false);
                }
                else
                {
                    if (rf == UIManager.RootFlag.FRONT)
                    {
                        rt.SetParent(this.RootC, false);
                    }
                }
            }
            rt.SetAsLastSibling();
            // Reached only when the name was not already a key, so Add never meets a duplicate
            // here.
            this.mExistMediators.Add(mediatorName, go);
        }
        return go;
    }

    /// <summary>
    /// 关闭窗口
    /// </summary>
    /// <param name="mediatorName">窗口名称</param>
    private void CloseWnd(string mediatorName)
    {
        if (this.mExistMediators.ContainsKey(mediatorName))
        {
            GameObject go = this.mExistMediators[mediatorName];
            if (go != null)
            {
                // Sleep runs before both destroying and parking, so a closing window always gets
                // it.
                go.GetComponent<UIBase>().Sleep();
                if (this.mDontDestroy.Contains(mediatorName))
                {
                    this.PushToPreloadingMap(mediatorName, go);
                }
                else
                {
                    UnityEngine.Object.Destroy(go);
                    go = null;
                }
            }
            this.mExistMediators[mediatorName] = null;
            this.mExistMediators.Remove(mediatorName);
        }
    }
    /// <summary>
    /// 判断窗口是否已当开
    /// </summary>
    /// <param name="mediatorName">窗口名称</param>
    /// <returns>是否已开</returns>
    public bool CheckWndOpened(string mediatorName)
    {
        return this.mExistMediators.ContainsKey(mediatorName);
    }
    /// <summary>
    /// 把界面弹出预加载容器
    /// </summary>
    /// <param name="mediatorName">窗口名称</param>
    /// <returns>窗口</returns>
    private GameObject PopFromPreloadingMap(string mediatorName)
    {
        if (this.mPreloadingMediators.ContainsKey(mediatorName))
        {
            GameObject result = this.mPreloadingMediators[mediatorName];
            this.mPreloadingMediators[mediatorName] = null;
            this.mPreloadingMediators.Remove(mediatorName);
            return result;
        }
        return null;
    }
    /// <summary>
    /// 把界面存入预加载容器
    /// </summary>
    /// <param name="mediatorName">窗口名称</param>
    /// <param name="go">窗口</param>
    private void PushToPreloadingMap(string mediatorName, GameObject go)
    {
        this.mPreloadingMediators[mediatorName] = go;
        // The parked window is deactivated here; OpenWndByRootFlag activates it again on the next
        // open.
        go.SetActive(false);
    }
    /// <summary>
    /// 创建一个跳转出摄像机范围的预加载界面
    /// </summary>
    /// <param name="mediatorName">窗口名称</param>
    /// <param name="callback">创建完成回调</param>
    public void CreatePreloadingWnd(string mediatorName, System.Action callback)
    {
        if (this.mPreloadingMediators.ContainsKey(mediatorName) && callback != null)
        {
            callback();
        }
        // If the window is already open, nothing new is created and the callback runs at once.
        if (this.mExistMediators.ContainsKey(mediatorName))
        {
            if (callback != null)
            {
                callback();
            }
        }
        else if (!this.mPreloadingMediators.ContainsKey(mediatorName))
        {
            GameObject go = UnityEngine.Object.Instantiate(Resources.Load(string.Format("Windows/{0}", mediatorName))) as GameObject;
            if (go != null)
            {
                go.name = mediatorName;
                // Preloaded windows wait inactive under RootA; OpenWnd moves them under the right
                // root when they are opened.
                go.transform.SetParent(this.RootA, false);
                go.SetActive(false);
                this.mPreloadingMediators[mediatorName] = go;
            }
            // Loading is synchronous, so the callback runs within this call, after the instance
            // has been stored.
            if (callback != null)
            {
                callback();
            }
        }
    }
    /// <summary>
    /// 添加至加入不销毁机制
    /// </summary>
    /// <param name="mediatorName">窗口名称</param>
    public void AddToDontDestroy(string mediatorName)
    {
        // Adding the same name twice has no further effect.
        if (!this.mDontDestroy.Contains(mediatorName))
        {
            this.mDontDestroy.Add(mediatorName);
        }
    }
}
