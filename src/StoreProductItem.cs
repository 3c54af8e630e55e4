/*
 * Drives one store product row: it holds the row's widgets, reveals whichever labels a caller
 * reads, and switches between single and paired action buttons. The button getters find the first
 * UIButton under their root, and the label getters find the first UILabel under that button. Each
 * getter caches its result, so the child search runs only on first use, or again once Unity
 * reports the cached object as destroyed. Callers pick a layout with ShowBuyButton or
 * ShowDoubleButton and fill in the text. SetNames renames objects so that they can be found by
 * name later.
 */
using UnityEngine;
using EvneDor.Store.Core;

public class StoreProductItem : MonoBehaviour
{
	public StoreItem storeItem;

	// Components in this prefab.
	public UISprite productImage;

	// Various ways the item name might be displayed...
	public UILabel m_ProductName;
	public UILabel m_ProductNamedDescription;
	public UILabel m_ProductUnnamedDescription;
	public UILabel m_ProductUpgradeDescription;
	public UILabel m_ProductAmount;

	public UIButton productLongDescriptionButton;

	public UISprite costIcon;
	public UILabel	costText;

	public GameObject m_BuyButtonRoot;
	public GameObject m_CollectButtonRoot;
	public GameObject m_DoubleButtonRoot;

	public UISprite[] upgradeButtons;

	public GameObject upgradeBackground;

	UIButton _buyButton1;
	UIButton _buyButton2;
	UILabel _buyButton1Label;
	UILabel _buyButton2Label;
	UIButton _collectButton;
	UILabel _collectButtonLabel;
	UIButton _doubleButtonA;
	UILabel _doubleButtonALabel;

	public UIButton BuyButton {
		get {
			if (_buyButton1 == null) {
				// Passing true includes inactive children, so the lookup works while the root is
				// hidden; index 0 throws if no UIButton exists.
				_buyButton1 = m_BuyButtonRoot.GetComponentsInChildren<UIButton>(true)[0];
			}
			return _buyButton1;
		}
	}

	public UILabel BuyButtonLabel {
		get {
			if (_buyButton1Label == null) {
				_buyButton1Label = BuyButton.GetComponentsInChildren<UILabel>(true)[0];
			}
			return _buyButton1Label;
		}
	}

	/// <summary>
	/// This getter keeps its own cache, apart from BuyButton and DoubleButtonA.
	/// </summary>
	public UIButton CollectButton {
		get {
			if (_collectButton == null) {
				_collectButton = m_CollectButtonRoot.GetComponentsInChildren<UIButton>(true)[0];
			}
			return _collectButton;
		}
	}

	public UILabel CollectButtonLabel {
		get {
			if (_collectButtonLabel == null) {
				_collectButtonLabel = CollectButton.GetComponentsInChildren<UILabel>(true)[0];
			}
			return _collectButtonLabel;
		}
	}

	public UIButton DoubleButtonA {
		get {
			if (_doubleButtonA == null) {
				// Only the child named exactly "ButtonA" is searched, so renaming it in the prefab
				// breaks this getter.
				_doubleButtonA = m_DoubleButtonRoot.transform.Find("ButtonA").GetComponentsInChildren<UIButton>(true)[0];
			}
			return _doubleButtonA;
		}
	}

	public UILabel DoubleButtonALabel {
		get {
			if (_doubleButtonALabel == null) {
				_doubleButtonALabel = DoubleButtonA.GetComponentsInChildren<UILabel>(true)[0];
			}
			return _doubleButtonALabel;
		}
	}

	public UIButton DoubleButtonB {
		get {
			// This button's cache lives in _buyButton2, not in a field named for DoubleButtonB.
			if (_buyButton2 == null) {
				_buyButton2 = m_DoubleButtonRoot.transform.Find("ButtonB").GetComponentsInChildren<UIButton>(true)[0];
			}
			return _buyButton2;
		}
	}

	public UILabel DoubleButtonBLabel {
		get {
			if (_buyButton2Label == null) {
				_buyButton2Label = DoubleButtonB.GetComponentsInChildren<UILabel>(true)[0];
			}
			return _buyButton2Label;
		}
	}

	public UILabel ProductName {
		get {
			// Reading any of these label properties also activates the label's GameObject, so
			// fetching a label to set its text makes it visible. A missing label is returned as
			// null.
			if (m_ProductName) {
				m_ProductName.gameObject.SetActive(true);
			}
			return m_ProductName;
		}
	}

	public UILabel ProductNamedDescription {
		get {
			if (m_ProductNamedDescription) {
				m_ProductNamedDescription.gameObject.SetActive(true);
			}
			return m_ProductNamedDescription;
		}
	}

	public UILabel ProductUnnamedDescription {
		get {
			if (m_ProductUnnamedDescription) {
				m_ProductUnnamedDescription.gameObject.SetActive(true);
			}
			return m_ProductUnnamedDescription;
		}
	}

	public UILabel ProductUpgradeDescription {
		get {
			if (m_ProductUpgradeDescription) {
				m_ProductUpgradeDescription.gameObject.SetActive(true);
			}
			return m_ProductUpgradeDescription;
		}
	}

	public UILabel ProductAmount {
		get {
			if (m_ProductAmount) {
				m_ProductAmount.gameObject.SetActive(true);
			}
			return m_ProductAmount;
		}
	}

	public void SetNames(string namebase){ 
		// For a namebase of "gem" the roots become "gem_buyButton" and "gem_descButton".
		m_BuyButtonRoot.name = string.Format("{0}_buyButton",namebase);
		if(productLongDescriptionButton != null){
			productLongDescriptionButton.name = string.Format("{0}_descButton",namebase);
		}
	}

	internal void enableUpgradeBars(bool enabled, int lLevel = 0)
	{
		// The level decides which bars show: with upgradeButtons of length 5 and lLevel 3, bars 0
		// to 2 are on and 3 to 4 are off. An lLevel at or above the length shows every bar, and
		// disabling hides all of them.
		upgradeBackground.SetActive(enabled);

		if (enabled) {
			for (int i = 0; i < upgradeButtons.Length; i++) {
				if ( i < lLevel){
					upgradeButtons[i].gameObject.SetActive(true);
				}else{
					upgradeButtons[i].gameObject.SetActive(false);
				}
			}
		}else{
			for (int i = 0; i < upgradeButtons.Length; i++) {
				upgradeButtons[i].gameObject.SetActive(false);
			}
		}
		
	}

	public void enableLongDescriptionButton(bool enabled){
		if (enabled) {
			productLongDescriptionButton.gameObject.SetActive (true);
			// The handler is bound by the method name "openPrizeMenu" on this component. Passing
			// false leaves the button as it is.
			productLongDescriptionButton.onClick.Add (new EventDelegate (this, "openPrizeMenu"));
		}
	}

	internal void ShowBuyButton(bool show, string lButtonName = "")
	{
		m_BuyButtonRoot.SetActive (show);
		// A null or empty name keeps the label's current text.
		if (!string.IsNullOrEmpty (lButtonName)) {
			BuyButtonLabel.text = lButtonName;
		}
	}

	internal void ShowDoubleButton(bool show, string lButtonNameA = "", string lButtonNameB = "")
	{
		m_DoubleButtonRoot.SetActive (show);
		// Label B is written only when A has text, so a non-empty A with an empty B clears B's
		// label.
		if (!string.IsNullOrEmpty (lButtonNameA)) {
			DoubleButtonALabel.text = lButtonNameA;
			DoubleButtonBLabel.text = lButtonNameB;
		}
	}
}
