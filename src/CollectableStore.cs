/*
 * Keeps a tally of collectables in anti-cheat obscured fields: a running count, plus a 64-bit mask
 * with one bit per indexed collectable. Collect raises the count and may set a bit. Bank takes a
 * snapshot of both, and Restore rolls back to that snapshot. Reset sets everything up again,
 * taking its starting value from CallbackReset when one is set. Collect, Reset and Restore end by
 * calling CallbackUpdate, when it is set, with the amount added or with zero.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using BrivaRo.PickupManager;
using System;

public class CollectableStore
{
	public delegate long ResetCallback();

	public delegate void UpdateCallback(int lAddition);

	private UpdateCallback m_UpdateCallback;

	private ResetCallback m_ResetCallback;

	private ObscuredInt m_Value = 0;

	private ObscuredInt m_BankedValue = 0;

	private ObscuredLong m_BitStore = 0L;

	private ObscuredLong m_BankedBitStore = 0L;

	private ObscuredBool m_Persistent = false;

	public UpdateCallback CallbackUpdate
	{
		get
		{
			return m_UpdateCallback;
		}
		set
		{
			m_UpdateCallback = value;
		}
	}

	public ResetCallback CallbackReset
	{
		get
		{
			return m_ResetCallback;
		}
		set
		{
			m_ResetCallback = value;
		}
	}

	public int GetCount => (int)m_Value;

	public int GetBankedCount => (int)m_BankedValue;

	/// <summary>
	/// Counts the set bits in the mask, so repeat pickups of one index count only once; for
	/// example, mask 0b1011 gives 3. Returns 0 when the store is not persistent.
	/// </summary>
	public int GetPersistentCount
	{
		get
		{
			if ((bool)m_Persistent)
			{
				int lCount = 0;
				for (int i = 0; i < 64; i++)
				{
					lCount += ((((long)m_BitStore & (1L << i)) != 0L) ? 1 : 0);
				}
				return lCount;
			}
			return 0;
		}
	}

	public bool Persistant
	{
		get
		{
			return m_Persistent;
		}
		set
		{
			m_Persistent = value;
		}
	}

	public long GetRawValue => (long)m_BitStore;

	public void Collect(FFPickupModel lPickup)
	{
		int lAmount = 0;
		if (lPickup != null)
		{
			lAmount = lPickup.ModelType.GetCurrentUpgradeLevel().m_Value;
			// A zero upgrade amount means an indexed collectable. Its parent CollectableReference
			// picks the bit and the count rises by one; a reference with Index 5 ORs in 32.
			if (lAmount == 0)
			{
				CollectableReference lReference = lPickup.GetComponentInParent<CollectableReference>();
				if (lReference != null)
				{
					m_BitStore |= (long)(1L << (int)lReference.Index);
				}
				m_Value = ((int)m_Value + 1);
			}
			else
			{
				m_Value = ((int)m_Value + lAmount);
			}
		}
		if (m_UpdateCallback != null)
		{
			m_UpdateCallback(lAmount);
		}
	}

	public void Collect(int lIndex)
	{
		// A shift on a long uses only the low six bits of lIndex, so only indices 0 to 63 give
		// distinct bits.
		m_BitStore |= (long)(1L << lIndex);
		m_Value = ((int)m_Value + 1);
		if (m_UpdateCallback != null)
		{
			m_UpdateCallback(0);
		}
	}

	public void Reset()
	{
		if (m_ResetCallback != null)
		{
			if ((bool)m_Persistent)
			{
				// Persistent stores take the mask from the callback and clear the count. Other
				// stores take the count, and Convert.ToInt32 throws if the value is outside int
				// range. The banked copies are set to match, so a later Restore returns to this
				// state.
				m_BankedBitStore = (m_BitStore = (ObscuredLong)m_ResetCallback());
				m_BankedValue = (m_Value = 0);
			}
			else
			{
				m_BankedValue = (m_Value = Convert.ToInt32(m_ResetCallback()));
				m_BankedBitStore = (m_BitStore = 0L);
			}
		}
		else
		{
			m_BankedValue = (m_Value = 0);
			m_BankedBitStore = (m_BitStore = 0L);
		}
		if (m_UpdateCallback != null)
		{
			m_UpdateCallback(0);
		}
	}

	public void Bank()
	{
		m_BankedValue = m_Value;
		m_BankedBitStore = m_BitStore;
	}

	public void Restore()
	{
		m_Value = m_BankedValue;
		m_BitStore = m_BankedBitStore;
		if (m_UpdateCallback != null)
		{
			m_UpdateCallback(0);
		}
	}
}
