//Uncomment to turn debug logging on / off for this script.
#define MESSAGE_MGR_LOG

using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;
using Boomlagoon.JSON;
using UnityEngine.Serialization;
using System.Text;


namespace MessageScreens
{
	#region Interfaces & Enum
	/// <summary>
	/// Queues messages by type and picks one at a time for a space, in MessagePriorities order. A
	/// picked message stays in _activeMessages until its panel is disabled, and Update presents
	/// nothing while any message is active. The time a panel closes is saved in the user's settings
	/// and read back later for the display blackout.
	/// </summary>
	public class MessageManager : SingletonMonoBehaviour<MessageManager>
	{
		/// <summary>
		/// Ties one message type to one presentation space and names the panel shown there. A type
		/// may list several of these, and FindScreenData returns the first match for a space.
		/// </summary>
		[Serializable]
		public class ScreenData
		{
			public bool enabled;

			//Where are we allowed to show this message? What space do we belong to
			public string presentationSpaceName;

			//What screen do we belong to, this is the panel name we'll be looking for when presenting this message.
			public string messagePanelName;

			//How long before we start to display the message?
			public float showDelay;

			//Apply the firstShownRun/hours/displayblackout conditions to show this on first visit to the space?
			public bool showOnFirstVisit = true;
		}
		#endregion

		#region  MessageSpace related

		/// <summary>
		/// Configured limit for one space. MessageSpaceModel keeps a reference to this same object,
		/// so a server override of m_MaxMessagesPerSpace changes the limit the model checks.
		/// </summary>
		[Serializable]
		public class MessageSpaceData
		{
			[Tooltip("This can be a UI Panel name which would be triggered automatically when that panel shows, or a space name that is manually requested by code")]
			public string m_SpaceName;

			[Tooltip("How many times this can appear in the space before the space's max message counters are reset.")]
			public int m_MaxMessagesPerSpace;
		}

		/// <summary>
		/// Runtime counters for one space. m_MessageCount counts messages shown since the last
		/// visit; m_VisitCount counts visits and is never reset.
		/// </summary>
		public class MessageSpaceModel
		{
			MessageSpaceData m_Data;
			int m_MessageCount;
			int m_VisitCount;

			public MessageSpaceModel(MessageSpaceData lData)
			{
				m_Data = lData;
			}

			public string SpaceName
			{
				get { return m_Data.m_SpaceName; }
			}

			public int VisitCount
			{
				get { return m_VisitCount; }
			}

			/// <summary>
			/// With a limit of 0 this is true at once, so only types with ignoreMessageLimit can
			/// show. Example: with limit 2, after two OnMessageShown calls it stays true until the
			/// next OnSpaceVisited.
			/// </summary>
			public bool MaxMessageCountReached()
			{
				return m_MessageCount >= m_Data.m_MaxMessagesPerSpace;
			}


			public void OnMessageShown()
			{
				++m_MessageCount;
			}

			public void OnSpaceVisited()
			{
				++m_VisitCount;
				ResetMessageCount();
			}

			public void ResetMessageCount()
			{
				m_MessageCount = 0;
			}
		}

		public MessageSpaceData[] m_MsgSpaceData;
		/// <summary>
		/// Start builds one model per m_MsgSpaceData entry, in the same order. It is null before
		/// Start, so FindMsgSpace needs Start to have run.
		/// </summary>
		MessageSpaceModel[] m_MsgSpaces;

		public MessageSpaceData FindMsgSpaceData(string lSpaceName)
		{
			for (int i = 0; i < m_MsgSpaceData.Length; ++i)
			{
				if (m_MsgSpaceData[i].m_SpaceName == lSpaceName)
				{
					return m_MsgSpaceData[i];
				}
			}
			return null;
		}

		public MessageSpaceModel FindMsgSpace(string lSpaceName)
		{
			for (int i = 0; i < m_MsgSpaces.Length; ++i)
			{
				if (m_MsgSpaces[i].SpaceName == lSpaceName)
				{
					return m_MsgSpaces[i];
				}
			}
			return null;
		}

		/// <summary>
		/// False while server overrides still need applying. The config update handler clears it,
		/// and TryUpdateServerOverrides sets it only once the config data is non-null, so it
		/// retries on each visit until then.
		/// </summary>
		bool m_CheckedServerOverrides;

		#endregion

		#region DebugRelated and misc vars
		class DebugWindow
		{
			public int id;
			public Rect window;

