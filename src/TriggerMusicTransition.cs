/*
 * Box-collider trigger that only looks up its transition name through TriggerRenderTransition on
 * entry.
 */
using UnityEngine;
[ExecuteInEditMode]
[RequireComponent(typeof(BoxCollider))]
public class TriggerMusicTransition : MonoBehaviour
{
	public void OnTriggerEnter(Collider pCollider)
	{
		string transitionName = TriggerRenderTransition.GetTransitionName(this);
	}
}
