/*
 * Fills the children of this object with collectable references. One randomly chosen child gets
 * the main pickup and every other child gets the sub pickup, each lifted by the collectable's
 * RowHeightOffset taken from ThemeManager. It runs in Awake, and again in OnEnable and Start only
 * when LevelHelpers reports the editor.
 */
using UnityEngine;

public class RandomPickup : MonoBehaviour 
{
	/// <summary>
	/// Both names are hidden in the inspector and read through the properties below; an empty name
	/// means that role is skipped.
	/// </summary>
	[SerializeField]
    [HideInInspector]
    string m_MainPickupRefrenceName;
    [SerializeField]
    [HideInInspector]
    string m_SubPickupRefrenceName;

    public string MainReferencedTypeName { get { return m_MainPickupRefrenceName; } }
    public string SubReferencedTypeName { get { return m_SubPickupRefrenceName; } }
    void Awake()
    {
        InitRandomPickup();
    }

    void OnEnable()
    {
        if (FFLevelEditorHelpers.LevelHelpers.IsEditor)
        {
            InitRandomPickup();
        }
    }

    void Start()
    {
        if (FFLevelEditorHelpers.LevelHelpers.IsEditor)
        {
            InitRandomPickup();
        }
    }

    void InitRandomPickup()
    {
        Transform lPlatformPickup = null;
        GameObject lGameObject = null;

        // Random.Range with ints excludes the upper bound, so with 3 children the main row is 0, 1
        // or 2. With no children, the loop does not run.
        int lMainRow = Random.Range(0, transform.childCount);
        CollectableDetails lDetails = null;
        Vector3 lPosition = Vector3.zero;
        
        // Spawn collectables
        for(int i = 0; i < transform.childCount; ++i)
        {
            lPlatformPickup = transform.GetChild(i);
            if(lMainRow == i)
            {
                // If the main name is empty, the chosen child gets nothing and does not fall back
                // to the sub pickup.
                if( !string.IsNullOrEmpty(m_MainPickupRefrenceName) )
                {
                    lGameObject = FFLevelEditorHelpers.LevelHelpers.CreateCollectableReference(m_MainPickupRefrenceName, m_MainPickupRefrenceName, lPlatformPickup);
                    lDetails = SingletonMonoBehaviour<ThemeManager>.Instance.GetCollectableByName(m_MainPickupRefrenceName);
                    lPosition = lGameObject.transform.position;
                    // Example: a reference created at y 1 with a RowHeightOffset of 0.5 ends at y
                    // 1.5.
                    lPosition.y += lDetails.RowHeightOffset;
                    lGameObject.transform.position = lPosition; 
                }
            }
            else if(!string.IsNullOrEmpty(m_SubPickupRefrenceName))
            {
                lGameObject = FFLevelEditorHelpers.LevelHelpers.CreateCollectableReference(m_SubPickupRefrenceName, m_SubPickupRefrenceName, lPlatformPickup);
                lDetails = SingletonMonoBehaviour<ThemeManager>.Instance.GetCollectableByName(m_SubPickupRefrenceName);
                lPosition = lGameObject.transform.position;
                lPosition.y += lDetails.RowHeightOffset;
                lGameObject.transform.position = lPosition;
            }
        }
    }
}
