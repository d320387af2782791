// The hall (scene 1) after sign-in: a visitor from spawn to payment through the frame loop.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is static: test classes run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class HallTests
{
    [Fact]
    public void Visitor_QueuesSitsOrdersIsServedAndPays_TapOnCoinsAddsGold()
    {
        LoginTests.SignInNewPlayer();

        // The first-run guide seats a visitor at stool 0; the first spawned one queues and takes stool 1.
        var visitors = HallCtrl.Instance.visitorManage;
        Engine.RunSeconds(8);
        var visitor = visitors.VisitorCtrlList[1];
        Assert.Equal(1, visitor.iStoolDataIndex);
        Assert.Equal(VisitorState.eCallMenu, visitor.eVisitorState);
        Assert.Equal(visitor.transform.position, HallCtrl.Instance.tableManage.GetTable(0).GetVisitor(1).transform.position);

        // Tapping its order bubble sends the waiter; he cooks, serves, and the visitor eats and pays.
        Engine.Execute("tap HallCtrl/DialogMenu/DialogMenu_1", TextWriter.Null);
        Engine.RunSeconds(1);
        Assert.Equal(StaffState.eBusy, HallCtrl.Instance.staffManage.StaffCtrlList[0].eStaffState);
        Engine.RunSeconds(29);
        var coins = GameObject.Find("HallCtrl/PayMange/Pay/Pay_1").GetComponentsInChildren<PayCtrl>();
        Assert.Equal(10, coins.Single().iGold);

        float gold = PlayerInfo.Instance.gold;
        Engine.Execute("tap HallCtrl/PayMange/Pay/Pay_1/PayPrefab(Clone)", TextWriter.Null);
        Engine.RunSeconds(2);
        Assert.Equal(gold + 10, PlayerInfo.Instance.gold);
        Assert.Empty(GameObject.Find("HallCtrl/PayMange/Pay/Pay_1").GetComponentsInChildren<PayCtrl>());
    }

    [Fact]
    public void ItemPopup_BuysSecondTable_OnlyWithEnoughGold_AndTheHallSetsItUp()
    {
        LoginTests.SignInNewPlayer();
        var level = TableManager.Instance.GetPItemLevelData().Single(p => p.item_id == 102 && p.level == 1);
        SingletonForMono<UIManager>.Instance.OpenWndBy("ItemPopupWnd").GetComponent<UI_ItemPopupLogic>().showDecorate_popup(0, level);

        Engine.Execute("click Canvas/RootC/ItemPopupWnd/m_decorate_popup/buy", TextWriter.Null);
        Engine.RunSeconds(1);
        Assert.Equal("金币不足！", LoginTests.Tip());
        Assert.Single(HallCtrl.Instance.tableManage.TableCtrlList);

        PlayerInfo.Instance.addGold(level.unlock_gold);
        Engine.RunSeconds(3);
        Engine.Execute("click Canvas/RootC/ItemPopupWnd/m_decorate_popup/buy", TextWriter.Null);
        Engine.RunSeconds(2);
        Assert.Equal(0, PlayerInfo.Instance.gold);
        Assert.Equal(1, PlayerInfo.Instance.getUseItem(102).level);
        Assert.Equal(2, HallCtrl.Instance.tableManage.TableCtrlList.Count);
        Assert.True(GameObject.Find("HallCtrl/Table/Table_1/Table").activeInHierarchy);
        Assert.Equal(4, HallCtrl.Instance.tableManage.StoolDataList.Count);
    }
}
