/*
 * A boost that gives BoostBase its PrefKey and exposes a shield count (default 1) and an immunity
 * time (default 0.5). These are stored as ObscuredInt and ObscuredFloat and read back as plain int
 * and float through properties.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class Shield : BoostBase
{
    [SerializeField]
	private ObscuredInt m_ShieldCount = 1;
    [SerializeField]
    [Tooltip("Time after being hit while shield is active that the player cannot be hurt by enemies.")]
	private ObscuredFloat m_ImmunityTime = .5f;

    #region Pref
    protected override string PrefKey
	{
		get
		{
			return "Shield";
		}
	}
    #endregion

    #region Content
    public int ShieldCount
	{
		get
		{
			return m_ShieldCount;
		}
	}
	public float ImmunityTime
	{
		get
		{
			return m_ImmunityTime;
		}
	}
    #endregion
}
