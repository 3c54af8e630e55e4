using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A fixed number of instances made by a factory and kept inactive under a store transform. Take
/// hands out a free one still inactive (the caller places and shows it); Return hides it and puts
/// it back under the store.
/// </summary>
public class AssetPool : IAssetTokenHandler
{
	public string poolName;

	private IAssetFactory m_Factory;
	private int m_InstanceCount;
	private Transform m_StoreTransform;
	private bool m_ActivateOnTake;
	private int m_CreatedCount;
	private List<AssetToken> m_FreeTokens = new List<AssetToken>();

	/// <summary>
	/// A pool of clones of the prefab.
	/// </summary>
	public AssetPool(GameObject pPrefab, int pInstanceCount, Transform pStoreTransform, bool pActivateOnTake)
		: this(new DefaultAssetFactory(pPrefab, null), pPrefab.name, pInstanceCount, pStoreTransform, pActivateOnTake)
	{
	}

	/// <summary>
	/// Instances are made when UpdateInstanceCountImmediately is called. With pActivateOnTake a
	/// taken instance is activated at once.
	/// </summary>
	public AssetPool(IAssetFactory pFactory, string pPoolName, int pInstanceCount, Transform pStoreTransform, bool pActivateOnTake)
	{
		m_Factory = pFactory;
		poolName = pPoolName;
		m_InstanceCount = pInstanceCount;
		m_StoreTransform = pStoreTransform;
		m_ActivateOnTake = pActivateOnTake;
	}

	/// <summary>
	/// Free instances destroyed with the store are dropped first, so each one counted can be taken.
	/// </summary>
	public int freeInstances
	{
		get
		{
			m_FreeTokens.RemoveAll(lToken => lToken.assetGameObject == null);
			return m_FreeTokens.Count;
		}
	}

	/// <summary>
	/// Makes the instances the pool is short of, all in this call.
	/// </summary>
	public void UpdateInstanceCountImmediately()
	{
		while (m_CreatedCount < m_InstanceCount)
		{
			AssetToken lToken = m_Factory.Create(this, m_CreatedCount);
			m_CreatedCount++;
			lToken.assetTransform.SetParent(m_StoreTransform, false);
			m_FreeTokens.Add(lToken);
		}
	}

	/// <summary>
	/// The oldest free instance, or null when every instance is taken.
	/// </summary>
	public AssetToken Take()
	{
		if (freeInstances == 0)
		{
			return null;
		}

		AssetToken lToken = m_FreeTokens[0];
		m_FreeTokens.RemoveAt(0);
		if (m_ActivateOnTake)
		{
			lToken.assetGameObject.SetActive(true);
		}
		return lToken;
	}

	/// <summary>
	/// Tokens of other pools, tokens already free and destroyed instances are ignored.
	/// </summary>
	public void Return(AssetToken pToken)
	{
		if (pToken == null || pToken.owner != this || m_FreeTokens.Contains(pToken) || pToken.assetGameObject == null)
		{
			return;
		}

		pToken.assetGameObject.SetActive(false);
		pToken.assetTransform.SetParent(m_StoreTransform, false);
		m_FreeTokens.Add(pToken);
	}
}
