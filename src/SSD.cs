/*
 * Before each render of its camera, publishes the object's normalized forward vector as the global
 * shader vector _CameraForwards.
 */
using UnityEngine;

public class SSD : MonoBehaviour
{
    void OnPreRender()
    {
        Shader.SetGlobalVector("_CameraForwards", transform.forward.normalized );
    
    }
}
