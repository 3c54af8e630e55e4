/*
 * Keeps one static instance per panel type T, set by the first Awake or found on demand by asking
 * the UI singleton for the panel named after T and taking its component of that name; the first
 * instance's object survives scene loads.
 */
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class SingletonUIPanel<T> : MonoBehaviour where T : class
{
	private static T m_Instance;
	public static T Instance
	{
		get
		{
			// The cast sends the check through Unity's null comparison, so a destroyed panel also
			// counts as missing and triggers a new lookup.
			if ((m_Instance as UnityEngine.Object) == null)
			{
				UIPanel u = SingletonMonoBehaviour<UI>.Instance.GetPanel(typeof(T).Name);
				
				if (u != null)
				{
					m_Instance = u.GetComponent(typeof(T).Name) as T;
				}
			}
			
			return m_Instance;
		}
	}

	protected GameObject m_GameObject;
	protected Transform m_Transform;

	public virtual void Awake()
	{
		
		if((m_Instance as UnityEngine.Object) != null && this as T  != m_Instance)
		{
			Debug.LogWarning(string.Format("[Singleton]{0}.Awake DEFINED", GetType().Name));
			return;
		}
		
		m_Instance = this as T;
		m_Transform = this.transform;
		m_GameObject = this.gameObject;

		DontDestroyOnLoad(this.gameObject);
	}
	
	public void Show()
	{
        m_GameObject.SetActive(true);
	}
	
	public void Hide()
	{
        m_GameObject.SetActive(false);
	}
}
