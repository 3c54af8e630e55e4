/*
 * Exposes an inspector-chosen screen effect type through a read-only property.
 */
using UnityEngine;

public class ScreenEffect : MonoBehaviour {

	[SerializeField]
	private eScreenEffects m_EffectType;

	public eScreenEffects GetEffectType { get { return m_EffectType;}}
}
