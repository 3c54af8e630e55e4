/*
 * Manages a pooled paint splat. On enable it plays a sound and registers with PaintManager; on
 * disable it unregisters and asks for a delayed return to the pool.
 */
using UnityEngine;


/// <summary>
/// Behavoir controller for a splatter (paint) object within the game.
/// </summary>

public class PaintHandler : MonoBehaviour 
{
    [SerializeField] private Renderer m_PaintRenderer;
	[SerializeField]private AudioSource m_AudioSource;

    private MaterialPropertyBlock m_Properties = new MaterialPropertyBlock();

    public void OnEnable()
    {
        SingletonMonoBehaviour<PaintManager>.Instance.PlaySound(m_AudioSource);
        SingletonMonoBehaviour<PaintManager>.Instance.AddActivePaintSplatter(this);
    }

    public void OnDisable()
    {
        Return();
        SingletonMonoBehaviour<PaintManager>.Instance.RemoveActivePaintSplatter(this);
    }
    public void ReturnToPool()
    {
        SingletonMonoBehaviour<PaintManager>.Instance.ReturnObject(gameObject);
    }

	public void Return()
	{
		SingletonMonoBehaviour<PaintManager>.Instance.ReturnObjectDelay(gameObject);
	}

    public void SetColour(Color lColour)
    {
        // A property block sets the colour per renderer without altering the shared material.
        m_Properties.SetColor("_Color", lColour);
        m_PaintRenderer.SetPropertyBlock(m_Properties);
    }

    public void SetPaintRenderOffset(int lOffset)
    {
        // Reading material gives this renderer its own material instance; the queue is 2200 plus
        // the splat's index in the active list.
        m_PaintRenderer.material.renderQueue = 2200 + lOffset;
    }
}
