/*
 * Holds an inspector-editable array of Vector3 offsets and has no behaviour of its own.
 */
using UnityEngine;

public class CameraCharacterOffset : MonoBehaviour {

    public Vector3[] m_CharacterOffset;
}
