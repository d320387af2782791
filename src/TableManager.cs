/*
 * Holds one TableData table for each of fifteen config record types and serves them to the rest of
 * the game. The constructor only picks up each table's shared TableData<T>.Instance, and
 * LoadTableData later fills every table from its named cfg_ source. The getters hold no state of
 * their own: each forwards to GetDataList or GetDataByKey on the matching table. A getter
 * therefore sees whatever that table holds at the time of the call, so data is there only after
 * LoadTableData has run.
 */
using System.Collections.Generic;

public sealed class TableManager : Singleton<TableManager>
{
    //表格数据，声明为TableData<>类型
    private TableData<PConfig> mPConfigTable;
    private TableData<PMenu> mPMenuTable;
    private TableData<PMenuLevel> mPMenuLevelTable;
    private TableData<PHall> mPHallTable;
    private TableData<PHallLevel> mPHallLevelTable;
    private TableData<PItem> mPItemTable;
    private TableData<PItemLevel> mPItemLevelTable;
    private TableData<PItemCate> mPItemCateTable;
    private TableData<PStaff> mPStaffTable;
    private TableData<PStaffLevel> mPStaffLevelTable;
    private TableData<PMammon> mPMammonTable;
    private TableData<PVisitor> mPVisitorTable;
    private TableData<PExchange> mPExchangeTable;
    private TableData<PTarget> mPTargetTable;
    private TableData<PSpeak> mPSpeakTable;

    /// <summary>
    /// Takes each table from TableData&lt;T&gt;.Instance rather than constructing one, and loads
    /// nothing yet. Code elsewhere that uses the same TableData&lt;T&gt;.Instance therefore works
    /// with the same table object.
    /// </summary>
    public TableManager()
    {
        //创建数据对象
        mPConfigTable = TableData<PConfig>.Instance;
        mPMenuTable = TableData<PMenu>.Instance;
        mPMenuLevelTable = TableData<PMenuLevel>.Instance;
        mPHallTable = TableData<PHall>.Instance;
        mPHallLevelTable = TableData<PHallLevel>.Instance;
        mPItemTable = TableData<PItem>.Instance;
        mPItemLevelTable = TableData<PItemLevel>.Instance;
        mPItemCateTable = TableData<PItemCate>.Instance;
        mPStaffTable = TableData<PStaff>.Instance;
        mPStaffLevelTable = TableData<PStaffLevel>.Instance;
        mPMammonTable = TableData<PMammon>.Instance;
        mPVisitorTable = TableData<PVisitor>.Instance;
        mPExchangeTable = TableData<PExchange>.Instance;
        mPTargetTable = TableData<PTarget>.Instance;
        mPSpeakTable = TableData<PSpeak>.Instance;
    }

    /// <summary>
    /// Loads the fifteen tables one after another. The string passed for each one is the only link
    /// between a record type and its source, so renaming a source means changing it here. A new
    /// record type needs a field, a line in the constructor, a line here and its two getters.
    /// </summary>
    public void LoadTableData()
    {
        //加载数据
        mPConfigTable.LoadData("cfg_pconfig");
        mPMenuTable.LoadData("cfg_pmenu");
        mPMenuLevelTable.LoadData("cfg_pmenulevel");
        mPHallTable.LoadData("cfg_phall");
        mPHallLevelTable.LoadData("cfg_phalllevel");
        mPItemTable.LoadData("cfg_pitem");
        mPItemLevelTable.LoadData("cfg_pitemlevel");
        mPItemCateTable.LoadData("cfg_pitemcate");
        mPStaffTable.LoadData("cfg_pstaff");
        mPStaffLevelTable.LoadData("cfg_pstafflevel");
        mPMammonTable.LoadData("cfg_pmammon");
        mPVisitorTable.LoadData("cfg_pvisitor");
        mPExchangeTable.LoadData("cfg_pexchange");
        mPTargetTable.LoadData("cfg_ptarget");
        mPSpeakTable.LoadData("cfg_pspeak");
    }

    //获得每张表的完整数据，比如：GetXXXData() {return xxxTable.GetDataList();
    public List<PConfig> GetPConfigData() { return mPConfigTable.GetDataList(); }
    public List<PMenu> GetPMenuData() { return mPMenuTable.GetDataList(); }
    public List<PMenuLevel> GetPMenuLevelData() { return mPMenuLevelTable.GetDataList(); }
    public List<PHall> GetPHallData() { return mPHallTable.GetDataList(); }
    public List<PHallLevel> GetPHallLevelData() { return mPHallLevelTable.GetDataList(); }
    public List<PItem> GetPItemData() { return mPItemTable.GetDataList(); }
    public List<PItemLevel> GetPItemLevelData() { return mPItemLevelTable.GetDataList(); }
    public List<PItemCate> GetPItemCateData() { return mPItemCateTable.GetDataList(); }
    public List<PStaff> GetPStaffData() { return mPStaffTable.GetDataList(); }
    public List<PStaffLevel> GetPStaffLevelData() { return mPStaffLevelTable.GetDataList(); }
    public List<PMammon> GetPMammonData() { return mPMammonTable.GetDataList(); }
    public List<PVisitor> GetPVisitorData() { return mPVisitorTable.GetDataList(); }
    public List<PExchange> GetPExchangeData() { return mPExchangeTable.GetDataList(); }
    public List<PTarget> GetPTargetData() { return mPTargetTable.GetDataList(); }
    public List<PSpeak> GetPSpeakData() { return mPSpeakTable.GetDataList(); }

    //根据id获得每张表的数据
    public PConfig GetPConfigByKey(int id) { return mPConfigTable.GetDataByKey(id); }
    public PMenu GetPMenuByKey(int id) { return mPMenuTable.GetDataByKey(id); }
    public PMenuLevel GetPMenuLevelByKey(int id) { return mPMenuLevelTable.GetDataByKey(id); }
    public PHall GetPHallByKey(int id) { return mPHallTable.GetDataByKey(id); }
    public PHallLevel GetPHallLevelByKey(int id) { return mPHallLevelTable.GetDataByKey(id); }
    public PItem GetPItemByKey(int id) { return mPItemTable.GetDataByKey(id); }
    public PItemLevel GetPItemLevelByKey(int id) { return mPItemLevelTable.GetDataByKey(id); }
    public PItemCate GetPItemCateByKey(int id) { return mPItemCateTable.GetDataByKey(id); }
    public PStaff GetPStaffByKey(int id) { return mPStaffTable.GetDataByKey(id); }
    public PStaffLevel GetPStaffLevelByKey(int id) { return mPStaffLevelTable.GetDataByKey(id); }
    public PMammon GetPMammonByKey(int id) { return mPMammonTable.GetDataByKey(id); }
    public PVisitor GetPVisitorByKey(int id) { return mPVisitorTable.GetDataByKey(id); }
    public PExchange GetPExchangeByKey(int id) { return mPExchangeTable.GetDataByKey(id); }
    public PTarget GetPTargetByKey(int id) { return mPTargetTable.GetDataByKey(id); }
    public PSpeak GetPSpeakByKey(int id) { return mPSpeakTable.GetDataByKey(id); }
}