			public bool show;

			public string selectedType;
		}
		/// <summary>
		/// Holds a message type name forced through TestMessage. While it is non-null,
		/// TryPrepareNextMessage looks only at that type and skips tutorial gating, and
		/// ReadyToDisplayMessage skips its timing checks.
		/// </summary>
		string debugPrioritisePanel;
		static DebugWindow debugWin = new DebugWindow();
		#endregion

		/// <summary>
		/// Set only by SetTutorialComplete. While false, only types with allowBeforeTutorial are
		/// picked, unless a debug message is pending.
		/// </summary>
		bool m_TutorialComplete = false;

		public bool TutorialComplete
		{
			get { return m_TutorialComplete; }
		}

		/// <summary>
		/// A type's index in MessagePriorities is its priority, with lower indexes first.
		/// displayBlackout and firstShownHours are hours, firstShownRuns is compared with the
		/// NumberOfRuns setting, and removeIfNotReady drops a queued message that fails
		/// ReadyToDisplayMessage.
		/// </summary>
		[System.Serializable]
		public class MessageTypeData
		{
			public string typeName;
			public float displayBlackout;
			public bool removeIfNotReady;
			public bool allowBeforeTutorial;
			public float firstShownHours;
			public float firstShownRuns;
			public bool disabled;
			public bool ignoreMessageLimit;

			public List<ScreenData> screenData = new List<ScreenData>();

			public override string ToString()
			{
				return "{MessageTypeData:" + typeName + "}";
			}

			/// <summary>
			/// Disabled entries are considered only with includeDisabled, which the server override
			/// path uses so it can switch entries back on.
			/// </summary>
			public ScreenData FindScreenData(string spaceName, bool includeDisabled = false)
			{
				for (int i = 0; i < screenData.Count; ++i)
				{
					if (screenData[i].enabled == true || includeDisabled)
					{
						if (screenData[i].presentationSpaceName == spaceName)
						{
							return screenData[i];
						}
					}
				}

				return null;
			}
		}

		/// <summary>
		/// One queued or active instance of a type. messagePanelName stays null until
		/// TryPrepareNextMessage chooses a space, and messageData is the payload panels receive
		/// through MessageSetup.
		/// </summary>
		public class MessageData
		{
			public string messageTypeName;
			public string messagePanelName;

			public object messageData;

			MessageTypeData _messagePriorityRef;

			/// <summary>
			/// Looked up by type name on first use and then cached; it stays null for an unknown
			/// name. Server overrides keep the same MessageTypeData objects, so a cached reference
			/// stays current.
			/// </summary>
			public MessageTypeData messagePriorityRef
			{
				get
				{
					if (_messagePriorityRef == null)
					{
						_messagePriorityRef = MessageManager.Instance.LookupMessagePriority(messageTypeName);
					}
					return _messagePriorityRef;
				}

				set { _messagePriorityRef = value; }
			}


			/// <summary>
			/// Walks up from the panel named by messagePanelName, so it needs the name set by
			/// TryPrepareNextMessage. It logs and returns null if the panel is not found.
			/// </summary>
			public UIScreen GetUIScreen()
			{
				UIPanel panel = UI.Instance.GetPanel(messagePanelName);
				if (panel)
					return panel.GetComponentInParent<UIScreen>();

				Debug.LogError("[MessageMgr] Expected to find UIScreen for message:" + messagePanelName);
				return null;
			}

			public override string ToString()
			{
				return "{MessageData:" + messageTypeName + "}";
			}
		}

		/// <summary>
		/// At most one pending message per type name, because CreateMessage skips duplicates. Queue
		/// order does not decide what shows; MessagePriorities order does.
		/// </summary>
		private
		List<MessageData> _messageQueue = new List<MessageData>();

		private
		List<MessageData> _activeMessages = new List<MessageData>();

		/// <summary>
		/// List order is the display priority. TryUpdateServerOverrides replaces the list with one
		/// in the server's order.
		/// </summary>
		[FormerlySerializedAs("MessageTypes")]
		public List<MessageTypeData> MessagePriorities;

		#region The SingletonMonoBehaviour Methods

