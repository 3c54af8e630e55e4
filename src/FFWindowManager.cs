/*
 * Keeps one stack of idle window objects per pool name. On Awake, the children of each configured
 * pool root are pushed, and so deactivated, under that root's name; with no pools configured, this
 * object's own children form a single pool named m_DefaultName. FFWindow pops an object on enable
 * and pushes it back on disable. WindowSettings maps a window's per-index options to child paths
 * under the popped object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

[ExecuteInEditMode]
public class FFWindowManager : SingletonMonoBehaviour<FFWindowManager>
{
	[Serializable]
	public class ObjectSettings
	{
		public string m_Name;
		public string m_Path;
	}
	
	[Serializable]
	public class WindowSettings
	{
		public Transform m_PoolRoot;
		/// <summary>
		/// Paths are relative to the popped window root, and their order must match FFWindow's
		/// m_ToggleObjects and m_SpriteObjects lists.
		/// </summary>
		public ObjectSettings[] m_GameObjects;
		public ObjectSettings[] m_SpriteObjects;
		
		/// <summary>
		/// Returns null when the index is past the configured paths or the path does not resolve.
		/// </summary>
		public GameObject FindGameObject(Transform lWindow, int lIndex)
		{
			if (lIndex < m_GameObjects.Length)
			{
				Transform child = lWindow.Find(m_GameObjects[lIndex].m_Path);
				if (child != null)
					return child.gameObject;	
			}
		
			return null;
		}	
		
		public UISprite FindSpriteObject(Transform lWindow, int lIndex)
		{
			if (lIndex < m_SpriteObjects.Length)
			{
				Transform child = lWindow.Find(m_SpriteObjects[lIndex].m_Path);
				if (child != null)
					return child.GetComponent<UISprite>();
			}
			
			return null;
		}
	}
	
	public WindowSettings[] m_WindowPools = null;
	
	[Header("Movment")]
	public AnimationCurve m_WindowMovemnt_In;
	public AnimationCurve m_WindowMovemnt_Out;

	[Header("Art Components")]
	[SerializeField]
	private string m_CloseButtonPath = String.Empty;	
	
	[Header("Audio")]
	public AudioPoolClip m_WindowAudioIn;
	public AudioPoolClip m_WindowAudioOut;

	/// <summary>
	/// Pool name to idle objects; built once by Init.
	/// </summary>
	private Dictionary<string, Stack<Transform>> m_WindowsTransformStack;
	
	private String m_DefaultName = "Window";

	public string[] WindowNameList
	{
		get
		{
			string[] nameList = m_WindowsTransformStack.Keys.ToArray();
			return nameList;
		}
	}
	
	public string CloseButtonPath {get{return m_CloseButtonPath;}}
	
	public override void Awake()
	{
		base.Awake();
	
		Init();
	}

	private void Init()
	{
		// The null guard keeps a second Awake from rebuilding the stacks and re-pushing children.
		if (m_WindowsTransformStack == null)
		{
			m_WindowsTransformStack = new Dictionary<string, Stack<Transform>>();
		
			if (m_WindowPools != null && m_WindowPools.Length > 0)
			{
				for (int i = 0; i < m_WindowPools.Length; i++)
				{
					AddPool(m_WindowPools[i].m_PoolRoot, m_WindowPools[i].m_PoolRoot.name);
					if (i == 0)
						m_DefaultName = (m_WindowPools[i].m_PoolRoot).name;
				}
			}
			else
			{
				AddPool(m_Transform, m_DefaultName);
			}
		}
	}

	private void AddPool(Transform lTransform, string lName)
	{
		if (m_WindowsTransformStack != null)
		{
			if (m_WindowsTransformStack.ContainsKey(lName) == false)
			{
				m_WindowsTransformStack.Add(lName, new Stack<Transform>());
			}
			else
			{
				// After the error, the children are still pushed into the existing stack of that
				// name.
				Debug.LogError("Duplicate Window Name: " + lName);
			}

			for (int i = 0; i < lTransform.childCount; i++)
				PushWindow(lName, lTransform.GetChild(i));
		}
	}
	
	public Transform PopWindow(string lName, Transform lParent)
	{
		// Stacks are last-in first-out, so the most recently returned object is reused first.
		if (String.IsNullOrEmpty(lName))
			lName = m_DefaultName;
	
		// Returns null when no such pool exists or when the named pool is empty.
		if (m_WindowsTransformStack.ContainsKey(lName) && m_WindowsTransformStack[lName].Count > 0)
			return m_WindowsTransformStack[lName].Pop();
		else
			return null;
	}
	
	public void PushWindow(string lName, Transform lWindow)
	{
		if (lWindow != null)
		{
			if (String.IsNullOrEmpty(lName))
				lName = m_DefaultName;
				
			// Objects pushed under an unknown name are neither stored nor deactivated.
			if (m_WindowsTransformStack.ContainsKey(lName)) 
			{
				m_WindowsTransformStack[lName].Push(lWindow);
				lWindow.gameObject.SetActive(false);
			}
		}
	}
}
