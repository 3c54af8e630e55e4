/*
 * Records the local position in Awake. ResetPlatform puts the object back there with identity
 * world rotation and a downward unit velocity, which needs a Rigidbody on the same object.
 */
using UnityEngine;

public class PlatformReset : MonoBehaviour {

    Vector3 m_ResetPosition = Vector3.zero; 
	// Use this for initialization
	void Awake () {
        m_ResetPosition = transform.localPosition;
	}

    void ResetPlatform()
    {
        transform.localPosition = m_ResetPosition;
        transform.rotation = Quaternion.identity;
        this.GetComponent<Rigidbody>().velocity = Vector3.down;
    }
}