		/// <summary>
		/// Hooks the panel events, builds the space models, arranges for server overrides to be
		/// re-applied, and logs any configured panel name the UI cannot find.
		/// </summary>
		public void Start()
		{
			//We assume this will exist in this scene before us, load scene early.
			UI.Instance.OnPanelEnabled += UIPanelEnabled;
			UI.Instance.OnPanelDisabled += UIPanelDisabled;

			CreateMessageSpacesFromData();

			// Only the flag is cleared here; the new server data is applied on the next
			// MarkSpaceAsVisited.
			HTR2GlobalConfig.Instance.OnValuesUpdated += () =>
			{
				m_CheckedServerOverrides = false;
				DebugLog("[MessageMgr] Updated values from server pending.");
			};

			//Validate the message types on Start.
			for (int i = 0; i < MessagePriorities.Count; ++i)
			{
				MessageTypeData msgData = MessagePriorities[i];
				for (int j = 0; j < msgData.screenData.Count; ++j)
				{
					ScreenData screenData = msgData.screenData[j];
					if (!string.IsNullOrEmpty(screenData.messagePanelName))
					{
						if (UI.Instance.GetPanel(screenData.messagePanelName) == null)
						{
							Debug.LogError(string.Format("[MessageMgr] Could not find message panel with name: {0} for space: {1} in messageType:{2}", screenData.messagePanelName, screenData.presentationSpaceName, msgData.typeName));
						}
					}
				}
			}
		}
		#endregion

		void CreateMessageSpacesFromData()
		{
			m_MsgSpaces = new MessageSpaceModel[m_MsgSpaceData.Length];
			for (int i = 0; i < m_MsgSpaceData.Length; ++i)
			{
				m_MsgSpaces[i] = new MessageSpaceModel(m_MsgSpaceData[i]);
			}
		}

		/// <summary>
		/// When the panel of an active message closes, stores the current time as milliseconds
		/// since the Unix epoch in setting MM_&lt;type&gt;, which ReadyToDisplayMessage reads for
		/// the blackout. The loop runs backwards so RemoveAt does not skip entries. Emptying the
		/// list lets Update present the next message.
		/// </summary>
		void UIPanelDisabled(UIPanel pPanel)
		{
			for (int i = _activeMessages.Count; --i >= 0; )
			{
				if (_activeMessages[i].messagePanelName == pPanel.name)
				{
					User.Instance.SetSetting("MM_" + _activeMessages[i].messageTypeName,
					(long)DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds);
					_activeMessages.RemoveAt(i);
				}
			}
		}

		void UIPanelEnabled(UIPanel pPanel)
		{
		}

		public void CreateMessage(string pMessageTypeName)
		{
			CreateMessage(pMessageTypeName, null);
		}

		/// <summary>
		/// Unknown type names are dropped with an error. Panels of enabled screens get MessageSetup
		/// before the duplicate check, so a repeat call re-runs setup with the new MessageData even
		/// though the queue keeps the earlier entry.
		/// </summary>
		public void CreateMessage(string pMessageTypeName, System.Object pMessageData)
		{
			MessageTypeData msgType = MessagePriorities.Find(t => t.typeName == pMessageTypeName);
			if (msgType == null)
			{
				Debug.LogError("[MessageManager] Unknown messageType: " + pMessageTypeName);
				return;
			}

			MessageData msg = new MessageData()
			{
				messageTypeName = pMessageTypeName,
				messageData = pMessageData
			};

			for (int i = 0; i < msgType.screenData.Count; ++i)
			{
				//Pre-setup the panel with the message data if we're enabled.
				if (msgType.screenData[i].enabled == true)
				{
					if (!string.IsNullOrEmpty(msgType.screenData[i].messagePanelName))
					{
						IMessage msgInterface = GetMessageInterface(msgType.screenData[i].messagePanelName);
						if (msgInterface != null)
							msgInterface.MessageSetup(msg);

					}
					else
					{
						Debug.LogError(string.Format("[MessageMgr] Expected non-empty messagepanel name in ScreenData for space: {0} for messageType: {1}", 
						                             msgType.screenData[i].presentationSpaceName,
						                             msgType.typeName));	
					}
				}
			}

			//Add message to queue if not existing.
			foreach (MessageData data in _messageQueue)
			{
				if (data.messageTypeName == pMessageTypeName)
					return;
			}

			_messageQueue.Add(msg);
		}

		public bool IsDebugMessagePending
		{
			get { return debugPrioritisePanel != null; }
		}

