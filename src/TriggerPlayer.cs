/*
 * Fires only while the current outfit equals m_ChracterName; otherwise the hit is not counted at
 * all.
 */
using AdvancedInspector;
using System;
using UnityEngine;

[Serializable]
[AdvancedInspector(true, false)]
[Expandable(true)]
public class TriggerPlayer : TriggerEvent
{
    [SerializeField]
    private string m_ChracterName;

    protected override void _DoTrigger()
    {
        if (m_ChracterName == SingletonMonoBehaviour<CharacterManager>.Instance.CurrentOutfit)
        {
            base._DoTrigger();
        }
    }
}
