/*
 * Hands out pooled paint splats, tints them and tracks the ones that are enabled. PaintSplat takes
 * a splat from the pool and sets its colour and scale. SplatterScatter takes several splats,
 * spreads them along x and queues each for activation after a random delay, which Update counts
 * down. Enabled splats register in a static list, and before each game camera renders, every splat
 * gets a render queue from its index.
 */
using System;
using System.Collections.Generic;
using AdvancedInspector;
using UnityEngine;

/// <summary>
/// Enables spawning of paint to the game space.
/// </summary>
[AdvancedInspector(true, true)]
public class PaintManager : PoolManagerBase<PaintManager>
{

    /// <summary>
    /// A taken splat and the seconds left before Update activates it.
    /// </summary>
    private class TimedSplatter
    {
        public AssetToken m_Object;
        public float m_Time;
    }
    [Expandable(true)]
    [SerializeField] private AudioPoolRandomClip m_SplatSounds;
    private List<TimedSplatter> m_TimedSplatter = new List<TimedSplatter>();

    /// <summary>
    /// Static and shared by every splat; Awake replaces it, so it holds only splats registered
    /// after the latest Awake.
    /// </summary>
    static private List<PaintHandler> s_ActivePaintSplats;

    #region MonoBehaviour Methods
    public override void Awake()
    {
        s_ActivePaintSplats = new List<PaintHandler>(32); // Initial size of spatter count, this can grow.

        base.Awake();

        // Removing before adding keeps a single subscription if Awake runs more than once.
        Camera.onPreRender -= ConfigureActivePaintSplatters;
        Camera.onPreRender += ConfigureActivePaintSplatters;
    }

    public override void Update()
    {
        base.Update();
        if (m_TimedSplatter.Count > 0)
        {
            // Walks backwards so RemoveAt does not shift entries that are still to be visited.
            for (int i = m_TimedSplatter.Count - 1; i >= 0; --i)
            {
                m_TimedSplatter[i].m_Time -= Time.deltaTime;
                if (m_TimedSplatter[i].m_Time <= 0)
                {
                    m_TimedSplatter[i].m_Object.assetGameObject.SetActive(true);
                    m_TimedSplatter.RemoveAt(i);
                }
            }
        }

    }
    #endregion

    #region Methods
    /// <summary>
    /// Takes splats from the pool to show the little scatter bits of paint
    /// </summary>
    /// <param name="lTransform">Transform.</param>
    /// <param name="lColor">Color.</param>
    /// <param name="lCount">Count.</param>
    /// <param name="lMinTime">Minimum Time.</param>
    /// <param name="lMaxTime">Max Time.</param>
    public void SplatterScatter(Transform lTransform, Color lColor, int lCount, float lMinTime, float lMaxTime)
    {
        for (int i = 0; i < lCount;++i )
        {
            AssetToken lObject = PaintSplat(lColor, 5.5f);
            if (lObject != null)
            {
                Transform lParticle = lObject.assetTransform.Find("Splatter");
                if (lParticle != null)
                {
                    Vector3 lPos = lTransform.position;
                    lPos.y = 0;
                    // The int overload of Random.Range excludes 3, so the offset is one of -6, -4,
                    // -2, 0, 2 or 4.
                    lPos.x += UnityEngine.Random.Range(-3, 3) * 2;
                    lObject.assetTransform.position = lPos;
                    lObject.assetTransform.rotation =  Quaternion.Euler(-90, 0, 0);
                    lParticle.localPosition = Vector3.zero;

                    TimedSplatter lNewObject = new TimedSplatter();
                    // Each splat stays inactive until this delay runs out in Update.
                    lNewObject.m_Time = UnityEngine.Random.Range(lMinTime, lMaxTime);
                    lNewObject.m_Object = lObject;
                    m_TimedSplatter.Add(lNewObject);

                }
            }
        }
    }
    /// <summary>
    /// Shows a paint splat
    /// </summary>
    /// <param name="lColor">Color of paint splat.</param>
    public AssetToken PaintSplat(Color lColor, float lDepth)
    {
        AssetToken lToken = TakeObject();
        if (lToken != null)
        {
			Transform lSplatterTransform = lToken.assetTransform.Find("Splatter");
			// A token without a Splatter child or a PaintHandler yields null, so callers must
			// check the result.
			if (lSplatterTransform != null)
			{
				SetParticleColors(lToken, lColor);

				PaintHandler lPaint = lToken.GetCachedComponent<PaintHandler>();
				if (lPaint == null)
				{
					return null;
				}
			
				lPaint.SetColour(lColor);

				// Randomise the spatter scale.
				float lScale = UnityEngine.Random.Range(1.5f, 3f);
				// The overall scale varies from 1.5 to 3, while the Splatter child keeps a fixed
				// 3, 3, 2.
				lToken.assetTransform.localScale = new Vector3(lScale, lScale, lScale);
				lSplatterTransform.localScale = new Vector3(3.0f, 3.0f, 2.0f);
				return lToken;
			}
		}
        return null;
    }

    void SetParticleColors(AssetToken lAssetToken, Color lColor)
    {

        // A taken splat is still inactive, so its inactive particles are included.
        ParticleSystem[] lParticles = lAssetToken.assetGameObject.GetComponentsInChildren<ParticleSystem>(true);

        if (lParticles != null)
        {
            for (int i = 0, n = lParticles.Length; i < n; i++)
            {
                // Multiplying also scales alpha: red (1, 0, 0, 1) becomes (0.7, 0, 0, 0.7).
                lParticles[i].startColor = lColor * 0.7f;
            }
        }
    }
    #endregion

    #region Public Methods
    public override void CLearAll()
    {
        base.CLearAll();
        // Also drops pending delayed splats so none are activated after the pool is cleared.
        m_TimedSplatter.Clear();
    }
    public void PlaySound(AudioSource lAudioSource)
    {
		m_SplatSounds.PlayClip(lAudioSource);
    }
    public void AddActivePaintSplatter(PaintHandler lSplat)
    {
        if (lSplat == null)
        {
            return;
        }
        s_ActivePaintSplats.Add(lSplat);
    }
    public void RemoveActivePaintSplatter(PaintHandler lSplat)
    {
        if (lSplat == null)
        {
            return;
        }
        s_ActivePaintSplats.Remove(lSplat);
    }
    #endregion

    private void ConfigureActivePaintSplatters(Camera lCamera)
    {
        // Only game cameras reorder the splats.
        if (lCamera.cameraType != CameraType.Game)
        {
            return;
        }

        if (s_ActivePaintSplats == null)
        {
            return;
        }

        for (int i = 0, n = s_ActivePaintSplats.Count; i < n; ++i)
        {
            // Earlier-registered splats get lower queues and draw first; a removal shifts the
            // later ones down at the next render.
            s_ActivePaintSplats[i].SetPaintRenderOffset(i);
        }
    }
}