		/// <summary>
		/// Runs every frame. It presents a message only when none is active, the queue is non-empty
		/// and the top screen is a message space that allows messages; the space name comes from
		/// that screen.
		/// </summary>
		public void Update()
		{
			//Do not present any message if there's an active message.
			if (_activeMessages.Count > 0)
				return;

			if (_messageQueue.Count == 0)
				return;

			if (UIScreenBase.TopScreen == null)
				return;

			IMessageManagerSpace msgSpace = UIScreenBase.TopScreen as IMessageManagerSpace;
			if (msgSpace == null)
				return;

			if (!msgSpace.AllowMessageManagerMessages)
				return;

			TryShowMessage(msgSpace.MessageManagerSpaceName);
		}

		/// <summary>
		/// Prepares a message for a known space and shows its screen, either at once or after
		/// showDelay through DelayedShowPanelCallback. The message is already active, so nothing
		/// else is picked during the delay. It returns true even when showing is delayed, and an
		/// unknown space returns false without logging.
		/// </summary>
		public bool TryShowMessage(string lSpaceName)
		{
			MessageSpaceModel msgSpace = FindMsgSpace(lSpaceName);
			MessageData lMsgData;
			if (msgSpace != null && TryPrepareNextMessage(msgSpace, out lMsgData))
			{
				// Never null here, because TryPrepareNextMessage picked the message with the same
				// lookup for this space.
				ScreenData screenData = lMsgData.messagePriorityRef.FindScreenData(lSpaceName);
				if (screenData.showDelay > 0)
					this.InvokeFF("DelayedShowPanelCallback", screenData.showDelay, lMsgData);
				else
					lMsgData.GetUIScreen().ShowMenu();

				return true;
			}

			return false;
		}

		/// <summary>
		/// Makes the same selection as TryShowMessage, but hands the screen to the caller and does
		/// not apply showDelay.
		/// </summary>
		public bool TryPrepareNextMessageScreen(String messageSpaceName, out UIScreen screenToShow)
		{
			MessageSpaceModel msgSpace = FindMsgSpace(messageSpaceName);
			if (msgSpace == null)
			{
				Debug.LogError("[MessageMgr] Unknown message space name:" + messageSpaceName);
				screenToShow = null;
				return false;
			}
			
			MessageData lMsgData;
			if (TryPrepareNextMessage(msgSpace, out lMsgData))
			{
				screenToShow = lMsgData.GetUIScreen();
				return true;
			}

			screenToShow = null;
			return false;
		}

		/// <summary>
		/// Walks MessagePriorities from index 0. For each type that is allowed here and enabled for
		/// this space, it scans the queue for that type, and the first ready message moves to
		/// _activeMessages. Example: with priorities [A, B], queue [B, A] and both ready, A is
		/// chosen because the outer loop runs over priorities.
		/// </summary>
		bool TryPrepareNextMessage(MessageSpaceModel lMessageSpace, out MessageData messageData)
		{
			if (_messageQueue.Count > 0)
			{
				int lPriorityStart = 0;
				int lPriorityEnd = MessagePriorities.Count;

				//If we're forcing a message, only look for that type.
				if (IsDebugMessagePending)
				{
					// Narrows the range to the forced type. If that name is not in the list,
					// forcing is cancelled and the full range is searched.
					lPriorityStart = MessagePriorities.FindIndex(t => t.typeName == debugPrioritisePanel);
					if (lPriorityStart != -1)
					{
						lPriorityEnd = lPriorityStart + 1;
					}
					else
					{
						lPriorityStart = 0;
						debugPrioritisePanel = null;
					}
				}

				//Skip processing lower priority messages if there's a high priority one pending.
				for (int i = lPriorityStart; i < lPriorityEnd; ++i)
				{
					if (TutorialComplete == false && MessagePriorities[i].allowBeforeTutorial == false && !IsDebugMessagePending)
						continue;

					if (MessagePriorities[i].disabled)
						continue;

					// Null when the type has no enabled entry for this space, so the type is
					// skipped.
					ScreenData lScreenData = MessagePriorities[i].FindScreenData(lMessageSpace.SpaceName);

					if (lScreenData != null)
					{
						for (int j = 0; j < _messageQueue.Count; ++j)
						{
							messageData = _messageQueue[j];
							if (messageData.messageTypeName == MessagePriorities[i].typeName)
							{
								messageData.messagePriorityRef = MessagePriorities[i];

								// A full space skips the message but leaves it queued, unless its
								// type ignores the limit.
								if (lMessageSpace.MaxMessageCountReached() && !messageData.messagePriorityRef.ignoreMessageLimit)
									continue;

								if (ReadyToDisplayMessage(lMessageSpace, messageData, MessagePriorities[i], lScreenData))
								{
									// The panel name is set only here, and GetUIScreen and
									// UIPanelDisabled depend on it.
									messageData.messagePanelName = lScreenData.messagePanelName;
									_activeMessages.Add(messageData);
									_messageQueue.Remove(messageData);

									if (!messageData.messagePriorityRef.ignoreMessageLimit)
										lMessageSpace.OnMessageShown();

									IMessage msgInterface = GetMessageInterface(lScreenData.messagePanelName);
									if (msgInterface != null)
										msgInterface.OnMessageManagerWillShow();

									if (debugPrioritisePanel == MessagePriorities[i].typeName)
										debugPrioritisePanel = null;

									return true;
								}
								else
								{
									// Dropped rather than kept for another space. --j steps back
									// so the entry that shifted into slot j is not skipped.
									if (messageData.messagePriorityRef.removeIfNotReady)
									{
										_messageQueue.Remove(messageData);
										if (debugPrioritisePanel == MessagePriorities[i].typeName)
											debugPrioritisePanel = null;
										--j;
									}
									else
									{
										//This message is not ready for this particular space. (Might not be ready for other spaces that exist for this message)
										//Leave it in the queue so that it can be tested for when the player hits a new space.
										continue;
									}
								}
							}
						}
					}
				}
			}

			messageData = null;
			return false;
		}

