/*
 * Gathers static helpers for the rest of the game. They build asset-bundle paths in streaming
 * assets and persistent data, and handle file tasks: MD5 hashing, clearing folders, filtered
 * copying and recursive listing. Others convert Unix time, shorten numbers for display, pick
 * reseeded or weighted random values, resize icons and keep start options as key/value pairs. Path
 * properties are computed on first read and cached, and DataPath also creates its folder then. The
 * random helpers share UnityEngine.Random's global state with the rest of the game.
 */
using DG.Tweening;
using LitJson;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 工具类
/// </summary>
public class Util
{
    public const string BUNDLE_VARIANT = "ab";
    public const string BUNDLE_VARIANT_WITH_DOT = ".ab";
    public const string ORIGIN_DIRECTORY_NAME = "Resources";
    public const string MANIFEST_ASSETBUNDLE_NAME = "Resources";
    public const string INIT_FILENAME = "init.txt";
    public const string VERSIONMANIFEST_FILENAME = "versionManifest.txt";
    public const string S_VERSIONMANIFEST_FILENAME = "serverVersionManifest.txt";
    public const string ZIP_FILENAME = "zip.txt";
    /// <summary>
    /// Epoch zero point shared by ConvertUnixTime and ConvertLocalTime; its Kind is Unspecified.
    /// </summary>
    public static DateTime BaseTime = new DateTime(1970, 1, 1);

    /// <summary>
    /// 平台名称
    /// </summary>
    public static string PlatformName
    {
        get
        {
            // Returned whatever the runtime platform is; GetAssetBundleStreamingAssetsPath uses it
            // as a folder name.
            return "Android";
        }
    }

    /// <summary>
    /// 获得打包目录下的WWW路径
    /// </summary>
    public static string WWWFromStreamingAssetsPath
    {
        get
        {
            string path = string.Empty;
            switch (Application.platform)
            {
                case RuntimePlatform.IPhonePlayer:
                    path = string.Format("file://{0}", Application.streamingAssetsPath);
                    break;
                case RuntimePlatform.Android:
                    path = string.Format("jar:file://{0}!/assets", Application.dataPath);
                    break;
                case RuntimePlatform.WindowsPlayer:
                default:
                    path = string.Format("file:///{0}", Application.streamingAssetsPath);
                    break;
            }
            return path;
        }
    }

    private static string mDataPath;

    /// <summary>
    /// 数据目录,<see cref="UnityEngine.Application.persistentDataPath"/> + 指定目录名
    /// </summary>
    public static string DataPath
    {
        get
        {
            // Resolved once and cached; the first read also creates
            // <persistentDataPath>/PersistentData if it is absent.
            if (string.IsNullOrEmpty(mDataPath))
            {
                mDataPath = Path.GetFullPath(Application.persistentDataPath + "/" + "PersistentData");
                if (!Directory.Exists(mDataPath))
                {
                    Directory.CreateDirectory(mDataPath);
                }
            }
            return mDataPath;
        }
    }


    private static string mDataResourcePath;


    /// <summary>
    /// AssetBundle资源目录
    /// </summary>
    public static string DataResourcePath
    {
        get
        {
            if (string.IsNullOrEmpty(mDataResourcePath))
            {
                mDataResourcePath = string.Format("{0}/{1}", DataPath, ORIGIN_DIRECTORY_NAME);
            }
            return mDataResourcePath;
        }
    }

    /// <summary>
    /// Example: "ui.ab" becomes
    /// &lt;persistentDataPath&gt;/PersistentData/Resources/assetbundles/ui.ab; whether the file
    /// exists is not checked.
    /// </summary>
    public static string GetAssetBundlePath(string fileName)
    {
        StringBuilder builder = new StringBuilder();
        builder.Append(DataResourcePath);
        builder.Append("/assetbundles/");
        builder.Append(fileName);
        return builder.ToString();
    }

    /// <summary>
    /// 得到Assetbundle在本地Resource目录下的路径
    /// 不检测文件是否存在
    /// </summary>
    /// <returns>The asset bundle path.</returns>
    /// <param name="fileName">File name.</param>
    public static string GetAssetBundleStreamingAssetsPath(string fileName)
    {
        // Example: "ui.ab" becomes <streamingAssetsPath>/Android/Resources/assetbundles/ui.ab.
        // This is a plain path, not the URL form that WWWFromStreamingAssetsPath gives.
        StringBuilder builder = new StringBuilder();
        builder.Append(Application.streamingAssetsPath);
        builder.Append("/");

        builder.Append(PlatformName);
        builder.Append("/");

        builder.Append(ORIGIN_DIRECTORY_NAME);//Resources文件夹
        builder.Append("/assetbundles/");

        builder.Append(fileName);//tilie.assetbundle
        return builder.ToString();
    }


