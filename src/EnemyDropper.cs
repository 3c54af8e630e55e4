/***********************************************
 * EnemyDropper
 * 
 * Script for the enemy dropping object on the
 * ground.
 * 
 ***********************************************/
using System.Collections.Generic;
using UnityEngine;
using AdvancedInspector;

[AdvancedInspector]
public class EnemyDropper : MonoBehaviour
{
	#region Dropperet class

	/// <summary>
	/// One object being carried or dropped. It holds its start point, its landing point and the
	/// fall curve, and Update moves it one frame along that fall.
	/// </summary>
	protected class Dropperet
	{
		public Vector3 m_DropPosition;
		public Vector3 m_LandPosition;
		public Transform m_Transform;
		public AnimationCurve m_FallSpeed;
		
		private float m_Lerp = 0f;

		public Dropperet(Transform lTransform)
		{
			m_Transform = lTransform;
		}

		/// <summary>
		/// Adds the height offset to m_LandPosition rather than replacing it, so m_LandPosition
		/// must be set fresh before each call, as Drop does.
		/// </summary>
		public void Reset()
		{
			// The object lands at its snap rule's height above the surface hit.
			m_Transform.position = m_DropPosition;
			ObjectReference v_Ref = m_Transform.GetComponent<ObjectReference>();
			if (v_Ref != null)
			{
				DetailDescriptorBase v_Desc = SingletonMonoBehaviour<ThemeManager>.Instance.GetDetailDescriptorById(v_Ref.ReferenceIdentifier);
				if (v_Desc != null && v_Desc.m_SnapRule != null)
				{
					m_LandPosition.y += v_Desc.m_SnapRule.HeightOffset;
				}
			}
			m_Lerp = 0f;
		}

		public bool Update()
		{
			m_Lerp += Time.deltaTime;

			// The curve value is read as world units fallen, and dividing by the total drop turns
			// it into a lerp fraction. For example, a 5-unit drop with a curve value of 2.5 gives
			// 0.5, which is halfway.
			float v_Distance = (1f / Vector3.Distance(m_DropPosition, m_LandPosition)) * m_FallSpeed.Evaluate(m_Lerp);
			m_Transform.position = Vector3.Lerp(m_DropPosition, m_LandPosition, v_Distance);

			// Lerp clamps, so from this point on the object rests exactly on the landing point.
			if (v_Distance >= 1f)
			{
				return true;
			}

			return false;
		}
	}

	#endregion

	/// <summary>
	/// The object list.
	/// </summary>
	[SerializeField]
	[Expandable(false)]
	private List<Transform> m_ObjectList;

	/// <summary>
	/// The reload time.
	/// </summary>
	[SerializeField]
	private float m_ReloadTime = 1f;

	[SerializeField]
	private bool m_InstantFall = false;
	
	[SerializeField]
	private AnimationCurve m_FallSpeed;
	
	[SerializeField]
	private TriggerReceiver[] m_DropTrigger;

	[SerializeField]
	private TriggerReceiver[] m_ReloadTrigger;
	
	private float m_DropTime = 0f;
	
	private List<Dropperet> m_DropList;
	
	private int m_DropCount = 0;
	
	private float m_ReloadTimer = 0f;
	
	private Dropperet m_Payload;

	private bool m_Dead = false;

	/// <summary>
	/// The list is built in Awake so that Update and Drop always find it, even before Start runs.
	/// </summary>
	void Awake()
	{
		m_DropList = new List<Dropperet>();
	}

	#region MonoBehaviour Functions