		/// <summary>
		/// Unlike GetUIScreen, the search starts at the panel's parent. An unknown panel returns
		/// null.
		/// </summary>
		public UIScreen GetScreen(string panelName)
		{
			UIPanel panel = UI.Instance.GetPanel(panelName);
			if (panel == null)
				return null;

			return panel.transform.parent.GetComponentInParent<UIScreen>();
		}

		/// <summary>
		/// Runs after showDelay. It shows the screen only if the top screen is still a message
		/// space that allows messages and the type has an enabled entry for it, which may be a
		/// different space from the one it was prepared for. Otherwise the message leaves
		/// _activeMessages and is recreated, which requeues it unless its type is already queued.
		/// </summary>
		public void DelayedShowPanelCallback(MessageData msg)
		{
			if (UIScreenBase.TopScreen != null)
			{
				IMessageManagerSpace msgSpace = UIScreenBase.TopScreen as IMessageManagerSpace;
				if (msgSpace != null
					&& msgSpace.AllowMessageManagerMessages 
					&& msg.messagePriorityRef.FindScreenData(msgSpace.MessageManagerSpaceName) != null)
				{
					msg.GetUIScreen().ShowMenu();
					return;
				}
			}
			
			//Preempted or not allowed, recreate the message.
			_activeMessages.Remove(msg);
			CreateMessage(msg.messageTypeName, msg.messageData);
		}

		/// <summary>
		/// Checks, in order, the blackout since the message was last shown, minimum runs, minimum
		/// hours since first play and the first-visit rule, then asks the panel. A pending debug
		/// message skips everything except the panel's own check, and a panel with no IMessage
		/// counts as ready.
		/// </summary>
		bool ReadyToDisplayMessage(MessageSpaceModel pMsgSpace,
									 MessageData pMsg, 
									 MessageTypeData pMsgType,
									 ScreenData pScreenData)
		{
			//We don't check these things if the message is a forced debug pending one.

			if (IsDebugMessagePending == false)
			{
				long lastDisplayedTime = 0;
				User.Instance.GetSetting("MM_" + pMsg.messageTypeName, out lastDisplayedTime);

				long epochTicks = new DateTime(1970, 1, 1).Ticks;
				// The setting holds milliseconds since the Unix epoch, and multiplying by 10000
				// turns them into 100 ns ticks. A stored 0 gives 1970. Example: with a blackout of
				// 24 and the message shown 10 hours ago, 10h <= 24h, so it is not ready.
				DateTime lastDisplayed = new DateTime(lastDisplayedTime * 10000 + epochTicks, DateTimeKind.Utc);

				if (DateTime.UtcNow - lastDisplayed <= TimeSpan.FromHours(pMsgType.displayBlackout))
					return false;

				int runsTotal = 0;
				User.Instance.GetSetting("NumberOfRuns", out runsTotal);

				long firstPlayedDate = 0;
				User.Instance.GetSetting("FirstPlayedDate", out firstPlayedDate);

				// Example: firstShownHours 2 adds 7,200,000 ms to the first play date.
				long hoursToEpoch = firstPlayedDate + ((long)(pMsgType.firstShownHours * 1000f * 60.0f * 60.0f)); //in milliseconds

				long now = EvneDor.FuzzNetTime.DateTimeToEpoch(DateTime.Now); //in milliseconds

				if (runsTotal < pMsgType.firstShownRuns
					|| now < hoursToEpoch)
				{
					return false;
				}

				// MarkSpaceAsVisited counts the visit before messages are tried, so 1 means the
				// first visit and 0 means the space was never marked.
				if (pMsgSpace.VisitCount <= 1 && !pScreenData.showOnFirstVisit)
					return false;
			}

			IMessage msgInterface = GetMessageInterface(pScreenData.messagePanelName);
			if (msgInterface != null)
			{
				if (msgInterface.ReadyToDisplayMessage() == false)
					return false;
			}

			return true;
		}

