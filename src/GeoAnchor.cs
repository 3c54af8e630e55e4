/*
 * Exposes a read-only radius set in the Inspector, with at most one per GameObject.
 */
using UnityEngine;

[DisallowMultipleComponent]
public class GeoAnchor : MonoBehaviour
{
    [SerializeField]
    private float m_Radius;

    public float Radius
    {
        get { return m_Radius; }
    }
	
}
