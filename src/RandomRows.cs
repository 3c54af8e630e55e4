/*
 * Computes seeded random platform layouts for rows. WarmRow picks each platform's type by weighted
 * choice among the overrides. It then draws X positions until one keeps the required spacing from
 * the platforms already placed, and drops a platform that cannot fit. Rows never register
 * themselves, and GenerateRows has an empty body.
 */
using UnityEngine;
using System.Collections.Generic;
using AdvancedInspector;

[AdvancedInspector(false, false), System.Serializable, ExecuteInEditMode]
public class RandomRows : BaseRow
{
	/// <summary>
	/// One placed platform: its X position and the details for its chosen type.
	/// </summary>
	public class RowCalculation
	{
		public float m_XPos;
		public PlatformDetails m_PlatformDetails;
	}

	[SerializeField]
	int m_Seed;

	[SerializeField, Inspect]
	PlatformOverride[] m_PlatformOverides;

	[SerializeField, Inspect]
	AnimationCurve m_HeightCurve;

	[SerializeField, Inspect]
	float m_MaxRandomHeight;

	[SerializeField]
	int m_RowCount = 3;

	[SerializeField]
	int m_RowWidth = 20;

	[SerializeField]
	int m_PlatformCount = 3;

	[SerializeField]
	float m_Spacing = 1;

	[Inspect]
	public int Seed
	{
		get
		{
			return m_Seed;
		}
	}

	[Inspect]
	public int RowCount
	{
		get
		{
			return m_RowCount;
		}
	}

	[Inspect]
	public int RowWidth
	{
		get
		{
			return m_RowWidth;
		}
	}

	[Inspect]
	public int PlatformCount
	{
		get
		{
			return m_PlatformCount;
		}
	}

	[Inspect]
	public float Spacing
	{
		get
		{
			return m_Spacing;
		}
	}

	public PlatformOverride[] PlatformOverides
	{
		get
		{
			return m_PlatformOverides;
		}
	}

	HideFlags MyHideFlags
	{
		get
		{
            return HideFlags.HideAndDontSave;
        }
	}

	public override void RegisterRow()
	{
	}

	[Inspect]
	public void Refresh()
	{
		GenerateRows();
	}

	public void Awake()
	{
	}

	public void GenerateRows()
	{

	}

	public RowCalculation[] WarmRow(int lRowIndex, float lWidthLeft, float lWidthRight, float lDistance, int lPlatformCount, float lSpace, PlatformOverride[] lPlatformOverrides, int lSeed)
	{
		List<RowCalculation> lResult = new List<RowCalculation>();
		RowCalculation lNew = null;
		bool lValid = false;
		// lAttempts is not reset between platforms, so once more than ten draws have been made in
		// total, each later platform gets a single draw.
		int lAttempts = 0;
		float lXPos = 0;
		// lSafety keeps increasing across the whole row, so no two position draws pass the same
		// first argument to FFRandom.
		int lSafety = 0;

		if (lPlatformOverrides == null || lPlatformOverrides.Length == 0)
		{
			Debug.LogError("No Platform Overrides Fro random rows");
		}
		else
		{
			for (int j = 0; j < lPlatformCount; ++j)
			{
				lNew = new RowCalculation();
				// The type draw is keyed by row*100 + j; e.g. row 2, platform 1 uses 201.
				lNew.m_PlatformDetails = ThemeManager.Instance.GetPlatformByName(RandomWeighted(lPlatformOverrides, lSeed, lRowIndex * 100 + j));

				lValid = false;

				float lHalf = lNew.m_PlatformDetails.m_Size.x / 2;

				while (!lValid)
				{
					lValid = true;

					lXPos = FFRandom.RandomRange(lSafety++, lRowIndex, lSeed, lWidthLeft, lWidthRight);

					for (int i = 0; i < lResult.Count; ++i)
					{
						// Two platforms clash when their centres are closer than both half widths
						// plus the spacing. For example, widths 4 and 6 with spacing 1 must be at
						// least 2+1+3 = 6 apart.
						if (System.Math.Abs(lXPos - lResult[i].m_XPos) < (lHalf + lSpace + (lResult[i].m_PlatformDetails.m_Size.x / 2)))
						{
							lValid = false;

							break;
						}
					}

					++lAttempts;

					if (lAttempts > 10)
					{
						break;
					}
				}

				// A platform whose last draw still clashed is left out, so the result can hold
				// fewer than lPlatformCount entries.
				if (lValid)
				{
					lNew.m_XPos = lXPos;

					lResult.Add(lNew);
				}
			}
		}

		return lResult.ToArray();
	}

	string RandomWeighted(PlatformOverride[] lPlatformOverrides, int lSeed, int lIndex)
	{
		int i = 0;
		int lRunningTotal = 0;
		
		int lMaxValue = 0;

		for (i = 0; i < lPlatformOverrides.Length; ++i)
		{
			lMaxValue += lPlatformOverrides[i].m_Weight;
		}

		int lRandom = FFRandom.RandomRange(lIndex, lMaxValue, lSeed, 0, lMaxValue + 1);

		// Adds the positive weights in order until the running total reaches the draw. For
		// example, weights 3, 0, 2 with a draw of 4 pass 3, skip the zero and reach 5 at index 2.
		for (i = 0; i < lPlatformOverrides.Length; ++i)
		{
			if (lPlatformOverrides[i].m_Weight > 0)
			{
				lRunningTotal += lPlatformOverrides[i].m_Weight;

				if (lRunningTotal >= lRandom)
				{
					break;
				}
			}
		}

		return lPlatformOverrides[i].m_Name;
	}

	GameObject CreateRow()
	{
		GameObject lRow = CreateGameObject();

		if (lRow != null)
		{
            lRow.AddComponent<ManualRow>();
        }

		return lRow;
	}

	GameObject CreateGameObject()
	{
		GameObject lCollider = new GameObject();

		if (lCollider != null)
		{
			Generic.ObjectAttach(lCollider.transform, transform);
            return lCollider;
		}

		return null;
	}
}