	/// <summary>
	/// Start this instance.
	/// </summary>
	private void Start()
	{
		// Initialise the objects to off and populate the properties of the objects
		for (int v_Index = 0; v_Index < m_ObjectList.Count; v_Index++)
		{
			if (m_ObjectList[v_Index] != null)
			{
				m_ObjectList[v_Index].gameObject.SetActive(false);
			}
		}

		// Check if we should reload
		if (m_ReloadTime > 0f)
		{
			// With a reload time of zero or less, nothing is loaded at start, and Drop never
			// re-primes the timer either.
			Reload();
		}
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	private void Update()
	{
		// Loop the dropperets
		if (m_DropList.Count > 0)
		{
			// Iterates backwards so that RemoveAt does not skip the next entry. Falls still in
			// progress finish even after death, because this loop sits outside the m_Dead check.
			for (int v_Index = m_DropList.Count-1; v_Index >= 0; --v_Index)
			{
				if (m_DropList[v_Index].Update())
				{
					// Trigger event
					m_DropList[v_Index].m_Transform.gameObject.BroadcastMessage("DoTrigger", "Land", SendMessageOptions.DontRequireReceiver);

					// Remove
					m_DropList.RemoveAt(v_Index);
				}
			}
		}
		
		if (!m_Dead)
		{
			// Keep check if we are reloading
			if (m_ReloadTimer > 0f)
			{
				// The timer only runs while it is positive, and Drop primes it.
				m_ReloadTimer -= Time.deltaTime;
				if (m_ReloadTimer <= 0f)
				{
					Reload();
				}
			}
			
			// Keep picking up the object if available
			if (m_Payload != null)
			{
				// A loaded payload follows the dropper's position and rotation until it is
				// dropped.
				m_Payload.m_Transform.position = transform.position;
				m_Payload.m_Transform.rotation = transform.rotation;
			}
		}
	}

	#endregion

	#region Methods

	public void Drop()
	{
		if (!m_Dead)
		{
			RaycastHit v_Ray = new RaycastHit();
			// Casts 20 units along local down against platforms only. A miss logs an error and
			// returns before m_DropCount or the reload timer change.
			if (Physics.Raycast(new Ray() { origin = transform.position, direction = -transform.up }, out v_Ray, 20f, (int)LayersFlags.Platforms))
			{
				// When the list is used up or the slot is null, nothing spawns, but the count
				// still advances and the reload still primes.
				if (m_DropCount < m_ObjectList.Count && m_ObjectList[m_DropCount] != null)
				{
					// Check for instant fall
					if (!m_InstantFall)
					{
						// Add
						if (m_Payload == null)
						{
							// The payload normally comes from Reload and is only created here if
							// nothing was loaded.
							m_Payload = new Dropperet(m_ObjectList[m_DropCount]);
						}
						m_Payload.m_DropPosition = transform.position;
						m_Payload.m_LandPosition = v_Ray.point;
						m_Payload.m_FallSpeed = m_FallSpeed;
						m_Payload.Reset();
						m_DropList.Add(m_Payload);

						// Send event
						m_Payload.m_Transform.gameObject.BroadcastMessage("DoTrigger", "Drop", SendMessageOptions.DontRequireReceiver);
					}
					else
					{
						// An instant fall snaps straight to the hit point, without the snap-rule
						// offset and without entering m_DropList.
						m_Payload = m_Payload ?? new Dropperet(m_ObjectList[m_DropCount]);
						m_ObjectList[m_DropCount].position = v_Ray.point;
						
						// Send event
						m_Payload.m_Transform.gameObject.BroadcastMessage("DoTrigger", "Land", SendMessageOptions.DontRequireReceiver);
					}
					
					// Activate
					m_Payload.m_Transform.gameObject.SetActive(true);
					
					// Activate Trigger
					ActivateTrigger(m_DropTrigger);
				}
			}
			else
			{
				Debug.LogError("EnemyDropper.Drop(): Issue with playloads");
				return;
			}

			
			// Move onto the next payload
			m_DropCount += 1;
			
			// Clear Payload
			m_Payload = null;
			
			// Prime reload
			m_ReloadTimer = m_ReloadTime;
		}
	}

	/// <summary>
	/// Loads only when nothing is held and objects remain. The object stays inactive, as Start left
	/// it, until Drop activates it.
	/// </summary>
	public void Reload()
	{
		if (m_Payload == null && m_DropCount < m_ObjectList.Count)
		{
			ActivateTrigger(m_ReloadTrigger);

			// Setup new object
			m_Payload = new Dropperet(m_ObjectList[m_DropCount]);

			// Send event
			m_Payload.m_Transform.gameObject.BroadcastMessage("DoTrigger", "Reload", SendMessageOptions.DontRequireReceiver);
		}
	}

	public void ActivateTrigger(TriggerReceiver[] lReceivers)
	{
		if (lReceivers != null && lReceivers.Length > 0)
		{
			for (int v_Index = 0; v_Index < lReceivers.Length; ++v_Index)
			{
				TriggerReceiver v_Receiver = lReceivers[v_Index];
				if (v_Receiver != null)
				{
					if (v_Receiver.m_Delay > 0f)
					{
						// The delayed call finds InvokeTrigger by name, so that method must keep
						// its name.
						this.InvokeFF("InvokeTrigger", v_Receiver.m_Delay, v_Receiver);
					}
					else
					{
						v_Receiver.DoTrigger();
					}
				}
			}
		}
	}
	
	public void InvokeTrigger(TriggerReceiver lTriggerReceiver)
	{
		lTriggerReceiver.DoTrigger();
	}
	
	public void DoTrigger(string lName)
	{
		if (!m_Dead)
		{
			// Death stops reloading, carrying and dropping, and hides the held payload.
			if (lName == "Death")
			{
				m_Dead = true;
				
				// Tidy up
				if (m_Payload != null)
				{
					m_Payload.m_Transform.gameObject.SetActive(false);
					m_Payload = null;
				}
			}
		}
	}

	#endregion
}
