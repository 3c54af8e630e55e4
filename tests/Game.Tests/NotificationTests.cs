using System;
using System.Collections.Generic;
using System.Reflection;
using EvneDor;
using SoldaTo;
using UnityEngine;
using Xunit;

/// <summary>
/// Local reminders: MiderelNotificationMgr registers when the connection comes up, schedules on pause through the
/// Android platform (with no device behind its bridge, so the saved list is the result), and cancels on resume.
/// </summary>
public class NotificationTests
{
    const string kSaved = "com.brivaro.localnotifications.notifications";

    public NotificationTests()
    {
        EngineLoop.Reset();
        FuzzNetStandIn.Reset();
    }

    // The started game with the scene's notification manager (idle reminders on the given days at 0:00 or 8:55) and
    // its advert helper, which the game asks on resume.
    static MiderelNotificationMgr StartNotifications(bool lMidnight, params int[][] lIdleDays)
    {
        RunTests.Game();
        new GameObject("MiderelAdverts").AddComponent<MiderelAdverts>().enabled = false;
        MiderelNotificationMgr lManager = Manager();
        lManager.dailyChallengeTextIds = new[] { "Challenge0", "Challenge1" };
        lManager.idleHour = lMidnight ? 0 : 8;
        lManager.idleMinute = lMidnight ? 0 : 55;
        Type lType = typeof(MiderelNotificationMgr).GetNestedType("IdleNotificationData", BindingFlags.NonPublic);
        Array lGroups = Array.CreateInstance(lType, lIdleDays.Length);
        for (int i = 0; i < lIdleDays.Length; i++)
        {
            object lGroup = Activator.CreateInstance(lType, true);
            lType.GetField("days").SetValue(lGroup, lIdleDays[i]);
            lType.GetField("textIds").SetValue(lGroup, new[] { "Idle" + i });
            lGroups.SetValue(lGroup, i);
        }
        lManager.Set("idleNotificationData", lGroups);
        EngineLoop.Step();
        return lManager;
    }

    // The manager as the scene holds it, with no push project ids.
    static MiderelNotificationMgr Manager()
    {
        return new GameObject("MiderelNotificationMgr").AddComponent<MiderelNotificationMgr>().Set("m_GoogleCloudMessagingProjectIds", new string[0]);
    }

    static List<NotificationData> Saved()
    {
        List<NotificationData> lSaved = new List<NotificationData>();
        foreach (object lEntry in (IList<object>)BrivaRo.MiniJSON.Json.Deserialize(PlayerPrefs.GetString(kSaved, "[]")))
        {
            NotificationData lData = new NotificationData();
            lData.FromJSON((string)lEntry);
            lSaved.Add(lData);
        }
        return lSaved;
    }

    [Fact]
    public void OnceRegistered_PauseSchedulesTheRemindersInPlayerPrefs_AndResumeCancelsThem()
    {
        MiderelNotificationMgr lManager = StartNotifications(false, new[] { 1, 3 });
        FuzzNetStandIn.SetConnected(true);
        EngineLoop.Step(3);
        Assert.True(lManager.IsRegistered);

        EngineLoop.SendApplicationMessage("OnApplicationPause", true);
        // The daily challenge on days 1, 2 and 3, and the idle reminder on days 1 and 3.
        List<NotificationData> lSaved = Saved();
        Assert.Equal(new[] { 0, 1, 2, 3, 4 }, lSaved.ConvertAll(n => n.id));
        Assert.Contains("Challenge", lSaved[0].body);
        Assert.Contains("Idle0", lSaved[4].body);
        Assert.InRange(lSaved[0].minutes, 20 * 60, 44 * 60);

        EngineLoop.SendApplicationMessage("OnApplicationPause", false);
        Assert.Empty(Saved());
    }

    [Fact]
    public void IdleReminders_KeepOnePerDay_AListenerOutranksThem_AndPastTimesAreSkipped()
    {
        MiderelNotificationMgr lManager = StartNotifications(true, new[] { 0, 1, 3 }, new[] { 3, 5 });
        lManager.challengeDays = new[] { 1, 2 };
        lManager.OnIdleNotificationCreate += (c, h, m) => c.TryAdd(new MiderelNotificationData { message = "Listener", dayOffset = 5, priority = 0 });
        FuzzNetStandIn.SetConnected(true);
        EngineLoop.Step(3);

        EngineLoop.SendApplicationMessage("OnApplicationPause", true);

        // Challenges on days 1 and 2 (a listed day 1 is a duplicate); idle day 0 at 0:00 has passed, the first group
        // keeps day 3, and the listener's entry takes day 5.
        List<string> lBodies = Saved().ConvertAll(n => n.body.Replace("MISSING TEXT - ", ""));
        Assert.Equal(5, lBodies.Count);
        Assert.Equal(new[] { "Idle0", "Idle0", "Listener" }, lBodies.GetRange(2, 3));
    }

    [Fact]
    public void Unregistered_NothingIsScheduled_QuitAddsNoSecondSet_AndTheNextSessionCancelsWhatWasLeft()
    {
        MiderelNotificationMgr lManager = StartNotifications(false, new[] { 1 });
        EngineLoop.SendApplicationMessage("OnApplicationPause", true);
        Assert.Empty(Saved());
        EngineLoop.SendApplicationMessage("OnApplicationPause", false);

        FuzzNetStandIn.SetConnected(true);
        EngineLoop.Step(3);
        EngineLoop.SendApplicationMessage("OnApplicationPause", true);
        EngineLoop.SendApplicationMessage("OnApplicationQuit");
        Assert.Equal(4, Saved().Count);

        UnityEngine.Object.Destroy(lManager.gameObject);
        EngineLoop.Step();
        Manager();
        EngineLoop.Step();
        Assert.Empty(Saved());
    }
}
