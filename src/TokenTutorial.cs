/*
 * Registers the token tutorial popup as a singleton UI screen by name.
 */
using UnityEngine;

public class TokenTutorial : UISingletonScreen<TokenTutorial> {
	protected override string m_ScreenName { get {return "TokenTutorialPopup";} }
}
