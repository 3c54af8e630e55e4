/*
 * Root component for boss levels. It reports LevelType.Boss and shows the stored level radius
 * read-only in the inspector. On Start, which also runs in edit mode, it sends its scroll speed to
 * the theme manager's SetSpeed.
 */
using UnityEngine;
using AdvancedInspector;

[ExecuteInEditMode()]
[AdvancedInspector(true, false)]
public class BossRoot:LevelDataBase
{
    [SerializeField()]
    Vector2 m_ScrollSpeed = new Vector2(0.0f, 0.25f);

    [SerializeField(), HideInInspector()]
    private float m_LevelRadius = 5.0f;
    [Inspect()]
    public float LevelRadius
    {
        get
        {
            return m_LevelRadius;
        }
    }

    public override LevelType GetLevelType()
    {
        return (LevelType.Boss);
    }

    public override void Start()
    {
        if(ThemeManager.Instance != null)
        {
            ThemeManager.Instance.gameObject.SendMessage("SetSpeed", m_ScrollSpeed);
        }
    }
}
