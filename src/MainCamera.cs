/*
 * Singleton whose FarClip setter writes the assigned camera's far clip plane, ignoring the write
 * when no camera is set.
 */
using UnityEngine;

public class MainCamera : SingletonMonoBehaviour<MainCamera> {
    [SerializeField] Camera m_Camera;

    public float FarClip{
        set{
            if( m_Camera != null ){
                m_Camera.farClipPlane = value;
            }
        }
    }
}
