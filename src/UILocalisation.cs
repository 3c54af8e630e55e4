/*
 * Localises the UILabel on the same object. On enable it fetches the text for m_Id unless
 * m_notLocalised is set, rescales the font and applies a UIStyleManager style when m_StyleIndex is
 * set. Awake swaps the label to the manager's reference font unless its current font is listed in
 * doNotOverride, and records the size that later rescaling starts from.
 */
using UnityEngine;

public class UILocalisation : MonoBehaviour
{
	public bool		m_notLocalised = false;
	public string	m_Id = string.Empty;
	public int		m_StyleIndex = -1;
	
	UILabel 		m_Label;
	/// <summary>
	/// Stays 0 when Awake did not swap the font, and OnEnable then skips rescaling.
	/// </summary>
	int				m_OriginalSize;
	
	public virtual void Awake()
	{
		GetLable();

		if( m_Label != null && ZenveVio.Singleton<ZenveVio.LocalisationManager>.Instance && System.Array.IndexOf(ZenveVio.Singleton<ZenveVio.LocalisationManager>.Instance.doNotOverride, m_Label.bitmapFont) == -1 )
		{
			m_Label.bitmapFont = ZenveVio.Singleton<ZenveVio.LocalisationManager>.Instance.referenceFont;
			m_OriginalSize = m_Label.fontSize;
			ResizeCheck();
		}
	}

	void ResizeCheck()
	{
		if(ZenveVio.Singleton<ZenveVio.LocalisationManager>.Instance != null)
		{
			int newFontSize = ZenveVio.Singleton<ZenveVio.LocalisationManager>.Instance.GetScaledFontSize( m_OriginalSize );
			// The size is always scaled from the recorded original, never from the current size,
			// so repeated checks do not compound; a scaled size of 0 is ignored.
			if( m_Label.fontSize != newFontSize && newFontSize != 0 )
			{
				m_Label.fontSize = newFontSize;
			}
		}
	}
	
	public virtual void SetID(string lId)
	{
		GetLable();
		
		m_Id = lId;
		
		if(m_Label != null && ZenveVio.Singleton<ZenveVio.LocalisationManager>.Instance != null)
		{
			m_Label.text = ZenveVio.Singleton<ZenveVio.LocalisationManager>.Instance.GetLocalisationComponent(lId);
		}
	}
	
	void OnEnable()
	{
		if(!m_notLocalised)
		{
			SetID(m_Id);	
		}
		// Shown again, it takes the scale of a language chosen since.
		if( m_OriginalSize != 0 )
		{
			ResizeCheck();
		}
		ApplyStyle();
	}

	public void ApplyStyle()
	{
		// A negative m_StyleIndex, such as the default -1, skips styling.
		if( m_StyleIndex >= 0 && UIStyleManager.Instance != null )
		{
			GetLabel();
	
			if( m_Label != null )
			{
				UIStyleManager.UILabelStyleSettings uILabelStyleSettings = UIStyleManager.Instance.m_LabelStylesList[ m_StyleIndex ];
				UIStyleManager.Instance.ApplyStyle( uILabelStyleSettings, m_Label );
			}
		}
	}

	void GetLabel()
	{
		if( m_Label == null )
		{
			m_Label = this.GetComponent<UILabel>();
		}
	}


	[ContextMenu("Update Label Text")]
	void UpdateLabelText()
	{
		GetLable();
		
		if(m_Label != null)
		{
			// Uses the singleton asset so the text can be previewed from the context menu outside
			// play mode.
			m_Label.text = ZenveVio.Singleton<ZenveVio.LocalisationManager>.Instance.GetLocalisation(m_Id);
		}
	}

	void GetLable()
	{
		if(m_Label == null)
		{
			m_Label = GetComponent<UILabel>();
		}
	}
}
