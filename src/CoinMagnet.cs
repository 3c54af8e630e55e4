/*
 * A boost that gives BoostBase its PrefKey and exposes a magnet radius, stored as an ObscuredFloat
 * with a default of 10, as a plain float.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class CoinMagnet : BoostBase
{
    #region Pref
    protected override string PrefKey
	{
		get
		{
			return "CoinMagnet";
		}
	}

    [SerializeField]
	private ObscuredFloat m_CoinMagnetRadius = 10f;
    #endregion
		
    #region Content
	public float CoinMagnetRadius
	{
		get
		{
			return m_CoinMagnetRadius;
		}
	}
    #endregion
}
