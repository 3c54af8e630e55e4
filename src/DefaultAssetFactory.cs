using System;
using UnityEngine;

/// <summary>
/// Makes pool instances by cloning a prefab. Each clone starts inactive and is named after the
/// prefab and its instance id; the optional callback sees every new token.
/// </summary>
public class DefaultAssetFactory : IAssetFactory
{
	private GameObject m_Prefab;
	private Action<AssetToken> m_CreateCallback;

	public DefaultAssetFactory(GameObject pPrefab, Action<AssetToken> pCreateCallback)
	{
		m_Prefab = pPrefab;
		m_CreateCallback = pCreateCallback;
	}

	public AssetToken Create(IAssetTokenHandler pRequestingPool, int pInstanceId)
	{
		GameObject lInstance = UnityEngine.Object.Instantiate(m_Prefab);
		lInstance.SetActive(false);
		lInstance.name = string.Format("{0}_{1}", m_Prefab.name, pInstanceId);

		AssetToken lToken = new AssetToken(pRequestingPool, lInstance);
		if (m_CreateCallback != null)
		{
			m_CreateCallback(lToken);
		}
		return lToken;
	}
}
