/*
 * Shared modal message box with either a single tick button or a yes/no button group. Each Display
 * call shows the screen, hides both groups, enables one, fills the title and body labels and
 * stores the callbacks. Tick and cross presses hide the screen before running their stored
 * callback. BackButton goes to the cross for yes/no messages and to the tick for simple ones.
 */
using System;
using UnityEngine;

public class Message : UISingletonScreen<Message>
{
	[Header("-Button Groups-")]
	public GameObject m_SimpleGroup;

	public GameObject m_YesNoGroup;

	public UISprite m_MessageIcon;

	private Action m_TickCallback;

	private Action m_CancelCallback;

	private UILabel m_TitleLabel;

	private UILabel m_MessageLabel;

	private Action m_BackButtonAction;

	protected override string m_ScreenName => "Message";

	public override void Start()
	{
		base.Start();
		// The labels are looked up by name only here, so the Display calls rely on Start having
		// already run.
		_GetLabels();
	}

	protected override void BackButton()
	{
		m_BackButtonAction();
	}

	public void DisplaySimpleMessage(string lTitle, string lMessage, Action lCallback = null, string lIcon = null)
	{
		ShowMenu();
		_DisableAllButtonSets();
		m_SimpleGroup.SetActive(value: true);
		m_TitleLabel.text = lTitle;
		m_MessageLabel.text = lMessage;
		m_TickCallback = lCallback;
		m_BackButtonAction = OnTickPressed;
		SetMessageIcon(lIcon);
	}

	public void DisplayYesNoMessage(string lTitle, string lMessage, Action lYesCallback, Action lNoCallback = null, string lIcon = null)
	{
		ShowMenu();
		_DisableAllButtonSets();
		m_YesNoGroup.SetActive(value: true);
		m_TitleLabel.text = lTitle;
		m_MessageLabel.text = lMessage;
		m_TickCallback = lYesCallback;
		m_CancelCallback = lNoCallback;
		m_BackButtonAction = OnCrossPressed;
		SetMessageIcon(lIcon);
	}

	public void DisplayConnectionRequired(Action lCallback = null, string lIcon = null)
	{
	}

	private void SetMessageIcon(string lSpriteName)
	{
		// A null or empty sprite name hides the icon.
		if (lSpriteName != null && !string.IsNullOrEmpty(lSpriteName))
		{
			UI.Instance.SetSprite(m_MessageIcon, lSpriteName);
			m_MessageIcon.gameObject.SetActive(value: true);
		}
		else
		{
			m_MessageIcon.gameObject.SetActive(value: false);
		}
	}

	public void OnTickPressed()
	{
		// Hiding first lets a callback open another message without that message being hidden
		// straight after.
		HideMenu();
		if (m_TickCallback != null)
		{
			m_TickCallback();
		}
	}

	public void OnCrossPressed()
	{
		HideMenu();
		if (m_CancelCallback != null)
		{
			m_CancelCallback();
		}
	}

	private void _GetLabels()
	{
		if (m_TitleLabel == null)
		{
			m_TitleLabel = UI.Instance.GetLabel("ManagedLabel MessageTitle");
		}
		if (m_MessageLabel == null)
		{
			m_MessageLabel = UI.Instance.GetLabel("ManagedLabel MessageMessage");
		}
	}

	private void _DisableAllButtonSets()
	{
		m_SimpleGroup.SetActive(value: false);
		m_YesNoGroup.SetActive(value: false);
	}

	/// <summary>
	/// Editor context-menu checks of both layouts; they only log the choice made.
	/// </summary>
	[ContextMenu("Test Simple Message")]
	private void TestSimpleMessage()
	{
		DisplaySimpleMessage("Test Message", "This is a big long test message. Check it all out", delegate
		{
			Debug.Log("[Message] Test Result: You selected Yes");
		});
	}

	[ContextMenu("Test YesNo Message")]
	private void TestYesNoMessage()
	{
		DisplayYesNoMessage("Test Message", "This is a big long test message. Check it all out", delegate
		{
			Debug.Log("[Message] Test Result: You selected Yes");
		}, delegate
		{
			Debug.Log("[Message] Test Result: You selected No");
		});
	}
}
