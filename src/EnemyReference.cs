/*
 * Enemy reference that looks up its details in the theme by stored identifier and then by name,
 * keeping the identifier it finds. It passes "Death" triggers up to its parent.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class EnemyReference : ObjectReference
{
	protected override DetailDescriptorBase GetObjectDetails (bool lForceNameCheck = false)
	{
		ObjectDetails lDetails = null;
		if (ThemeManager.Instance != null)
		{
			if (lForceNameCheck == false && string.IsNullOrEmpty(m_ReferenceIdentifier) == false)
			{
				lDetails = ThemeManager.Instance.GetEnemyById(m_ReferenceIdentifier);
			}
			
			if (lDetails == null)
			{
				lDetails = ThemeManager.Instance.GetEnemyByName(m_ReferencedTypeName);
				if (lDetails != null)
				{
					m_ReferenceIdentifier = lDetails.Identifier.ToString();
				}
			}
		}
		
		return(lDetails);
	}
	
	public void DoTrigger(string lName)
	{
		// Any other trigger name is dropped.
		if (lName == "Death")
		{
			transform.parent.SendMessage("DoTrigger", lName, SendMessageOptions.DontRequireReceiver);
		}
	}
}
