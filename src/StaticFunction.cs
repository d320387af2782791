/*
 * Gathers unrelated helpers behind one lazily created instance: parsing bracketed int lists,
 * building LitJson arrays, joining lists, converting DateTime to and from seconds or milliseconds
 * since a 1970 base, and formatting countdowns. It also covers RSA with XML keys, random colours,
 * truncating floats and abbreviating large numbers with K. The methods share no state, so the
 * order of calls does not matter.
 */
using System;
using System.Collections.Generic;
using LitJson;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using Random = UnityEngine.Random;

public class StaticFunction
{
    private static StaticFunction instance = null;
    public static StaticFunction Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new StaticFunction();
            }

            return instance;
        }
    }

    private StaticFunction()
    {
    }

    /// <summary>
    /// Cuts off the first and last character, then splits on commas, so "[4,5]" gives 4 and 5. "[]"
    /// leaves one empty piece, which makes int.Parse throw, and a string shorter than two
    /// characters throws in Remove.
    /// </summary>
    public List<int> getListIntFromString(string s)
    {
        List<int> list = new List<int>();
        string tmp = s.Remove(0, 1);
        string[] parts = tmp.Remove(tmp.Length - 1, 1).Split(',');
        for (int i = 0; i < parts.Length; i++)
        {
            list.Add(int.Parse(parts[i]));
        }
        return list;
    }

    /// <summary>
    /// Add(i) appends a placeholder so that index i exists, and ans[i] then overwrites it with the
    /// real value. SetJsonType keeps the result an array even when the list is empty.
    /// </summary>
    public JsonData GetJsonDataArrayFromList(List<int> list)
    {
        JsonData ans = new JsonData();
        ans.SetJsonType(JsonType.Array);
        for (int i = 0; i < list.Count; i++)
        {
            ans.Add(i);
            ans[i] = list[i];
        }
        return ans;
    }

    public JsonData GetJsonDataArrayFromList(List<string> list)
    {
        JsonData ans = new JsonData();
        ans.SetJsonType(JsonType.Array);
        for (int i = 0; i < list.Count; i++)
        {
            ans.Add(i);
            ans[i] = list[i];
        }
        return ans;
    }



    /// <summary>
    /// 用指定字符连接list中的元素并以字符串形式返回 eg:"1,2,3"
    /// </summary>
    public string JoinListWithChar(List<int> list, char ch)
    {
        // A null list or an empty list both give "", and the separator goes only between elements.
        if (list == null)
        {
            return "";
        }
        string ans = "";
        for (int i = 0; i < list.Count; i++)
        {
            if (i == list.Count - 1)
            {
                ans += list[i];
            }
            else
            {
                ans += list[i] + ch.ToString();
            }
        }
        return ans;
    }

    /// <summary>
    /// Unlike the int overload, there is no null check here, so a null list throws at list.Count.
    /// </summary>
    public string JoinListWithChar(List<string> list, char ch)
    {
        string ans = "";
        for (int i = 0; i < list.Count; i++)
        {
            if (i == list.Count - 1)
            {
                ans += list[i];
            }
            else
            {
                ans += list[i] + ch.ToString();
            }
        }
        return ans;
    }

    /// <summary>
    /// A tick is 100 ns, so dividing the tick difference by 10,000,000 gives whole seconds; one day
    /// after the base gives 86400. The subtraction ignores DateTime.Kind, and the cast to int wraps
    /// once the result passes int.MaxValue.
    /// </summary>
    public int ConvertDateTimeToInt(System.DateTime time)
    {
        DateTime startTime = TimeZoneInfo.ConvertTime(new DateTime(1970, 1, 1, 0, 0, 0, 0), TimeZoneInfo.Local);
        return (int)((time.Ticks - startTime.Ticks) / 10000000); //除10000000调整为10位
    }

    /// <summary>
    /// This is the inverse of ConvertDateTimeToInt: seconds times 10,000,000 ticks are added to the
    /// same base. A round trip drops any fraction of a second.
    /// </summary>
    public DateTime ConvertIntToDateTime(long timeStamp)
    {
        DateTime startTime = TimeZoneInfo.ConvertTime(new DateTime(1970, 1, 1, 0, 0, 0, 0), TimeZoneInfo.Local);
        long lTime = timeStamp * 10000000;
        TimeSpan toNow = new TimeSpan(lTime);
        return startTime.Add(toNow);
    }

    /// <summary>
    /// This works the same as ConvertDateTimeToInt, but divides by 10,000 to give milliseconds, and
    /// the result stays a long.
    /// </summary>
    public long ConvertDateTimeToLong(System.DateTime time)
    {
        DateTime startTime = TimeZoneInfo.ConvertTime(new DateTime(1970, 1, 1, 0, 0, 0, 0), TimeZoneInfo.Local);
        return (time.Ticks - startTime.Ticks) / 10000; //除10000调整为13位
    }

    public DateTime ConvertLongToDateTime(long timeStamp)
    {
        DateTime startTime = TimeZoneInfo.ConvertTime(new DateTime(1970, 1, 1, 0, 0, 0, 0), TimeZoneInfo.Local);
        long lTime = timeStamp * 10000;
        TimeSpan toNow = new TimeSpan(lTime);
        return startTime.Add(toNow);
    }
    #region 用于根据时间戳返回1天以内的倒计时
    /// <summary>
    /// Negative input is clamped to 0. For example, 3725 gives hour 1, minute (3725-3600)/60=2 and
    /// second 5, so "01:02:05". Hours are not capped, so 90000 gives "25:00:00".
    /// </summary>
    public string GetRemainTimeString(int remainTime)
    {
        if (remainTime < 0)
        {
            remainTime = 0;
        }
        int hour = remainTime / 3600;
        int minute = (remainTime - hour * 3600) / 60;
        int second = remainTime % 60;
        string hourStr = "" + hour;
        if (hour < 10)
        {
            hourStr = "0" + hour;
        }
        string minuteStr = "" + minute;
        if (minute < 10)
        {
            minuteStr = "0" + minute;
        }
        string secondStr = "" + second;
        if (second < 10)
        {
            secondStr = "0" + second;
        }
        return hourStr + ":" + minuteStr + ":" + secondStr;
    }

    //格式mm:ss
    public string GetRemainTimeString2(long remainTime)
    {
        if (remainTime < 0)
        {
            remainTime = 0;
        }
        long minute = remainTime / 60;
        long second = remainTime % 60;
        string minuteStr = "" + minute;
        if (minute < 10)
        {
            minuteStr = "0" + minute;
        }
        string secondStr = "" + second;
        if (second < 10)
        {
            secondStr = "0" + second;
        }
        return minuteStr + ":" + secondStr;
    }

    #endregion

    #region 用于加解密的RSA api
    //加密
    public byte[] RSAEncrypt(byte[] data, string publicKey)
    {
        // publicKey must be an RSAKeyValue XML string. Passing false selects PKCS#1 v1.5 padding,
        // which caps data at the key size in bytes minus 11, so 117 bytes for a 1024-bit key.
        using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider())
        {
            rsa.FromXmlString(publicKey); //加载公钥
            byte[] result = rsa.Encrypt(data, false);
            return result;
        }
    }

    //加密
    public string RSAEncrypt(string strText, string strPublicKey)
    {
        using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider())
        {
            rsa.FromXmlString(strPublicKey);
            byte[] PlainTextBArray = Encoding.UTF8.GetBytes(strText);
            //加密
            byte[] CypherTextBArray = rsa.Encrypt(PlainTextBArray, false);
            string strBase64 = Convert.ToBase64String(CypherTextBArray);
            return strBase64;
        }
    }

    //解密
    public string RSADecrypt(string strEntryText, string strPrivateKey)
    {
        using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider())
        {
            rsa.FromXmlString(strPrivateKey);
            byte[] CypherTextBArray = Convert.FromBase64String(strEntryText);
            byte[] PlainTextBArray = rsa.Decrypt(CypherTextBArray, false);
            string strText = Encoding.UTF8.GetString(PlainTextBArray); ;
            return strText;
        }
    }

    //获得公私钥对
    public Dictionary<string, string> GetKey()
    {
        // ToXmlString(false) exports only the modulus and exponent, while true adds the private
        // parameters. Both strings come from the same new key, so they work together with
        // RSAEncrypt and RSADecrypt.
        Dictionary<string, string> dic = new Dictionary<string, string>();
        using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider()) //此为预设长度为1024位的密钥
        {
            dic.Add("PublicKey", rsa.ToXmlString(false));//获得公钥
            dic.Add("PrivateKey", rsa.ToXmlString(true));//获得私钥
        }
        return dic;
    }
    #endregion

    #region 获得随机颜色
    public Color GetRandomColor()
    {
        // The int overload of Random.Range excludes its maximum, so each channel runs from 0 to
        // 255 and maps to 0 to 1. Alpha is random as well, so a colour can be fully transparent.
        int howRed = Random.Range(0, 256);
        int howGreen = Random.Range(0, 256);
        int howBlue = Random.Range(0, 256);
        int howAlpha = Random.Range(0, 256);
        return new Color(howRed / 255f, howGreen / 255f, howBlue / 255f,
           howAlpha / 255f);
    }
    #endregion

    #region 保留n位小数
    //保留1位
    public float FormatFloatDot1(float f)
    {
        // Truncates toward zero instead of rounding, so 2.79 gives 27 and then 2.7, and -2.79
        // gives -2.7.
        return (int)(f * 10) / 10.0f;
    }

    public float FormatFloatDot2(float f)
    {
        // Truncates in the same way to two places, so 3.456 gives 345 and then 3.45.
        return (int)(f * 100) / 100.0f;
    }
    #endregion

    #region K显示
    //返回的是整型K显示
    public string ConvertIntToKString(int num)
    {
        string ans = num + "";
        // Values from 100000 up are divided with integer truncation, so 123456 gives "123K".
        // Anything below that, including 99999, is returned unchanged.
        if (num >= 100000)
        {
            num = num / 1000;
            return num + "K";
        }
        return ans;
    }
    //返回的是浮点型K显示
    public string ConvertFloatToKString(float num)
    {
        string ans = num + "";
        if (num >= 100000)
        {
            // 123456.7 becomes (int)123.4567, which is "123K". Smaller values keep the float's own
            // ToString form, so 1.5 gives "1.5".
            num = (int)(num / 1000);
            return num + "K";
        }
        return ans;
    }

    #endregion
}
