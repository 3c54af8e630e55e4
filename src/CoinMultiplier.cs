/*
 * A boost that gives BoostBase its PrefKey and exposes a coin multiplier, stored as an ObscuredInt
 * with a default of 2, as a plain int.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class CoinMultiplier : BoostBase
{
	#region Pref
	protected override string PrefKey
	{
		get
		{
			return "CoinMultiplier";
		}
	}

	[SerializeField]
	private ObscuredInt m_CoinMultiplierAmount = 2;
    #endregion
		
    #region Content
    public int CoinMultiplierAmount
	{
		get
		{
			return m_CoinMultiplierAmount;
		}
	}
    #endregion
}
