/*
 * Holds a serialized prefab component and, in play mode only, instantiates it on Start. It passes
 * the copy with this transform to Generic.ObjectAttach, keeps the copy's T component as Instance
 * and calls the subclass's UpdateInstance. In edit mode, Update copies the prefab's UIWidget width
 * and height onto this object's widget every frame, so the placeholder matches the prefab's size.
 */
using UnityEngine;

/// <summary>
/// Abstract base for the UIPlaceholder class with functionality for instancing 
/// and modifying a  prefab.
/// </summary>
[RequireComponent(typeof(UIWidget))]
[ExecuteInEditMode]
public abstract class UIPlaceholderBase<T> : MonoBehaviour where T : Component
{
    [SerializeField]
    private T m_Prefab;
    /// <summary>
    /// Null until CreatePrefab runs, so it stays null in edit mode.
    /// </summary>
    private T m_Instance;

    public T Prefab
    {
        get { return m_Prefab; }
    }

    public T Instance
    {
        get { return m_Instance; }
    }

    public abstract void UpdateInstance();

    protected void CreatePrefab()
    {
        if (Prefab == null)
        {
            Debug.LogError(string.Format("Null prefab on {0} ({1})", name, GetType().Name), gameObject);
            return;
        }

        GameObject lGo = Instantiate(Prefab.gameObject) as GameObject;

        Generic.ObjectAttach(lGo.transform, transform);

        m_Instance = lGo.GetComponent<T>();
        // Runs only after m_Instance is assigned, because UIPlaceholder's override reads Instance.
        UpdateInstance();
    }

    private void UpdateWidgetFromPrefab()
    {
        UIWidget lSrcWidget = Prefab.GetComponent<UIWidget>();
        UIWidget lWidget    = GetComponent<UIWidget>();

        // Without a widget on the prefab, the warning is logged and this widget's size stays as it
        // is.
        if (lSrcWidget == null)
        {
            Debug.LogWarning("Expected UIWidget on prefab: " + Prefab.name, Prefab.gameObject);
            return;
        }

        // Match the prefab size
        lWidget.width  = lSrcWidget.width;
        lWidget.height = lSrcWidget.height;
    }

    private void Start()
    {
        // The class runs in edit mode too, so this check keeps the editor from creating instances.
        if (Application.isPlaying)
        {
            CreatePrefab();
        }
    }

    public void OnDrawGizmos()
    {
        DrawGizmos(false);
    }

    public void OnDrawGizmosSelected()
    {
        DrawGizmos(true);
    }

    protected virtual void DrawGizmos(bool lSelected)
    {
    }

    private void Update()
    {
        if (!Application.isPlaying && Prefab != null)
        {
            UpdateWidgetFromPrefab();
        }
    }
}
