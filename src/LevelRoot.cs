/*
 * Root component for general levels. On Start, which also runs in edit mode, it hands its scroll
 * speed to the theme manager's SetSpeed through SendMessage. It reports its own transform position
 * as the start platform.
 */
using UnityEngine;
using AdvancedInspector;

[ExecuteInEditMode()]
[AdvancedInspector(true, false)]
public class LevelRoot : LevelDataBase
{
    [SerializeField()]
    StandardShaderSettings m_DebugLightingSettings = null;
    
    [Group("Editor"), Expandable(), SerializeField()]
    ResolvableTransformReference m_StartPlatform = null;

    [SerializeField()]
    Vector2 m_ScrollSpeed = new Vector2(0.0f, 0.25f);

    public override LevelType GetLevelType()
    {
        return(LevelType.General);
    }

    public override void Start()
    {
        if(ThemeManager.Instance != null)
        {
            ThemeManager.Instance.gameObject.SendMessage("SetSpeed", m_ScrollSpeed);
        }
    }

    public void SetStartPlatform(Transform lTransform)
    {
    }

    public Vector3 StartPlatform()
    {
        return transform.position;
    }
}
