/*
 * Screen registered under the name "Disclaimer", adding nothing to its base.
 */
using UnityEngine;
using ZenveVio;

public class DisclaimerPopup : UISingletonScreen<DisclaimerPopup>{
	
	protected override string m_ScreenName{
		get { return "Disclaimer"; }
	}
	
}