		/// <summary>
		/// Looks for IMessage first on a UIScreen on the panel's parent, then on the panel's own
		/// components in their order. It logs and returns null when the panel is unknown or nothing
		/// implements IMessage; callers treat null as no setup and no veto.
		/// </summary>
		IMessage GetMessageInterface(string messagePanelName)
		{
			UIPanel uiPanel = UI.Instance.GetPanel(messagePanelName);
			if (uiPanel != null)
			{
				if (uiPanel.transform.parent)
				{
					UIScreen toplevelUIScreen = uiPanel.transform.parent.GetComponent<UIScreen>();
					if (toplevelUIScreen && toplevelUIScreen is IMessage)
						return (IMessage)toplevelUIScreen;
				}

				//If the panel isn't a child of a uiscreen, try to test the panel itself for the IMessage interface
				Component[] windowComponents = uiPanel.GetComponents<Component>(); //Added sub-screens, and MessageManagerTutorialBreak
				 
				//If the parent was null, check the top level windows game object. Used by tutorial and scmp which have an extra nested window level for panel animations.
				for (int i = 0; i < windowComponents.Length; ++i)
				{
					if (windowComponents[i] is IMessage)
						return (IMessage)windowComponents[i];
				}

				Debug.LogError("[MessageMgr] Expected to find IMessage interface implemented on UIScreen with panel: " + messagePanelName);
			}
			else
			{
				Debug.LogError("Unable to locate panel of name: " + messagePanelName);
			}

			return null;
		}

		public void SetTutorialComplete(bool lComplete)
		{
			m_TutorialComplete = lComplete;
		}

		#region Private Helpers

		MessageTypeData LookupMessagePriority(string messageTypeName)
		{
			for (int i = 0; i < MessagePriorities.Count; ++i)
			{
				if (MessagePriorities[i].typeName == messageTypeName)
				{
					return MessagePriorities[i];
				}
			}
			return null;
		}
		#endregion

		/// <summary>
		/// Counts the visit and resets the space's budget, then applies any pending server
		/// overrides, so new server values take effect at a visit boundary.
		/// </summary>
		public void MarkSpaceAsVisited(string lMsgSpaceName)
		{
			MessageSpaceModel msgSpace = FindMsgSpace(lMsgSpaceName);
			if (msgSpace != null)
				msgSpace.OnSpaceVisited();
			else
				Debug.LogError("[MessageMgr] ResetTriggerEvent Message space name is unknown:" + lMsgSpaceName);

			TryUpdateServerOverrides();
		}

