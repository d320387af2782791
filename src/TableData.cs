/*
 * Loads one JSON config table per row type from Resources. It keeps the table both as the parsed
 * list and as a dictionary keyed by each row's public id field. Each row type is its own
 * singleton, and LoadData must run before either getter.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// 游戏配置对象
/// </summary>
public sealed class TableData<T> : Singleton<TableData<T>>
{
    List<T> mTableDataList;
    Dictionary<int, T> mTableDataDict;
    public TableData()
    {
        mTableDataDict = new Dictionary<int, T>();
    }

    public void LoadData(string tableName)
    {
        //读取配置文件
        string language = "";
        string tablePath = language.Equals("") ? Const.CONFIG_DATA_PATH : Const.CONFIG_DATA_PATH + "-" + language;
        string content = Resources.Load<TextAsset>(string.Format("{0}/{1}", tablePath, tableName)).text;
        mTableDataList = JsonMapper.ToObject<List<T>>(content); //解析配置文件内容

        for (int i = 0; i < mTableDataList.Count; i++)
        {
            T pItem = mTableDataList[i];
            // A row whose id repeats overwrites the earlier one in the dictionary but stays in the
            // list.
            int key = int.Parse(typeof(T).GetField("id").GetValue(pItem).ToString());
            mTableDataDict[key] = pItem;
        }
    }

    public List<T> GetDataList()
    {
        return mTableDataList;
    }

    public T GetDataByKey(int id)
    {
        T d = default(T);
        mTableDataDict.TryGetValue(id, out d);
        return d;
    }

}
