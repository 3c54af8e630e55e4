using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One pooled instance: its object and transform, the pool it belongs to, and the components
/// looked up on it so far.
/// </summary>
public class AssetToken
{
	private GameObject m_GameObject;
	private Transform m_Transform;
	private IAssetTokenHandler m_Owner;
	private Dictionary<Type, Component> m_CachedComponents = new Dictionary<Type, Component>();

	public AssetToken(IAssetTokenHandler pOwner, GameObject pGameObject)
	{
		m_Owner = pOwner;
		m_GameObject = pGameObject;
		m_Transform = pGameObject.transform;
	}

	public GameObject assetGameObject
	{
		get { return m_GameObject; }
	}

	public Transform assetTransform
	{
		get { return m_Transform; }
	}

	/// <summary>
	/// The pool that made this token and takes it back.
	/// </summary>
	internal IAssetTokenHandler owner
	{
		get { return m_Owner; }
	}

	/// <summary>
	/// GetComponent on the instance, looked up once per type; a missing component is answered
	/// with null and looked up again next time.
	/// </summary>
	public T GetCachedComponent<T>() where T : Component
	{
		Component lComponent;
		if (!m_CachedComponents.TryGetValue(typeof(T), out lComponent) || lComponent == null)
		{
			lComponent = m_GameObject.GetComponent<T>();
			if (lComponent != null)
			{
				m_CachedComponents[typeof(T)] = lComponent;
			}
		}
		return (T)lComponent;
	}
}