		/// <summary>
		/// Space entries overwrite m_MaxMessagesPerSpace in place. Message entries rebuild
		/// MessagePriorities in the server's order, so that order becomes the priority. Types the
		/// server does not list are appended after and disabled, and server names with no local
		/// type are ignored.
		/// </summary>
		void TryUpdateServerOverrides()
		{
			if (!m_CheckedServerOverrides)
			{
				DebugLog("Updating Message Manager from server");

				Dictionary<string, System.Object> lConfig = HTR2GlobalConfig.Instance.MessageManagementData;
				if (lConfig != null)
				{
					m_CheckedServerOverrides = true;
					if (lConfig.ContainsKey("MessageSpaceData"))
					{
						//Apply server data for space name and max messages.
						List<object> lSpaceList = lConfig["MessageSpaceData"] as List<object>;
						for (int i = 0; i < lSpaceList.Count; ++i)
						{
							Dictionary<string, System.Object> dict2 = lSpaceList[i] as Dictionary<string, System.Object>;
							string lSpaceName = dict2["SpaceName"] as string;
							MessageSpaceData lData = FindMsgSpaceData(lSpaceName);
							if (lData != null)
							{
								// The float is truncated to an int. A value of 0 lets only
								// limit-ignoring types show in the space.
								lData.m_MaxMessagesPerSpace = (int)JSONDictHelper.GetAsFloat(dict2["MaxMessagesPerSpace"], 0);
							}
							else
							{
								DebugLog("UpdateServerOverrides Unknown space name could be for different client version:" + lSpaceName);
							}
						}
					}

					if (lConfig.ContainsKey("MessageData"))
					{
						List<object> messageList = lConfig["MessageData"] as List<object>;

						List<MessageTypeData> lNewMessagePriorities = new List<MessageTypeData>();
						for (int i = 0; i < messageList.Count; ++i)
						{
							Dictionary<string, System.Object> messageDict = messageList[i] as Dictionary<string, System.Object>;
							MessageTypeData lMsgType =
						 	_GetPriorityFromName(messageDict["MessageType"] as string);

							if (lMsgType != null)
							{
								if (messageDict.ContainsKey("Disabled"))
								{
									// A missing Disabled key re-enables the type.
									lMsgType.disabled = Boolean.Parse(messageDict["Disabled"].ToString());
								}
								else
									lMsgType.disabled = false;

								JSONDictHelper.SafeTryGet(messageDict, "MinHours", ref lMsgType.firstShownHours, true);
								JSONDictHelper.SafeTryGet(messageDict, "MinRuns", ref lMsgType.firstShownRuns, true);
								JSONDictHelper.SafeTryGet(messageDict, "FrequencyHours", ref lMsgType.displayBlackout, true);
								JSONDictHelper.SafeTryGet(messageDict, "AllowBeforeTutorial", ref lMsgType.allowBeforeTutorial, false);
								JSONDictHelper.SafeTryGet(messageDict, "IgnoreMessageLimit", ref lMsgType.ignoreMessageLimit, false);

								if (messageDict.ContainsKey("ScreenData"))
								{
									List<object> screenDataList = messageDict["ScreenData"] as List<object>;
									for (int j = 0; j < screenDataList.Count; ++j)
									{
										Dictionary<string, System.Object> screenDict = screenDataList[j] as Dictionary<string, System.Object>;
										string lSpaceName = screenDict["SpaceName"] as string;
										// includeDisabled lets the server switch a disabled entry
										// back on. Spaces with no local entry are skipped, because
										// no ScreenData is created here.
										ScreenData lData = lMsgType.FindScreenData(lSpaceName, true);
										if (lData != null)
										{
											JSONDictHelper.SafeTryGet(screenDict, "Enabled", ref lData.enabled, true);
											JSONDictHelper.SafeTryGet(screenDict, "ShowOnFirstVisit", ref lData.showOnFirstVisit, false);
											JSONDictHelper.SafeTryGet(screenDict, "ShowDelay", ref lData.showDelay, false);
										}
									}
								}

								lNewMessagePriorities.Add(lMsgType);
							}
						}

						// Example: with local [A, B, C] and server [C, A], the new list is [C, A,
						// B] with B disabled.
						for (int i = 0; i < MessagePriorities.Count; ++i)
						{
							if (lNewMessagePriorities.Contains(MessagePriorities[i]) == false)
							{
								MessagePriorities[i].disabled = true;
								lNewMessagePriorities.Add(MessagePriorities[i]);
							}
						}

						// The list holds the same MessageTypeData objects in a new order, so the
						// cached references of queued messages stay valid.
						this.MessagePriorities = lNewMessagePriorities;
					}
				}
			}
		}


		/// <summary>
		/// Case-insensitive, so server type names need not match the local casing.
		/// </summary>
		MessageTypeData _GetPriorityFromName(string lMessageName)
		{
			for (int i = 0; i < MessagePriorities.Count; ++i)
			{
				if (MessagePriorities[i].typeName.Equals(lMessageName, StringComparison.OrdinalIgnoreCase))
					return MessagePriorities[i];
			}

			return null;
		}

