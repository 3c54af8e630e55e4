/*
 * Restarts the Animation component's start clip at a random time and speed whenever the object is
 * enabled or ResetObject is called. When no clip name is set, it takes the default clip's name
 * once and keeps it. Without an Animation component or any clip name, it does nothing.
 */
using UnityEngine;
using AdvancedInspector;

[System.Serializable]
[ExpandableAttribute(true)]

[AdvancedInspector(true)]
public class RandomAnimationSettings : MonoBehaviour 
{    
    [SerializeField]
    string m_StartClipName;
    [SerializeField]
    [RangeValue(0,1)]
    RangeFloat m_NormalizedStartTime = new RangeFloat(0,0);
    [SerializeField]
    [RangeValue(0,2)]
    RangeFloat m_Speed = new RangeFloat(1,1);

    void OnEnable()
    {
        ResetObject();
    }

    public void ResetObject()
    {
        Init();
    }

	void Init () 
    {
        Animation lAnimation = GetComponent<Animation>();
        if (lAnimation == null)
        {
            return;
        }

        if((string.IsNullOrEmpty(m_StartClipName) && lAnimation.clip != null))
        {
            m_StartClipName = lAnimation.clip.name;
        }

        if (string.IsNullOrEmpty(m_StartClipName))
        {
            return;
        }
        lAnimation.Stop(m_StartClipName);
        // The start time is a fraction of the default clip's length: with length 2 and a range of
        // 0.25 to 0.5, it falls between 0.5 and 1 second. The default ranges give time 0 and speed
        // 1.
        lAnimation[m_StartClipName].time = lAnimation.clip.length * Random.Range(m_NormalizedStartTime.min, m_NormalizedStartTime.max);
        lAnimation[m_StartClipName].speed = Random.Range(m_Speed.min, m_Speed.max);

        // Without playAutomatically, the clip is left stopped with its new time and speed.
        if (lAnimation.playAutomatically)
        {
            lAnimation.Play(m_StartClipName);
        }
    }
}
