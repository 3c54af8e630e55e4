using UnityEngine;

/// <summary>
/// Reports a challenge when any collider enters the trigger, without checking what it is.
/// </summary>
public class FFAchievementTrigger : MonoBehaviour
{
	[SerializeField]
	[Tooltip("Challenge ID")]
	private string m_ChallengeString;

	[SerializeField]
	[Tooltip("Setting name to incrrement")]
	private string m_Setting;

	/// <summary>
	/// OnTriggerEnter is called when the Collider other enters the trigger.
	/// </summary>
	/// <param name="other">The other Collider involved in this collision.</param>
	public void OnTriggerEnter(Collider other)
	{
		// With a setting name, a counter is incremented and three tiers are reported; without one,
		// the single challenge is completed outright.
		if (string.IsNullOrEmpty(m_Setting) == false)
			FFAchievementManager.Instance.CompleteChallengeTriple(m_Setting, m_ChallengeString);
		else
			FFAchievementManager.Instance.CompleteChallenge(m_ChallengeString);
	}
}
