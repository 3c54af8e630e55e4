/*
 * Stores a serialized geo vector and rotation next to a non-serialized anchor reference; both
 * serialization callbacks have empty bodies.
 */
using UnityEngine;

public class GeoPosition : MonoBehaviour, ISerializationCallbackReceiver
{
    private GeoAnchor m_Anchor;
    [SerializeField]
    private Vector3 m_Geo;
    [SerializeField]
    private float m_Rotation;

    public void OnAfterDeserialize()
    {
        
    }

    public void OnBeforeSerialize()
    {
        
    }
}
