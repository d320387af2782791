/*
 * Defines the serializable save data. UBase is the root and builds one of each sub-record. UHall
 * holds the restaurant's tables, staff and dishes with their levels, and the other records keep
 * the UPop counters, sign-in and video data and an address. Creating a UBase creates a UHall,
 * whose constructor reads item, staff and menu rows through TableManager, so those config tables
 * must be loaded first. Level fields start at 1 unless a config row supplies another value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using UnityEngine;
using UnityEngine.Rendering;

[Serializable]
public class UAddress
{
    public string name;
    public string phone;
    public string province;
    public string city;
    public string county;
    public string address;
}

[Serializable]
public class UBase
{
    public string Id;
    public string UserId;
    public string Name;

    /// <summary>
    /// Holds the year times 1000 plus DateTime.DayOfYear, e.g. 2026359 on 25 December 2026.
    /// </summary>
    public int LastLoginDate;//最后登录年份*1000+年度天数，判断是否是今天登录
    public long LastLoginTime;//最后登录时间
    public long LastLogoutTime;//最后求出时间

    public USetup uSetup;
    public UHall uHall;

    public UPop uPop;
    public UAddress uAddress;
    public USign uSign;
    public UVideo uVideo;

    public UBase()
    {
        uSetup = new USetup();
        uHall = new UHall();
        uPop = new UPop();
        uAddress = new UAddress();
        uSign = new USign();
        uVideo = new UVideo();
    }

    /// <summary>
    /// 判断是否今天第一次登录
    /// </summary>
    public bool GetToDay()
    {
        // Returns true when SetToDay has already run today.
        if (System.DateTime.Now.Year * 1000 + System.DateTime.Now.DayOfYear == LastLoginDate)
            return true;
        else
            return false;
    }

    /// <summary>
    /// 更新用户登录时间
    /// </summary>
    public void SetToDay()
    {
        LastLoginDate = System.DateTime.Now.Year * 1000 + System.DateTime.Now.DayOfYear;
        // After storing the day, calls UserManager's MaybeChanged so the change is reported.
        SingletonForMono<UserManager>.Instance.MaybeChanged();
    }
}

[Serializable]
public class UHall
{
    public int Id;
    public int Level;
    public int VisitorFreeCount;
    public int VisitorChargeCount;
    public List<UTable> Tables;
    public List<UStaff> Staffs;
    public List<UMenu> Menus;
    public int iProfit;

    public UHall()
    {
        Tables = new List<UTable>();
        Staffs = new List<UStaff>();
        Menus = new List<UMenu>();

        // Seeds the hall from config. Only items of category 2 become tables, every staff row
        // becomes a staff member, and only dishes with default_level above 0 are added, starting
        // at that level.
        Singleton<TableManager>.Instance.GetPItemData().Where(p => p.category == 2).ToList().ForEach(p => AddTable(p));
        Singleton<TableManager>.Instance.GetPStaffData().ForEach(p => AddStaff(p));
        Singleton<TableManager>.Instance.GetPMenuData().Where(p => p.default_level > 0).ToList().ForEach(p => AddMenu(p));
    }

    public void AddTable(PItem pItem)
    {
        Tables.Add(new UTable() { Id = pItem.id, PosIndex = pItem.pos_index });
    }

    public UTable GetTable(int id)
    {
        // Single throws when no entry or more than one entry has this id; the same holds for
        // GetStaff and GetMenu.
        return Tables.Where(p => p.Id == id).Single();
    }

    public void AddStaff(PStaff pStaff)
    {
        Staffs.Add(new UStaff() { Id = pStaff.id, PosIndex = pStaff.pos_index });
    }

    public UStaff GetStaff(int id)
    {
        return Staffs.Where(p => p.Id == id).Single();
    }

    public void AddMenu(PMenu pMenu)
    {
        // The initializer's Level overrides the constructor's default of 1.
        Menus.Add(new UMenu { Id = pMenu.id, Level = pMenu.default_level });
    }

    public UMenu GetMenu(int id)
    {
        return Menus.Where(p => p.Id == id).Single();
    }
}

[Serializable]
public class UMenu
{
    public int Id;
    public int Level;
    public UMenu()
    {
        Level = 1;
    }
}

[Serializable]
public class UPop
{
    public int caishenTimes;
    public int zhiboTimes;
    public int zizhuTimes;
    public int zizhuNum;
    public int shouyiTimes;
    public int shouyiNum;
    public long shouyiEndTime;
    public long zizhuEndTime;
    public int lankeNumTimes;
    public int lankeNum;
    public long updateTime;
}

[Serializable]
public class USetup
{
    public string SetupId;
    public List<int> kkk;
    public USetup()
    {
        kkk = new List<int>();
    }
}

[Serializable]
public class USign
{
    public int autoTimes;
    public long updateTime;
}

[Serializable]
public class UStaff
{
    public int Id;
    public int PosIndex;
    public int Level;

    public UStaff()
    {
        Level = 1;
    }
}

[Serializable]
public class UTable
{
    public int Id;
    public int PosIndex;
    public int Level;
    public bool Dirty;

    public int LeftEatCount;
    public int RightEatCount;

    public UTable()
    {
        Level = 1;
        Dirty = false;
        LeftEatCount = 0;
        RightEatCount = 0;
    }

    /// <summary>
    /// Stool 0 counts as left and 1 as right; any other index adds nothing but still runs the
    /// check. Example: with left at 6 and right at 5, the right stool eats, both reach 6, the
    /// counts reset and the table turns dirty.
    /// </summary>
    public void EatFood(int stool_index)
    {
        if (stool_index == 0)
        {
            LeftEatCount++;
        }
        else if (stool_index == 1)
        {
            RightEatCount++;
        }
        // A busier side keeps counting past 6 until the other side catches up.
        if (LeftEatCount >= Const.EAT_MAX_COUNT && RightEatCount >= Const.EAT_MAX_COUNT)
        {
            LeftEatCount = 0;
            RightEatCount = 0;
            Dirty = true;
        }
    }

    /// <summary>
    /// Also zeroes both counts, so a table cleared early starts a fresh cycle of 6 meals per stool.
    /// </summary>
    public void ClearTable()
    {
        Dirty = false;
        LeftEatCount = 0;
        RightEatCount = 0;
    }
}

[Serializable]
public class UVideo
{
    public bool withdrawIsShow;
    public bool upLvIsShow;
    public bool menuIsShow;
    public long updateTime;
}

[Serializable]
public class UVisitor
{
    public int Id;
    public int Level;

    public UVisitor()
    {
        Level = 1;
    }
}
