/*
 * When CreateLocalNotifications runs, it schedules local notifications. These are an optional
 * debug pair, a challenge reminder on day 1 and on each configured later day, and idle reminders
 * at a fixed time of day. Idle reminders are collected in a MiderelNotificationCollection that
 * keeps one message per day offset. OnIdleNotificationCreate subscribers may then add or replace
 * entries before each surviving entry becomes a notification. RandomTextSelector supplies message
 * text from shuffled localisation ids so notifications of one kind vary.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SoldaTo;

public class MiderelNotificationData
{
    public int priority;
    public string message;
    public int dayOffset;
}

public class MiderelNotificationCollection
{
    List<MiderelNotificationData> m_Data = new List<MiderelNotificationData>();

    public MiderelNotificationData this[int lIndex]
    {
        get{
            return m_Data[lIndex];
        }
    }

    public int Count
    {
        get
        {
            return m_Data.Count;
        }
    }

    public MiderelNotificationData[] GetArray()
    {
        return m_Data.ToArray();
    }

    /// <summary>
    /// Keeps at most one entry per dayOffset. A newcomer for a taken day replaces the entry, in the
    /// same list position, only when its priority is strictly higher; otherwise it is discarded,
    /// and a new day is appended. Returns true in every case. For example, day 3 at priority -1 is
    /// replaced by day 3 at priority 0, and a second priority-0 entry for day 3 is ignored.
    /// </summary>
    public bool TryAdd(MiderelNotificationData lData)
    {
        for (int i = 0; i < m_Data.Count;i ++)
        {
            if (m_Data[i].dayOffset == lData.dayOffset)
            {
                if (m_Data[i].priority < lData.priority)
                {
                    m_Data[i] = lData;
                    return true;
                }
                return true;
            }
        }
        m_Data.Add(lData);
        return true;
    }
}

public class MiderelNotificationMgr : NotificationMgr<MiderelNotificationMgr>
{
    [Tooltip("When enabled, the app will create an extra local push notification on minimise that will fire in one minute for testing")]
    public bool debugNotification = false;
    /// <summary>
    /// Subscribers receive the idle collection and the idle time. Built-in idle entries use
    /// priority -1, so anything they add with priority 0 or more takes over that day.
    /// </summary>
    public delegate void AddNotifications(MiderelNotificationCollection collection, int localTimeHour, int localTimeMinutes);
    public event AddNotifications OnIdleNotificationCreate;

    [System.Serializable]
    class IdleNotificationData
    {
        [Tooltip("Days after idle to repeat the idle notification")]
        public int[] days;
        [UILocalisation]
        public string[] textIds;
    }

    [Header("~ Idle Notification ~")]
    [Tooltip("In 24 hour format")]
    public int idleHour = 8;
    public int idleMinute = 55;
    [Header("~ Idle Notification ~")]
    [SerializeField] bool m_enableIdleNotifications = true;
    [SerializeField] IdleNotificationData[] idleNotificationData;

    [Header("~ Daily Challenge Notification ~")]
    [Tooltip("Days after day 1 of being idel to repeat the daily challenge notification. NOTE it will always do it for day 0 and day 1")]
    public int[] challengeDays = new int[] { 2,3 };
    [Tooltip("In 24 hour format")]
    public int challengeHour = 20;
    public int challengeMinute;
    [UILocalisation]
    public string[] dailyChallengeTextIds;

    protected override void Start ()
    {
        base.Start();

        MoonBug.AddToggle(-1, "Debug Local Notifications", debugNotification, (bool newState) =>
        {
            debugNotification = newState;
        });

        GameController.Instance.PauseCallback += ApplicationPause;
    }

    protected override void CreateLocalNotifications()
    {
        Debug.Log("[LocalNotifications] Adding notifications");

        if (debugNotification)
        {
            // Queue test notification
            int notificationId = CreateUniqueNotificationId();
            // Both test times use the current hour and add one more minute when past second 45; at
            // 10:30:50 they target 10:32 and 10:33.
            CreateNotification(
                            "1 MINUTE TEST NOTIFICATION!",                                                  // message
                            0,
                            System.DateTime.Now.Hour,                                      // hours
                            System.DateTime.Now.Minute + 1 + (System.DateTime.Now.Second > 45 ? 1 : 0),   // minutes
                            CreateUniqueNotificationId());

            CreateNotification(
                                "2 MINUTE TEST NOTIFICATION!",                                                  // message
                                0,
                                System.DateTime.Now.Hour,                                      // hours
                                System.DateTime.Now.Minute + 2 + (System.DateTime.Now.Second > 45 ? 1 : 0),   // minutes
                                CreateUniqueNotificationId());

        }

        //
        // Build Challenge Notifications
        //
        RandomTextSelector challengeText = new RandomTextSelector(dailyChallengeTextIds);
        // One selector serves every challenge notification, so texts do not repeat until all ids
        // are used. This day-1 notification is always created, and challengeDays entries of 1 or
        // less are logged as errors and skipped.
        CreateNotification(
            challengeText.GetNextTextLocalised(),                                  // message
            1,
            challengeHour,                                              // hours
            challengeMinute,                                       // minutes
            CreateUniqueNotificationId());                                          // id

        for (int i = 0; i < challengeDays.Length; i++)
        {
            if(challengeDays[i] <= 1)
            {
                Debug.LogError("[LocalNotifications] The data in LocalNotificationMgr should not have day 0 or day 1 included for Challenge days, as these are included by default.");
            }else{
                CreateNotification(
                    challengeText.GetNextTextLocalised(),                                  // message
                    challengeDays[i],
                    challengeHour,                                              // hours
                    challengeMinute,                                       // minutes
                    CreateUniqueNotificationId());                                          // id
            }
        }

        // Build Idel Notifications
        if (m_enableIdleNotifications)
        {
            CreateIdleMessages();
        }
    }

    [ContextMenu("Create Local Notifications")]
    public void DebugCreateLocalNotifications()
    {
        CreateLocalNotifications();
    }

    /// <summary>
    /// Groups are added in inspector order with equal priority -1, so when two groups list the same
    /// day the earlier group's message is kept. The event runs after these entries are in place and
    /// before any notification is created. Every entry then fires at idleHour:idleMinute on its own
    /// day offset.
    /// </summary>
    void CreateIdleMessages()
    {
        MiderelNotificationCollection collection = new MiderelNotificationCollection();
        for (int i = 0;i < idleNotificationData.Length;i ++)
        {
            var data = idleNotificationData[i];
            RandomTextSelector idleText = new RandomTextSelector(data.textIds);
            for (int j = 0;j < data.days.Length;j++)
            {
                collection.TryAdd(new MiderelNotificationData()
                {
                    message = idleText.GetNextTextLocalised(),
                    dayOffset = data.days[j],
                    priority = -1
                });
            }
        }

        if (OnIdleNotificationCreate != null)
        {
            OnIdleNotificationCreate.Invoke(collection, idleHour, idleMinute);
        }

        for (int i = 0; i < collection.Count; i++)
        {
            CreateNotification(
                collection[i].message,                                  // message
                collection[i].dayOffset,
                idleHour,                                              // hours
                idleMinute,                                       // minutes
                CreateUniqueNotificationId());                                          // id
        } 
    }

    public class RandomTextSelector
    {
        string[] textIds;

        /// <summary>
        /// The ids are copied before shuffling so the caller's array, such as an inspector list,
        /// keeps its order.
        /// </summary>
        public RandomTextSelector(string[] pTextIds)
        {
            textIds = new string[pTextIds.Length];
            System.Array.Copy(pTextIds, textIds, pTextIds.Length);
            Random_Shuffle.Shuffle(textIds);
            id = 0;
        }

        int id = 0;
        /// <summary>
        /// Returns null when there are no ids. Otherwise it hands out each id once per round and
        /// reshuffles when a round is used up, so with three ids the fourth call starts a new
        /// shuffled round.
        /// </summary>
        public string GetNextTextId()
        {
            if (textIds.Length == 0)
                return null;
      
            if(id >= textIds.Length)
            {
                id = 0;
                Random_Shuffle.Shuffle(textIds);
            }
            return textIds[id++];
        }

        public string GetNextTextLocalised()
        {
            string textId = GetNextTextId();
            // An empty selector passes null through instead of looking it up.
            if (textId == null)
                return null;

            return ZenveVio.Singleton<ZenveVio.LocalisationManager>.Instance.GetLocalisation(textId);
        }
    }
}
