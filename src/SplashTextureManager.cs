/*
 * Shares one loading-screen texture by reference count. The static Instance lazily creates a
 * single manager for one Resources path. RequestTexture loads the asset on the first request and
 * returns the same texture afterwards, and ReturnTexture unloads it when the last holder returns
 * it.
 */
using UnityEngine;

public class SplashTextureManager
{  
    private static TextureResourceManager m_Instance;
    
    /// <summary>
    /// Gets the instance of the TexturerResourceMangager...
    /// </summary>
    /// <value>The instance.</value>
    public static TextureResourceManager Instance
    {
        get
        {
            if (m_Instance == null ) 
            {
                m_Instance = new TextureResourceManager("Core/Textures/LoadingScreen");
            }
            return m_Instance; 	
        }
    }    
}

[System.Serializable]
public class TextureResourceManager
{
    string m_TexturePath;
    Texture m_Texture;
        
    [SerializeField]
    UITexture m_ScreenTexture;
    
    public TextureResourceManager ( string lTexturePath )
    {
        m_TexturePath = lTexturePath;
        m_Texture = null;
    }
    
    public int	ReferenceCount
    {
        get; private set;
    }
    
    public Texture	RequestTexture()
    {
        if(ReferenceCount == 0)
        {
            m_Texture = Resources.Load(m_TexturePath) as Texture;
        }
        ReferenceCount++;
        
        return m_Texture;
    }
    
    public void ReturnTexture ( Texture lTexture )
    {
        if ( lTexture == null )   return;
        if ( m_Texture == null )  return;
        // Null, already-unloaded or different textures are ignored, so only a matching return
        // lowers the count: two requests followed by two returns reach zero and unload the
        // texture.
        if ( lTexture != m_Texture )    return;
        
        ReferenceCount--;
        
        if (ReferenceCount == 0)
        {
            Resources.UnloadAsset(m_Texture);
            m_Texture = null;
        }
    }
}
