/*
 * Animates inspector-assigned firefly transforms that wander around their start points, bob
 * vertically and scatter upward when the player lands nearby. Each Firefly struct keeps its own
 * motion state: Awake calls Init once to capture start positions, OnEnable resets them and
 * subscribes to the player's action callback, and Update steers each one every frame.
 */
using UnityEngine;

public class FireflyBehaviour : MonoBehaviour 
{
	[System.Serializable]
	private struct Firefly
	{
		public Transform			m_Instance;
		[System.NonSerialized]
		public Transform			m_Child;
		[System.NonSerialized]
		public Vector3				m_ChildScale;
		[System.NonSerialized]
		public Vector3				m_InitialPosition;
		[System.NonSerialized]
		public Vector3				m_Target;
		[System.NonSerialized]
		public Vector3				m_Velocity;
		[System.NonSerialized]
		public float				m_Time;
		[System.NonSerialized]
		public float				m_Offset;
		[System.NonSerialized]
		public bool					m_FlyingAway;

		public void Init()
		{
			if (m_Instance == null)
				return;
		
			// The start point gets a random lift of 0 to 0.3 units above the instance's local
			// position.
			m_InitialPosition = m_Instance.localPosition +Vector3.up *Random.RandomRange(0.0f, 0.3f);
			m_Child = m_Instance.childCount > 0 ? m_Instance.GetChild(0) : null;

			if (m_Child == null)
				return;

			m_ChildScale = m_Child.localScale;
			m_Offset = Random.RandomRange(0.0f, 360.0f);
			m_FlyingAway = false;
		}

		public void Reset()
		{
			if (m_Instance == null)
				return;
		
			// Reset shows the child at 1.5 times its captured scale, not its original size.
			Scale(1.5f);
			m_Instance.localPosition = m_InitialPosition;
			m_Velocity = Vector3.zero;
			m_Time = 0.0f;
			m_FlyingAway = false;
		}

		public void Update()
		{
			if (m_Instance == null)
				return;
		
			// When the timer runs out, pick a new target within one unit on x and z of the start
			// point and keep it for 0.2 to 1 seconds.
			if (m_Time <= 0.0f)
			{
				m_Time = UnityEngine.Random.Range(0.2f, 1.0f);
				m_Target = m_InitialPosition + new Vector3(UnityEngine.Random.Range(-1.0f, 1.0f), 0.0f, UnityEngine.Random.Range(-1.0f, 1.0f));
			}

			// Constant pull of 3 units/s² toward the target with no damping, so velocity builds
			// and the firefly overshoots and swings back.
			Vector3 lForce = (m_Target - m_Instance.localPosition).normalized *3.0f;
			m_Velocity += lForce *Time.deltaTime;
			m_Instance.position += m_Velocity *Time.deltaTime;

			//Bob up and down.
			if (!m_FlyingAway)
				m_Instance.localPosition = new Vector3(m_Instance.localPosition.x, Mathf.Sin((Time.time +m_Offset) *4.0f) *0.5f +1.0f, m_Instance.localPosition.z);
			// Local y is overwritten to 1 ± 0.5 on a sine, with m_Offset shifting the phase per
			// firefly; once flying away this stops so the upward velocity can carry it off.
			m_Time -= Time.deltaTime;
		}

		public void Scale(float lScale)
		{
			if (m_Child == null)
				return;
			m_Child.localScale = m_ChildScale *lScale;
		}

		public void PlayerLand(Vector3 lPosition)
		{
			if (m_Instance == null)
				return;
		
			Vector3 lDistance = m_Instance.position -lPosition;
			// Squared lengths avoid a square root; only fireflies within 12 units react, gaining
			// up to 5 units/s away from the landing point and 20 units/s upward.
			if (lDistance.sqrMagnitude < (12.0f *12.0f))
			{
				lDistance = lDistance.normalized *5.0f;
				lDistance.y = 20.0f;
				m_Velocity += lDistance;
				Scale(3.0f);
				m_FlyingAway = true;
			}
		}
	}

	[SerializeField]
	private Firefly[]			m_Instances;

	private void Awake()
	{
		if (m_Instances == null)
			return;

		for (int i = 0; i < m_Instances.Length; i++)
		{
			m_Instances[i].Init();
		}
	}

	private void OnEnable()
	{
		if (m_Instances == null)
			return;
	
		for (int i = 0; i < m_Instances.Length; i++)
		{
			m_Instances[i].Reset();
		}

		// Paired with the removal in OnDisable so disabled swarms do not react to landings.
		PlayerController.Instance.CharacterActionCallback += MiderelLandCallback;
	}

	private void OnDisable()
	{
		if (m_Instances == null)
			return;
	
		PlayerController.Instance.CharacterActionCallback -= MiderelLandCallback;
	}

	private void Update()
	{
		if (m_Instances == null)
			return;

		for (int i = 0; i < m_Instances.Length; i++)
		{
			m_Instances[i].Update();
		}
	}

	private void MiderelLandCallback(PlayerController.eAction lAction)
	{
		if (m_Instances == null)
			return;
	
		// Only Land actions scatter fireflies; the player's position is read once and shared by
		// all.
		if (lAction == PlayerController.eAction.Land)
		{
			Vector3 lPosition = PlayerController.Instance.CurrentPlayerPosition;
			for (int i = 0; i < m_Instances.Length; i++)
			{
				m_Instances[i].PlayerLand(lPosition);
			}
		}
	}
}