    /// <summary>
    /// 从目录下读取文件并生成Md5
    /// </summary>
    /// <param name="file">File path.</param>
    public static string GenerateFileMd5(string file)
    {
        try
        {
            // FileStream(path, FileMode) opens with read-write access, so the file must exist and
            // be writable.
            using (FileStream fs = new FileStream(@file, FileMode.Open))
            {
                HashAlgorithm ha = new MD5CryptoServiceProvider();
                byte[] hash = ha.ComputeHash(fs);
                fs.Close();
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < hash.Length; i++)
                {
                    // Each byte becomes two lower-case hex digits, giving a 32-character string.
                    sb.Append(hash[i].ToString("x2"));
                }
                return sb.ToString();
            }
        }
        catch (Exception e)
        {
            // Any failure, a missing file included, surfaces as a plain Exception that carries
            // only the original message.
            throw new Exception(string.Format("GenerateFileMd5 fail, error: {0}", e.Message));
        }

    }

    /// <summary>
    /// 清空一个文件夹
    /// </summary>
    public static void ClearDirectory(string source)
    {

        // Removes everything inside source, subfolders included, but keeps source itself; a
        // missing source throws.
        FileSystemInfo[] files = new DirectoryInfo(source).GetFileSystemInfos();
        for (int i = 0, length = files.Length; i < length; i++)
        {
            if (files[i] is DirectoryInfo)
            {
                DirectoryInfo subdir = new DirectoryInfo(files[i].FullName);
                subdir.Delete(true);
            }
            else
            {
                File.Delete(files[i].FullName);
            }
        }
    }

    /// <summary>
    /// 复制文件,不包括meta及manifest结尾的文件
    /// </summary>
    /// <param name="from"> from文件夹下所有的文件和目录 </param>
    /// <param name="to"> 将from文件夹下所有的文件和目录复制到to文件夹下 
    ///     /data/a/*
    ///     /data/b/*
    ///     /data/b/* → /data/a/*
    /// </param>
    public static void CopyFiles(string desc, string from, string to, string include = "", string exclude = ".meta|.manifest", bool recursive = true)
    {
        // Paths are collected with forward slashes. The recursive walk already skips .meta files
        // and the flat listing does not, but the default exclude covers both.
        List<string> paths = new List<string>();
        paths.Clear();
        if (recursive)
        {
            RecursivePath(from, paths);
        }
        else
        {
            string[] files = Directory.GetFiles(from);
            for (int i = 0; i < files.Length; ++i)
            {
                paths.Add(files[i].Replace('\\', '/'));
            }
        }

        if (paths.Count == 0) return;

        string[] includeSplited = null;
        if (!string.IsNullOrEmpty(include))
        {
            includeSplited = include.Split('|');
        }

        string[] excludeSplited = null;
        if (!string.IsNullOrEmpty(exclude))
        {
            excludeSplited = exclude.Split('|');
        }
        for (int i = 0; i < paths.Count; ++i)
        {
            string file = paths[i];

            // include keeps a path only if it contains at least one of its fragments; exclude then
            // drops the path if it contains any of its fragments. Matching is a substring test on
            // the whole path, so ".meta" also matches a folder named "x.metadata".
            if (includeSplited != null)
            {
                bool included = false;
                for (int j = 0; j < includeSplited.Length; ++j)
                {
                    if (file.IndexOf(includeSplited[j]) >= 0)
                    {
                        included = true;
                        break;
                    }
                }
                if (!included) continue;
            }
            if (excludeSplited != null)
            {
                bool excluded = false;
                for (int j = 0; j < excludeSplited.Length; ++j)
                {
                    if (file.IndexOf(excludeSplited[j]) >= 0)
                    {
                        excluded = true;
                        break;
                    }
                }
                if (excluded) continue;
            }

            // The target comes from replacing from with to in the source path. With from "/data/b"
            // and to "/data/a", "/data/b/x/y.ab" becomes "/data/a/x/y.ab". from must use forward
            // slashes to match the collected paths.
            string dest = file.Replace(from, to);
            string fileDir = Path.GetDirectoryName(dest);
            if (!Directory.Exists(fileDir))
            {
                Directory.CreateDirectory(fileDir);
            }
            // An existing target file is deleted and replaced.
            if (File.Exists(dest))
            {
                File.Delete(dest);
            }
            File.Copy(file, dest, true);
        }
    }

    /// <summary>
    /// 遍历指定目录并取得该目录下所有文件，但不包括目录
    /// </summary>
    public static List<string> RecursivePathGetFiles(string path)
    {
        List<string> fileList = new List<string>();
        fileList.Clear();
        RecursivePath(path, fileList);
        return fileList;
    }

    /// <summary>
    /// 收集一个目录下文件,不包含扩展名为.meta的文件
    /// </summary>
    private static void RecursivePath(string path, List<string> fileList)
    {
        // Depth-first: the files at each level are added before descending into its subfolders.
        // The .meta test is exact and case-sensitive.
        string[] files = Directory.GetFiles(path);
        string[] directories = Directory.GetDirectories(path);
        int length = files.Length;
        for (int i = 0; i < length; i++)
        {
            if (!Path.GetExtension(files[i]).Equals(".meta"))
            {
                fileList.Add(files[i].Replace('\\', '/'));
            }
        }
        length = directories.Length;
        for (int i = 0; i < length; i++)
        {
            RecursivePath(directories[i], fileList);
        }
    }

    public static bool isFloatZero(float val)
    {
        // Absolute tolerance of 1e-6, so a value such as 0.0000005 counts as zero.
        return Mathf.Abs(val) < 0.000001f;
    }

    /// <summary>
    /// 释放未使用资源
    /// </summary>
    public static void ClearMemory()
    {
        Resources.UnloadUnusedAssets();
        GC.Collect();
    }

    public static string GetZipPass()
    {
        return "ZIP_PASSWORD_PLACEHOLDER";
    }

    /// <summary>
    /// 当前时间的UnixTime
    /// </summary>
    public static long NowUnixTime()
    {
        // Local time is converted to UTC before the epoch is subtracted, so the result does not
        // depend on the device's time zone.
        DateTime now = DateTime.Now;
        return ConvertUnixTime(now);
    }

    /// <summary>
    /// 将C#时间转换为UnixTime
    /// </summary>
    public static long ConvertUnixTime(DateTime dateTime)
    {
        // One second is 10,000,000 ticks and integer division drops the fraction, so 10.9 seconds
        // after the epoch gives 10.
        return (TimeZone.CurrentTimeZone.ToUniversalTime(dateTime).Ticks - BaseTime.Ticks) / 10000000;
    }

    public static void SetParent(Transform child, Transform parent)
    {
        // Rotation is left as it was. Position and scale are reset after reparenting, so the child
        // lands on the parent's origin at unit scale.
        child.SetParent(parent);
        child.localPosition = Vector3.zero;
        child.localScale = Vector3.one;
    }

    /// <summary>
    /// 转换UnixTime为本地时间
    /// </summary>
    /// <param name="UnixTime">Unix time.</param>
    public static System.DateTime ConvertLocalTime(long UnixTime)
    {
        // The epoch is first shifted into local time and then the seconds are added, so 3600 gives
        // one hour after the local-time epoch.
        System.DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(BaseTime);

        long lTime = UnixTime * 10000000;
        TimeSpan toNow = new TimeSpan(lTime);
        return startTime.Add(toNow);
    }

    public static string ToReadableNumber(float number)
    {
        // Truncates rather than rounds, and ".##" drops trailing zeros and a zero fraction: 999
        // gives "999", 1000 gives "1K", 1234 gives "1.23K", 1999 gives "1.99K" and 1500 gives
        // "1.5K". Negative values and values of 1e12 or more return null.
        string result = null;
        if (number >= 0 && number < 1000)
        {
            result = ((int)number).ToString();
        }
        else if (number >= 1000 && number < 1000000)
        {
            result = string.Format("{0}K", (((int)number / 10) * 1f / 100f).ToString(".##"));
        }
        else if (number >= 1000000 && number < 1000000000)
        {
            // For example, 2,345,678 / 10000 = 234, then 2.34, giving "2.34M".
            result = string.Format("{0}M", (((int)number / 10000) * 1f / 100f).ToString(".##"));
        }
        else if (number >= 1000000000 && number < 1000000000000)
        {
            // Cast to long because billions above int.MaxValue do not fit an int.
            result = string.Format("{0}B", (((long)number / 10000000) * 1f / 100f).ToString(".##"));
        }
        return result;
    }

    /// <summary>
    /// 获取spine的出场动画类型
    /// </summary>
    public static string GetSpineAnimTypeBySellPrice(float sellPrice)
    {
        // Exactly 10 gives "a", values above 10 and below 100 give "b", and 100 or more gives "c".
        if (sellPrice <= 10f)
        {
            return "a";
        }
        if (sellPrice < 100f)
        {
            return "b";
        }
        return "c";
    }

    public static string GetPConfigByKey(string key)
    {
        // Single throws unless exactly one config row has this key, so each key must be present
        // and unique.
        return Singleton<TableManager>.Instance.GetPConfigData().Where(p => p.key.Equals(key)).Single().value;
    }

    /// <summary>
    /// 根据宽，高缩放图片
    /// </summary>
    public static void ScaleIcon(Image Icon, float destWidth, float destHeight)
    {
        //竖图
        if (Icon.sprite.rect.height > Icon.sprite.rect.width)
        {
            // Fits the longer side. A tall sprite gets height destHeight, and any other sprite,
            // square included, gets width destWidth; the other side keeps the sprite's ratio, so
            // 200×100 into 80×80 gives 80×40.
            float heightwithwidthratio = Icon.sprite.rect.height / Icon.sprite.rect.width;
            float currentWidth = destHeight / heightwithwidthratio;
            Icon.rectTransform.sizeDelta = new Vector2(currentWidth, destHeight);
        }
        else
        {
            float widthwithheightratio = Icon.sprite.rect.width / Icon.sprite.rect.height;
            float currentHeight = destWidth / widthwithheightratio;
            Icon.rectTransform.sizeDelta = new Vector2(destWidth, currentHeight);
        }
    }

    /// <summary>
    /// 随机种子
    /// </summary>
    private static int GetRandomSeed()
    {
        // Reversing the tick digits puts the fastest-changing digits first. Eight digits are at
        // most 99,999,999, which is within int range.
        char[] tickChar = DateTime.Now.Ticks.ToString().ToCharArray();
        Array.Reverse(tickChar);
        return Convert.ToInt32(new string(tickChar).Substring(0, 8));
    }

    public static int Range(int min, int max)
    {
        // Reseeds Unity's global generator on every call, which also resets the sequence other
        // Random users see. max is exclusive, so Range(0, 3) returns 0, 1 or 2.
        UnityEngine.Random.InitState(GetRandomSeed());
        return UnityEngine.Random.Range(min, max);
    }

    /// <summary>
	/// 按权值随机取一个值
	/// </summary>
    public static int RandomByWeight(int[] table)
    {
        // Each index owns the range (start, end] on a running total. Weights {1, 3} give (0,1] and
        // (1,4], and key runs from 1 to 4, so 1 picks index 0 and 2 to 4 pick index 1. A zero
        // weight is never picked. With an empty or all-zero table, allChance is 0, Range(1, 1)
        // returns 1, nothing matches and -1 comes back.
        int[] toChance = new int[table.Length];
        int[] endChance = new int[table.Length];
        int allChance = 0;
        for (int n = 0; n < table.Length; n++)
        {
            toChance[n] = allChance;
            endChance[n] = allChance + table[n];
            allChance = allChance + table[n];
        }
        int key = UnityEngine.Random.Range(1, allChance + 1);

        for (int n = 0; n < toChance.Length; n++)
        {
            if ((key > toChance[n]) && (key <= endChance[n]))
            {
                return n;
            }
        }

        return -1;
    }

    //启动参数
    private static Dictionary<string, string> StartOptionsDict = new Dictionary<string, string>();

    /// <summary>
    /// 启动参数 key1=value1|key2=value2|key3=value3|key4=value4'。这个校验不严格，需要严格检测
    /// </summary>
    public static void SetStartOptions(string options)
    {
        // "a=1|b=2|c" stores a→"1" and b→"2" and skips "c", while "k=v=w" keeps only "v". A
        // repeated key keeps its last value, and entries from earlier calls stay.
        string[] pairs = options.Split('|');
        foreach (string pair in pairs)
        {
            string[] keyValue = pair.Split('=');
            if (keyValue.Length >= 2)
            {
                StartOptionsDict[keyValue[0]] = keyValue[1];
            }
        }
    }

    /// <summary>
    /// 启动参数
    /// </summary>
    public static string GetStartOption(string key, string defaultValue)
    {
        string value;
        // Falls back to defaultValue only when the key was never set.
        if (StartOptionsDict.TryGetValue(key, out value))
        {
            return value;
        }
        else
        {
            return defaultValue;
        }
    }
}
