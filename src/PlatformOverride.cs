/*
 * Pairs a platform name with an integer weight. The Restrict attribute offers the names returned
 * by RestrictPlatformName, which reads them from the ThemeManager singleton, so that instance must
 * exist while the field is edited.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using AdvancedInspector;

[System.Serializable]
[ExpandableAttribute()]
[AdvancedInspector(true)]
public class PlatformOverride {
    [Descriptor("Platform Name", "")]
    [Restrict("RestrictPlatformName", RestrictDisplay.Toolbox)]
    public string m_Name;
    public int m_Weight;

    IList RestrictPlatformName() {
        return SingletonMonoBehaviour<ThemeManager>.Instance.PlatformNames;
    }
}
