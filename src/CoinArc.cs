/***********************************************/
// CoinArc
//
// Implementation of an animation for a coin to "arc" too a position
/***********************************************/
using UnityEngine;
using AdvancedInspector;

/// <summary>
/// Runs in edit mode so the arc settings can be inspected and adjusted outside play mode.
/// </summary>
[ExecuteInEditMode]
[AdvancedInspector]
public class CoinArc : MonoBehaviour
{
	#region Internal Fields

	/// <summary>
	/// The type of Arc calculation between the start and end z position we calculate
	/// </summary>
	[SerializeField]
	[HideInInspector]
	private eArcType m_ArcType;

	/// <summary>
	/// The Z start position
	/// </summary>
	[SerializeField]
	[HideInInspector]
	private float m_ZStartPosition = 0f;

	/// <summary>
	/// The Z End position
	/// </summary>
	[SerializeField]
	[HideInInspector]
	private float m_ZEndPosition;

	/// <summary>
	/// The X position to head to
	/// </summary>
	[SerializeField]
	[HideInInspector]
	private float m_XDesitnation = 0f;
	
	/// <summary>
	/// The Y height of the end position
	/// </summary>
	[SerializeField]
	[HideInInspector]
	private float m_YFinishHeight = 0f;

	#endregion

	#region Properties

	/// <summary>
	/// Gets or sets the type of the arc.
	/// </summary>
	/// <value>The type of the arc.</value>
	[Inspect]
	public eArcType ArcType
	{
		get
		{
			return m_ArcType;
		}

		set
		{
			m_ArcType = value;
		}
	}

	/// <summary>
	/// Gets or sets the X desitnation.
	/// </summary>
	/// <value>The X desitnation.</value>
	[Inspect]
	public float XDesitnation
	{
		get
		{
			return m_XDesitnation;
		}

		set
		{
			m_XDesitnation = value;
		}
	}

	/// <summary>
	/// Gets or sets the height of the Y finish.
	/// </summary>
	/// <value>The height of the Y finish.</value>
	[Inspect]
	public float YFinishHeight
	{
		get
		{
			return m_YFinishHeight;
		}

		set
		{
			m_YFinishHeight = value;
		}
	}

	/// <summary>
	/// Gets or sets the Z start position.
	/// </summary>
	/// <value>The Z start position.</value>
	[Inspect]
	[RangeValue(0f, 1f)]
	public float ZStartPosition
	{
		get
		{
			return m_ZStartPosition;
		}

		set
		{
			m_ZStartPosition = value;
		}
	}

	/// <summary>
	/// Gets or sets the Z end position.
	/// </summary>
	/// <value>The Z end position.</value>
	[Inspect]
	[RangeValue(0f, 1f)]
	public float ZEndPosition
	{
		get
		{
			return m_ZEndPosition;
		}

		set
		{
			m_ZEndPosition = value;
		}
	}

	#endregion
}
