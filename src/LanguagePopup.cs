using ZenveVio;
using UnityEngine;

/// <summary>
/// Lists selectable languages; choosing one stores its code under "GameLanguage" in PlayerPrefs and loads it.
/// </summary>
public class LanguagePopup : UISingletonScreen<LanguagePopup>{
	
	public UITable m_table;
	public GameObject m_languageRowPrefab;
	
	private readonly string[] _allLanguages = 
		new string[]{"en","us","fr","it","de","es","no","sv","fi","da","pt","pt_br","ru","tr","th","pl","vi","zh_cn"};

	protected override string m_ScreenName{
		get { return "Language"; }
	}

	public override void ShowMenu_InvokeNextFrame(){
		base.ShowMenu_InvokeNextFrame();
		CreateLanguageList();
	}

	void CreateLanguageList ()
	{
		// Clears earlier rows so reopening the popup does not duplicate them.
		Generic.DestroyChildren (m_table.transform);

		int i = _allLanguages.Length;
		// Walks the list backwards, so rows are created from the last code to the first.
		while(--i >= 0){
			GameObject _go = Object.Instantiate(m_languageRowPrefab) as GameObject;
			UILabel _lbl = _go.transform.GetComponentInChildren<UILabel>();
			_lbl.text = Singleton<LocalisationManager>.Instance.GetLocalisation("Language_"+_allLanguages[i]);

			UIButton _btn = _go.transform.GetComponentInChildren<UIButton>();
			EventDelegate _event = new EventDelegate(this, "SwitchLanguage");
			// Each button carries its own language code as the SwitchLanguage argument.
			_event.parameters[0] = new EventDelegate.Parameter(_allLanguages[i]);
            
			_btn.onClick.Add(_event);

			Generic.ObjectAttach(_go.transform, m_table.transform);
		}

		// Rows are laid out only after all have been attached.
		m_table.Reposition();
		m_table.GetComponent<FFGrid>().ResetPosition();
	}

	void SwitchLanguage (string lang){
		HideMenu();
		PlayerPrefs.SetString("GameLanguage", lang);
		// Loads the chosen table (English if it has none), font and scale now, so the screens relabel when next shown.
		Singleton<LocalisationManager>.Instance.FindLanguage();
	}
}
