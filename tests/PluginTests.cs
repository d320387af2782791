// Plugins in the frame loop: a waiter's serving clip ends a loop (DragonBones), so it heads back
// and walks the Seeker's path to its start point.
using System;
using Pathfinding;
using UnityEngine;
using UnityEngine.Rendering;
using DragonBones;
using Xunit;

public class PluginTests
{
    [Fact]
    public void ServingLoopEnd_TellsGuestToEat_ThenWaiterWalksPathBackToStart()
    {
        // Each run starts from a reset engine, then builds a staff object with the components
        // StaffStateCtrl uses.
        Engine.Reset();
        var go = new GameObject("Staff_0");
        go.AddComponent<Seeker>();
        go.AddComponent<SortingGroup>();
        // One armature child per facing, all parented to the staff object.
        foreach (var view in new[] { "Front", "Back", "Left", "Right" })
            new GameObject(view).AddComponent<UnityArmatureComponent>().transform.SetParent(go.transform);
        var start = new GameObject("Pos_0").transform;
        start.position = new Vector3(-1, 4, 0);
        var staff = go.AddComponent<StaffStateCtrl>();
        staff.Init(2f, 0, start, 201);
        staff.iVisitorIndex = 3;
        object eater = null;
        // The handler keeps the notification's Args, and the test instance is the key that
        // UnRegisterNotify uses later.
        Singleton<ExNotify>.Instance.RegisterNotify(CLIENT_NOTIFI_ID.VISITOR_EAT_FOOD, n => eater = n.Args, this);

        staff.fsm.ChangeState(new StaffServeState());
        // At 0.8 s the serving clip is still running; by 1.2 s its loop has ended, so the state
        // has changed and the guest's index 3 has been sent.
        Engine.RunSeconds(0.8f);
        Assert.IsType<StaffServeState>(staff.fsm.CurrentState);
        Engine.RunSeconds(0.4f);
        // Unregistered before the asserts, so a failed assert doesn't leave this handler in the
        // shared ExNotify.
        Singleton<ExNotify>.Instance.UnRegisterNotify(CLIENT_NOTIFI_ID.VISITOR_EAT_FOOD, this);
        Assert.IsType<StaffTableToStartState>(staff.fsm.CurrentState);
        Assert.Equal(3, eater);

        // Steps at most 150 frames and stops as soon as the path ends, so a path that never ends
        // can't hang the test.
        for (int i = 0; i < 150 && !staff.reachedEndOfPath; i++) Engine.Step();
        Assert.True(staff.reachedEndOfPath);
        Assert.True(Vector3.Distance(go.transform.position, start.position) <= 0.1f);
    }
}
