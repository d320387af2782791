// Config tables: TableManager loads every cfg_ table from Resources/Config through TableData.
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class TableTests
{
    [Fact]
    public void LoadTableData_FillsEveryTableKeyedById()
    {
        // LoadTableData reads from this root, so it must be set before the call.
        Engine.ResourcesRoot = Path.Combine(AppContext.BaseDirectory, "Resources");
        var tables = TableManager.Instance;
        tables.LoadTableData();

        Assert.NotEmpty(tables.GetPConfigData());
        Assert.NotEmpty(tables.GetPMenuData());
        Assert.NotEmpty(tables.GetPHallData());
        Assert.NotEmpty(tables.GetPStaffData());
        Assert.NotEmpty(tables.GetPVisitorData());
        Assert.NotEmpty(tables.GetPSpeakData());
        // The config holds exactly two mammon rows.
        Assert.Equal(2, tables.GetPMammonData().Count);
        var item = tables.GetPItemData()[0];
        // The lookup returns the list's own row, not a copy, and an id with no row, such as -1,
        // gives null.
        Assert.Same(item, tables.GetPItemByKey(item.id));
        Assert.Null(tables.GetPItemByKey(-1));
    }
}
