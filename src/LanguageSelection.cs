using UnityEngine;

/// <summary>
/// Fills the attached popup list with the known languages and switches the localization language when a new one is chosen.
/// </summary>
[RequireComponent(typeof(UIPopupList))]
[AddComponentMenu("NGUI/Interaction/Language Selection")]
public class LanguageSelection : MonoBehaviour
{
	UIPopupList mList;

	void Awake ()
	{
		mList = GetComponent<UIPopupList>();
		// Filled in Awake, before Start adds the change handler.
		Refresh();
	}

	void Start ()
	{
		// The change handler reads the new value from UIPopupList.current.
		EventDelegate.Add(mList.onChange, delegate() { Localization.language = UIPopupList.current.value; });
	}

	public void Refresh ()
	{
		// With no known languages the list is left unchanged.
		if (mList != null && Localization.knownLanguages != null)
		{
			mList.Clear();

			for (int i = 0, imax = Localization.knownLanguages.Length; i < imax; ++i)
				mList.items.Add(Localization.knownLanguages[i]);

			mList.value = Localization.language;
		}
	}
}
