/*
 * Box-collider trigger for render transitions. It logs on entry and measures transition distance
 * as the gap from the object's origin to its collider's world-space centre. It draws that same
 * vector as an editor gizmo. RunValidation requires the object to be on the Triggers layer, so it
 * can be checked through ValidationUtility.
 */
using UnityEngine;
[ExecuteInEditMode]
[RequireComponent(typeof(BoxCollider))]
public class TriggerRenderTransition : MonoBehaviour, ValidationUtility.IValidatable
{
	public bool changeMusic = true;

	public static string GetTransitionName(Component trackObject)
	{
		return null;
	}

	public void OnTriggerEnter(Collider pCollider)
	{
		MoonBug.Log("[Track] Render Transition Collider Hit");

		string transitionName = GetTransitionName(this);

		float maxTransitionDistance = CalculateMaxTransitionDistance();
		float maxTransitionTimer = maxTransitionDistance;
		float timer = maxTransitionDistance - maxTransitionTimer;
	}

	public void OnDrawGizmos()
	{
		DrawGizmos(false);
	}

	public void OnDrawGizmosSelected()
	{
		DrawGizmos(true);
	}

	/// <summary>
	/// TransformPoint applies scale and rotation: a centre of (0,0,5) gives 5 at unit scale and 10
	/// at scale 2.
	/// </summary>
	public float CalculateMaxTransitionDistance()
	{
		BoxCollider boxCollider = GetComponent<BoxCollider>();

		return Vector3.Distance(transform.TransformPoint(boxCollider.center), transform.position);
	}

	private void DrawGizmos(bool pSelected)
	{
		// Same blue either way; full opacity when selected, quarter opacity otherwise.
		Gizmos.color = pSelected == true ? new Color(0f, 0f, 1f, 1f) : new Color(0f, 0f, 1f, 0.25f);

		BoxCollider boxCollider = GetComponent<BoxCollider>();
		Gizmos.DrawWireSphere(transform.position, 1f);
		Vector3 lDir = transform.TransformPoint(boxCollider.center) - transform.position;
		Gizmos.DrawRay(transform.position, lDir);
	}

	public void RunValidation()
	{
		if (gameObject.layer != (int)LayersEnum.Triggers)
		{
			// Throws rather than returning false so RunValidationCatchMultiple can collect it with
			// other failures.
			throw new ValidationException("Expected RenderTransition object to be on Triggers layer to work", gameObject);
		}
	}
}