		/// <summary>
		/// A run counts toward firstShownRuns only after both the game tutorial and the purchase
		/// tutorial are complete.
		/// </summary>
		public void OnNewRunStarted()
		{
			if (SingletonMonoBehaviour<GameController>.Instance.tutorialComplete
			    && UISingletonScreen<PurchaseTutorial>.Instance.IsTutorialComplete())
			{
				int count = User.Instance.IncrementSettingCloud("NumberOfRuns", 1);
				DebugLog("NumberOfRuns incremented:" + count);
			}
			else
			{
				DebugLog("Not counting NumberOfRuns, tutorial not complete.");
			}
		}

		#region Debug Code
		[System.Diagnostics.Conditional("MESSAGE_MGR_LOG")]
		static void DebugLog(string lLog)
		{
			Debug.Log(string.Format("[MessageManager]{0}", lLog));
		}

		[System.Diagnostics.Conditional("MESSAGE_MGR_LOG")]
		static void DebugLogWarning(string lLog)
		{
			Debug.LogWarning(string.Format("[MessageManager]{0}", lLog));
		}

		[System.Diagnostics.Conditional("MESSAGE_MGR_LOG")]
		static void DebugLogError(string lLog)
		{
			Debug.LogError(string.Format("[MessageManager]{0}", lLog));
		}

		/// <summary>
		/// Forces one type to show next. It records the type in debugPrioritisePanel, hides and
		/// clears the active messages, resets the budget of the first space whose panel implements
		/// IMessage, takes that panel's test payload and queues the message for Update to pick.
		/// </summary>
		public void TestMessage(string messageType)
		{
			MessageTypeData msgData = LookupMessagePriority(messageType);

			if (IsDebugMessagePending)
				Debug.LogWarning("[MessageManager] Overriding debug prioritisePanel from:" + debugPrioritisePanel + " to " + messageType);

			debugPrioritisePanel = messageType;

			//Hide active panels of message type.
			for (int i = _activeMessages.Count; --i >= 0; )
				_activeMessages[i].GetUIScreen().HideMenu();
			_activeMessages.Clear();

			//Pre-setup message data if the panel implements IMessage
			System.Object msgData2 = null;
			IMessage msgInterface = null;
			for (int i = 0; i < msgData.screenData.Count; ++i)
			{
				msgInterface = GetMessageInterface(msgData.screenData[i].messagePanelName);
				if (msgInterface != null)
				{
					//Clear the message count for this space on a test so that we're sure we can see it.
					MessageSpaceModel testingSpace = FindMsgSpace(msgData.screenData[i].presentationSpaceName);
					if (testingSpace != null)
						testingSpace.ResetMessageCount();

					msgInterface.OnTestMessage(out msgData2);
					break;
				}

				Debug.LogError("[MessageManager] Expected Message Panel:" + msgData.screenData[i].messagePanelName + " to implement IMessage interface for message type:" + messageType);
			}

			CreateMessage(messageType, msgData2);
		}

		public void ToggleDebugWindow()
		{
		}

		/// <summary>
		/// IMGUI window body that lists every type as a button calling TestMessage and shows the
		/// queued type names. Because SelectionGrid is passed -1, it returns -1 unless a button was
		/// clicked this frame.
		/// </summary>
		void DrawDebugWindow(int pWindowId)
		{
			if (debugWin.id != pWindowId)
				return;
			GUILayout.BeginVertical("Box");
			{
				//Input based controls

				GUILayout.BeginVertical("Box");
				GUILayout.Label("- Test Message Types -");
				GUILayout.Space(4);
				string[] types = MessagePriorities.Select(type => type.typeName).ToArray();
				int chosenIdx = GUILayout.SelectionGrid(-1, types, 1);
				if (chosenIdx != -1)
				{
					TestMessage(types[chosenIdx]);
				}
				GUILayout.EndVertical();

				GUILayout.Space(4);

				GUILayout.BeginVertical("Box");
				GUILayout.Label(string.Format("- Queue: {0}-", _messageQueue.Count));
				StringBuilder messages = new StringBuilder ();
				for (int i = 0; i < _messageQueue.Count; ++i)
				{
					messages.Append(_messageQueue[i].messageTypeName);
					messages.Append(", ");
				}

				GUILayout.Label(messages.ToString());
				GUILayout.EndVertical();

				if (GUILayout.Button("Close"))
				{
					ToggleDebugWindow();
				}
			}

			GUILayout.EndVertical();
			GUI.DragWindow();
		}
		#endregion

	}
}
