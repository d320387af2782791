/*
 * Keeps the local player record, a UBase, in a JSON file named player.dt under persistentDataPath.
 * Startup loads the file or creates a default user keyed by the device identifier. It then stamps
 * the login time, writes the file back and copies the previous logout time into LastOfflineTime.
 * MaybeChanged rewrites the whole file from Owner each time it is called; pausing and quitting
 * stamp the logout time and save.
 */
using UnityEngine;
using System.IO;

public class UserManager : SingletonForMono<UserManager>
{
    public UBase Owner { get; set; }
    /// <summary>
    /// Taken from the loaded record before pause or quit overwrite LastLogoutTime, so it holds the
    /// logout time of the previous session; for a new user it is the UBase default.
    /// </summary>
    public long LastOfflineTime;

    public override void Startup()
    {
        LoadUserData();
        this.Owner.LastLoginTime = Util.NowUnixTime();
        // Saving here leaves LastLogoutTime unchanged in the file, since only the login time was
        // updated.
        this.MaybeChanged();
        this.LastOfflineTime = this.Owner.LastLogoutTime;
    }

    public void MaybeChanged()
    {
        string path_user = Application.persistentDataPath + "/player.dt";
        string json = JsonUtility.ToJson(this.Owner, true);
        File.WriteAllText(path_user, json);
    }

    /// <summary>
    /// 加载本地玩家用户数据缓存
    /// </summary>
    private void LoadUserData()
    {
        Debug.Log("存档路径：" + Application.persistentDataPath);
        string jsonStr = "";
        string path_user = Application.persistentDataPath + "/player.dt";
        // 是否存档设定文件
        if (File.Exists(path_user))
        {
            jsonStr = File.ReadAllText(path_user);
        }

        // A missing file and an empty file both lead to a new default user; text that isn't valid
        // JSON makes JsonUtility.FromJson throw.
        if (string.IsNullOrEmpty(jsonStr))
        {
            this.CreateDefaultUser();
        }
        else
        {
           this.Owner = JsonUtility.FromJson<UBase>(jsonStr);
        }
    }

    /// <summary>
    /// 创建默认玩家用户
    /// </summary>
    private void CreateDefaultUser()
    {
        this.Owner = new UBase();
        this.Owner.Id = SystemInfo.deviceUniqueIdentifier;
        this.MaybeChanged();
    }

    private void OnApplicationPause(bool pause)
    {
        // Saves only when the app goes into the background, not when it resumes.
        if (pause)
        {
            this.Owner.LastLogoutTime = Util.NowUnixTime();
            this.MaybeChanged();
        }
    }

    private void OnApplicationQuit()
    {
        // The quit notification goes out before the logout time is stamped and saved.
        Singleton<ExNotify>.Instance.SendNotification(CLIENT_NOTIFI_ID.APPLICATION_QUIT);
        this.Owner.LastLogoutTime = Util.NowUnixTime();
        this.MaybeChanged();
    }
}
