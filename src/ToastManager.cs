using UnityEngine;
using System.Collections.Generic;

public class ToastManager : SingletonMonoBehaviour<ToastManager>
{
	public enum eToastType
	{
		None = -1,
		Game,
		Frontend
	}

	[HeaderAttribute("~Setup~")]
	public GameObject m_gameToastPrefab;

	[HeaderAttribute("~Sound~")]
	public AudioPoolClip m_toastIn;
	public AudioPoolClip m_toastOut;

	[HeaderAttribute("~Internal~")]
	[SerializeField] private List<ToastMessageData> m_messageQueue;
	[SerializeField] private eToastType m_activeType;
	private ToastMessageData 			m_activeData;
	private System.Action				m_activeCallback;
	[HideInInspector] public ToastInstance m_ToastInstance;
	public float 						m_visibleTime = 3f;

	public void Start() {
		UIPanel panel = UI.Instance.GetPanel("ToastMessage");
		m_ToastInstance = new ToastInstance(panel.gameObject, ToastAnimFinished);
		m_messageQueue = new List<ToastMessageData>();
		m_activeType = eToastType.None;
	}
	
	public void QueueToast(ToastMessageData pData)
	{
		m_messageQueue.Add(pData);
	}
	
	public void Update()
	{
		if (GameController.Instance.isLoading){
			return;
		}
		
		if (PauseMenu.Instance != null && PauseMenu.Instance.IsScreenActive) {
			return;
		}
		
		// Toasts run only in these states, and only once the state has lasted at least a second.
		switch(GameController.Instance.state){
		case GameController.State.MainMenu:
		case GameController.State.LevelGameplay:
		case GameController.State.Result:
			if (GameController.Instance.gameStateAge < 1f) {
				return; // Don't handle toaster before these stat types are old enough.
			}
			break;
		default:
			return;
		}
		
		// Only one toast is shown at a time, and the queue waits until the active one finishes.
		if (m_activeType != eToastType.None)
		{
			return;
		}
		
		if (m_messageQueue.Count > 0)
		{
			// The queue is first in, first out.
			ToastMessageData data = m_messageQueue[0];
			m_messageQueue.RemoveAt(0);
			ShowToast(data);
		}
	}

	/// <summary>
	/// Slides the toast panel in with the data; ToastAnimFinished ends it once it has slid out.
	/// </summary>
	private void ShowToast(ToastMessageData data)
	{
		m_activeData = data;
		m_activeCallback = data.onComplete;
		m_activeType = GameController.Instance.state == GameController.State.LevelGameplay ? eToastType.Game : eToastType.Frontend;

		ToastInstance lToast = GetActiveToast();
		lToast.m_Root.SetActive(true);
		lToast.m_Toast.Set(data);
		lToast.m_Toast.Show();
		// From the start: after the last slide-out, ResetToBeginning would start at the end.
		lToast.m_Tween.tweenFactor = 0f;
		lToast.m_Tween.PlayForward();
	}
		
		// Get the current active message.
		private ToastInstance GetActiveToast()
		{
			return m_ToastInstance;
		}
		
		private void ToastAnimFinished() {
			// The tween also finishes after the slide-in. Only the finish of the slide-out ends
			// the toast.
			if (! GetActiveToast().m_Toast.isAnimatingOut()) {
				return;
			}
			
			GetActiveToast().m_Root.SetActive(false);
			m_activeType = eToastType.None;
			// The callback is cleared after it runs, so it fires at most once per toast.
			if (m_activeCallback != null) {
				m_activeCallback();
			}
			m_activeCallback = null;
			m_activeData = null;
		}

public class ToastInstance {
	public GameObject  m_Root;
	public Toaster    m_Toast;
	public UITweener m_Tween;

	EventDelegate.Callback m_FinishedCallback;

	public ToastInstance(GameObject pRoot, EventDelegate.Callback pFinishedCallback) {

		m_Root = pRoot;
		// The Toaster may sit on an inactive object. The root is then hidden until a toast is
		// shown.
		m_Toast = pRoot.GetComponentsInChildren<Toaster>(true)[0];
		pRoot.SetActive(false);

		// Only the first UITweener on the toaster's first child reports the finish.
		UITweener[] tweens = m_Toast.transform.GetChild(0).GetComponents<UITweener>();
		m_Tween = tweens[0];
		m_Tween.AddOnFinished(OnFinished);

		m_FinishedCallback = pFinishedCallback;
	}

	private void OnFinished() {
		m_Toast.UnloadTextures();
		m_FinishedCallback();
	}
}

		// Used to kill any notification that want's to be happening, on the short notice of a cacellation of all current notifications.
		public void ClearAllToasts() {

			if (m_messageQueue != null) {
				m_messageQueue.Clear();
			}

		}
}
