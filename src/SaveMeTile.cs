/*
 * Fills a tile with two captions and one image: a sprite, a texture, or a profile picture fetched
 * from a friend's image URL. Only one of the sprite and the texture is shown at a time. The
 * friend-chase path clears the texture and stores the URL, and OnEnable starts the download, so
 * the tile has to be enabled after that init for the picture to load. OnDestroy releases the
 * picture and stops any download.
 */
using FuzzNet;
using UnityEngine;

public class SaveMeTile : MonoBehaviour 
{
	[SerializeField]
	private UILabel m_TopLabel;
	[SerializeField]
	private UILabel m_BottomLabel;
	[SerializeField]
	private UISprite m_Sprite;
	[SerializeField]
	private UITexture m_Texture;

	string m_SocialURL;

	// Use this for initialization
	public void InitWithSprite (	string lTopString,
									string lBottomString,
									string lSpriteName)
	{
		m_TopLabel.text = lTopString;
		m_BottomLabel.text = lBottomString;

		m_Texture.gameObject.SetActive(false);
		m_Sprite.gameObject.SetActive(true);

		SingletonMonoBehaviour<UI>.Instance.SetSprite(m_Sprite, lSpriteName);
	}

	public void InitWithTexture(string lTopString, 
								string lBottomString,
								Texture2D lTexture)
	{
		m_TopLabel.text = lTopString;
		m_BottomLabel.text = lBottomString;

		m_Sprite.gameObject.SetActive(false);
		m_Texture.gameObject.SetActive(true);

		m_Texture.mainTexture = lTexture;
	}

	public void InitWithFriendChase(string lTopString,
									string lBottomString,
									EvneDor.MiderelTrollRace2.FriendChase.FriendChaseScore lChase)
	{
		m_TopLabel.text = lTopString;
		m_BottomLabel.text = lBottomString;
		m_Sprite.gameObject.SetActive(false);

		m_Texture.gameObject.SetActive(true);
		m_Texture.mainTexture = null;
		m_SocialURL = lChase.ImageUrl;
	}

	void	OnEnable()
	{
		// Stopping first means re-enabling never runs two downloads into the same texture.
		StopAllCoroutines();
		if(!string.IsNullOrEmpty(m_SocialURL))
		{
			StartCoroutine(FacebookLoginManager.LoadSocialNetworkProfilePictureAsync(m_SocialURL, m_Texture, null, "SaveMeTile"));
		}
	}

	public void OnDestroy()
	{
        MoonBug.LogWarning("[UI]Destroying textures from save me tile.", false);
        FacebookLoginManager.DeleteProfielPicture(m_Texture);
		StopAllCoroutines();
	}
}
