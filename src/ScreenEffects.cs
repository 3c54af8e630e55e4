/*
 * Pools full-screen effect objects created from prefabs indexed by eScreenEffects. ShowEffect
 * reuses an inactive pooled object of the same type or creates a new one, then sets its horizontal
 * position from an X offset and moves it to first sibling. HideAllScreenEffects destroys every
 * pooled object and starts an empty pool.
 */
using BrivaRo;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
[AdvancedInspector.AdvancedInspector(true)]
public class ScreenEffects : SingletonMonoBehaviour<ScreenEffects>
{

    [SerializeField]
    GameObject[] m_ScreenEffectTypes;

    List<GameObject> m_ScreenEffects;

    [SerializeField]
    float m_MinSplatLimit;

    [SerializeField]
    float m_MaxSplatLimit;

    public override void Awake()
    {
        // The pool list is created before base.Awake runs.
        m_ScreenEffects = new List<GameObject>();
        base.Awake();
    }

    public void ShowEffect(eScreenEffects lEffect)
    {
        ShowEffect(lEffect, 0);
    }

    public void ShowEffect(eScreenEffects lEffect, float lXOffset)
    {
        if ((int)lEffect < 0 || (int)lEffect >= m_ScreenEffectTypes.Length || m_ScreenEffectTypes[(int)lEffect] == null)
        {
            Debug.LogError("[ScreenEffects] Invalid effect index");
            return;
        }

        for (int i = 0; i < m_ScreenEffects.Count; i++)
        {
            // Each pooled object must carry a ScreenEffect component. Only inactive objects of the
            // matching type are reused.
            if (m_ScreenEffects[i].GetComponent<ScreenEffect>().GetEffectType == lEffect)
            {
                if (!m_ScreenEffects[i].activeSelf)
                {
                    m_ScreenEffects[i].SetActive(true);
                    OffSetEffect(m_ScreenEffects[i], lXOffset);
                    return;
                }
            }
        }

        //Pool full, make a new one.
        GameObject newEffect = CreateScreenEffect((int)lEffect);
        OffSetEffect(newEffect, lXOffset);

    }

    public void HideAllScreenEffects()
    {
        for (int i = 0; i < m_ScreenEffects.Count; i++)
        {
            // Objects are destroyed rather than deactivated, so the pool is rebuilt from scratch
            // afterwards.
            Destroy(m_ScreenEffects[i]);
        }
        m_ScreenEffects = new List<GameObject>();
    }

    public GameObject CreateScreenEffect(int lNewEffectIndex)
    {
        GameObject newEffect = Instantiate(m_ScreenEffectTypes[lNewEffectIndex]);
        newEffect.transform.parent = transform;
        // New effects start at world position zero with unit local scale, and are then added to
        // the pool.
        newEffect.transform.position = Vector3.zero;
        newEffect.transform.localScale = Vector3.one;
        newEffect.SetActive(true);
        m_ScreenEffects.Add(newEffect);

        return newEffect;
    }

    private void OffSetEffect(GameObject lEffect, float lXOffset)
    {
        // The offset is |x| / max, squared, and given the opposite sign to x, then clamped between
        // the min and max limits. Example with max 2: x = 1 gives 0.5, squared 0.25, so the result
        // is -0.25.
        float xOffsetSquared = Mathf.Abs(lXOffset) / m_MaxSplatLimit;
        float offSet = Mathf.Clamp(Mathf.Sign(-lXOffset) * (xOffsetSquared * xOffsetSquared), SingletonMonoBehaviour<ScreenEffects>.Instance.m_MinSplatLimit, SingletonMonoBehaviour<ScreenEffects>.Instance.m_MaxSplatLimit);
        lEffect.transform.position = new Vector3(offSet, lEffect.transform.position.y, lEffect.transform.position.z);
        lEffect.transform.SetAsFirstSibling();
    }
}
