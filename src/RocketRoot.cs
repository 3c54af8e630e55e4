/*
 * Root component for rocket levels. It reports LevelType.Rocket and exposes its serialized world
 * width read-only.
 */
using UnityEngine;
using AdvancedInspector;

[ExecuteInEditMode()]
[AdvancedInspector(true, false)]
public class RocketRoot:LevelDataBase
{
    [SerializeField()]
    float m_WorldWidth = 0.0f;

    public float WorldWidth
    {
        get
        {
            return(m_WorldWidth);
        }
    }

    public override LevelType GetLevelType()
    {
        return(LevelType.Rocket);
    }
}
