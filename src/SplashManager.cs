/*
 * Singleton pool of paint splats. PaintSplat takes a random splat and tints its particle systems.
 * SplatterScatter takes several splats and places them on the ground near a transform, each with a
 * random delay. Update activates each queued splat once its delay runs out. CLearAll also drops
 * the pending delays, so splats queued for return are not shown.
 */
using UnityEngine;
using System.Collections.Generic;
using AdvancedInspector;

[AdvancedInspector(true, true)]
public class SplashManager : PoolManagerBase<SplashManager> 
{
    private class TimedSplatter
    {
        public AssetToken m_Object;
        public float m_Time;
    }

    List<TimedSplatter> m_TimedSplatter = new List<TimedSplatter>();

    [SerializeField]
    [Expandable]
    AudioPoolRandomClip m_SplatSounds;

    public override void Update()
    {
        base.Update();

        if (m_TimedSplatter.Count > 0)
        {
            // Walks backwards so RemoveAt keeps the unvisited entries in place.
            for (int i = m_TimedSplatter.Count - 1; i >= 0; i--)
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


    public void SplatterScatter(Transform lTransform, Color lColor, int lCount, float lMinTime, float lMaxTime)
    {
        for (int i = 0; i < lCount; i++)
        {
            AssetToken lToken = PaintSplat(lColor, 5.5f);
            if (lToken != null)
            {
                Transform lSplatter = lToken.assetTransform.Find("Splatter");

                if (lSplatter != null)
                {
                    Vector3 lPosition = lTransform.position;
                    // Puts the splat at y=0. Random.Range with ints excludes 3, so the x offset is
                    // -6, -4, -2, 0, 2 or 4.
                    lPosition.y = 0;

                    lPosition.x += UnityEngine.Random.Range(-3, 3) * 2;

                    lToken.assetTransform.position = lPosition;
                    // A -90 degree turn about X points the splat's forward axis straight up.
                    lToken.assetTransform.rotation = Quaternion.Euler(-90, 0, 0);

                    lSplatter.localPosition = Vector3.zero;

                    TimedSplatter lTime = new TimedSplatter();
                    // Each splat draws its own delay, so a scatter appears staggered.
                    lTime.m_Time = UnityEngine.Random.Range(lMinTime, lMaxTime);
                    lTime.m_Object = lToken;

                    m_TimedSplatter.Add(lTime);
                }
            }
        }
    }

    public AssetToken PaintSplat(Color lColor, float lDepth)
    {
        // Taken splats stay inactive; callers activate them after placing, either directly or
        // through the timed queue.
        AssetToken lAssetToken = TakeObject();

        if (lAssetToken != null)
        {
            SetParticleColors(lAssetToken, lColor);
            return lAssetToken;
        }

        return null;
    }

    void SetParticleColors(AssetToken lAssetToken, Color lColor)
    {
        // A taken splat is still inactive, so its inactive particles are included.
        ParticleSystem[] lPartSys = lAssetToken.assetGameObject.GetComponentsInChildren<ParticleSystem>(true);

        if (lPartSys != null)
        {
            for (int i = 0; i < lPartSys.Length; i++)
            {
                // Particles get 70 percent of the color, and alpha is scaled too, so an opaque 1
                // becomes 0.7.
                lPartSys[i].startColor = (lColor * 0.7f);
            }
        }
    }

    public override void CLearAll()
    {
        base.CLearAll();

        m_TimedSplatter.Clear();
    }


    public void PlaySound(AudioSource lAudioSource)
    {
        m_SplatSounds.PlayClip(lAudioSource, null);
    }
}
