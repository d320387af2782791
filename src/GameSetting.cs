/*
 * Holds game options as static state backed by PlayerPrefs. Difficulty reads and writes the store
 * on every access. Music, sound and shake keep a cached int: 0 means not yet read, 1 means on and
 * -1 means off. The cache is filled from PlayerPrefs on the first get. Each setter writes the
 * cache and the store, then calls the matching Set…Enabled hook, and Init passes the stored values
 * to those hooks at startup.
 */
using UnityEngine;

public class GameSetting
{
    public static bool OpenGM = true;
    public static string GameVersion;

    /// <summary>
    /// Zero marks "not loaded". After the first get or any set the value is 1 or -1.
    /// </summary>
    private static int m_EnableMusic = 0;
    private static int m_EnableSound = 0;
    private static int m_EnableShake = 0;

    /// <summary>
    /// 关卡难度设置
    /// </summary>
    public static string Difficulty
    {
        get
        {
            // Returns an empty string when no difficulty has been saved.
            return PlayerPrefs.GetString("difficulty", "");
        }
        set
        {
            PlayerPrefs.SetString("difficulty", value);
        }
    }

    public static bool MusicEnabled
    {
        get
        {
            if (m_EnableMusic == 0)
                m_EnableMusic = PlayerPrefs.GetInt("enable_music", 1);
            return m_EnableMusic > 0;
        }
        set
        {
            // Off is stored as -1 rather than 0 so the cache stays non-zero and the getter doesn't
            // reload it.
            m_EnableMusic = value == true ? 1 : -1;
            PlayerPrefs.SetInt("enable_music", m_EnableMusic);

            //避开启动初始化时未初始化audiomanager的情况
            SetMusicEnabled(value);
        }
    }

    public static bool SoundEnabled
    {
        get
        {
            if (m_EnableSound == 0)
                m_EnableSound = PlayerPrefs.GetInt("enable_sound", 1);
            return m_EnableSound > 0;
        }
        set
        {
            m_EnableSound = value == true ? 1 : -1;
            PlayerPrefs.SetInt("enable_sound", m_EnableSound);

            //避开启动初始化时未初始化audiomanager的情况
            SetSoundEnabled(value);
        }
    }

    public static bool ShakeEnabled
    {
        get
        {
            if (m_EnableShake == 0)
                m_EnableShake = PlayerPrefs.GetInt("enable_shake", 1);
            return m_EnableShake > 0;
        }
        set
        {
            m_EnableShake = value == true ? 1 : -1;
            PlayerPrefs.SetInt("enable_shake", m_EnableShake);

            //避开启动初始化时未初始化audiomanager的情况
            SetShakeEnabled(value);
        }
    }

    public static void Init()
    {
        // Reading each property here also fills its cache from PlayerPrefs before passing the
        // value to the hook.
        SetMusicEnabled(MusicEnabled);
        SetSoundEnabled(SoundEnabled);
        SetShakeEnabled(ShakeEnabled);
    }

    //声音
    public static void SetMusicEnabled(bool enabled)
    {
    }

    //音效
    public static void SetSoundEnabled(bool enabled)
    {
    }

    public static void SetShakeEnabled(bool enabled)
    {
    }
}
