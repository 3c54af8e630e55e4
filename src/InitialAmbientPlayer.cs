/*
 * Starts the assigned ambient clip through AudioControllerNew once, when this component starts.
 */
using ZenveVio;

using UnityEngine;


public class InitialAmbientPlayer : MonoBehaviour
{

    [SerializeField]
    private AudioClipScriptableObject m_AmbientSound;

    void Start()
    {
        Singleton<AudioControllerNew>.Instance.PlayAmbient( m_AmbientSound.AudioClip );
    }

}
