/*
 * Drives wave parameters on a renderer's shader through a MaterialPropertyBlock. Update advances
 * two wave timers and an ambient timer each frame and pushes every value to the renderer. Splash
 * resets one wave timer, alternating between the two, so a new wave starts while the previous one
 * keeps running. Wavelengths are passed as reciprocals.
 */
using UnityEngine;
using AdvancedInspector;

[AdvancedInspector(true, false)]
public class BossWaveController : MonoBehaviour
{
    [Inspect(Priority = 100)]
    [SerializeField]
    private Renderer m_Renderer;

    [SerializeField]
    private float m_WaveLength = 1.0f;
    [SerializeField]
    private float m_Amplitude = 1.0f;
    [SerializeField]
    private float m_Speed = 1.0f;
    [SerializeField]
    private float m_AmbientWaveLength = 1.0f;
    [SerializeField]
    private float m_AmbientAmplitude = 0.5f;
    [SerializeField]
    private float m_AmbientSpeed = 1.0f;
    /// <summary>
    /// Chooses which wave timer the next Splash resets.
    /// </summary>
    private bool m_WaveOne = true;

    private MaterialPropertyBlock m_PropertyBlock;
    private int id_WaveTime;
    private int id_WaveTime2;
    private int id_WaveLength;
    private int id_Amplitude;
    private int id_AmbientTime;
    private int id_AmbientWaveLength;
    private int id_AmbientAmplitude;

    private float m_WaveTime;
    private float m_WaveTime2;
    private float m_AmbientTime;

    private void Awake()
    {
        if(m_Renderer == null)
        {
            // Without a renderer the component removes itself, and m_PropertyBlock stays null.
            Destroy(this);
            return;
        }
        m_PropertyBlock = new MaterialPropertyBlock();

        // IDs are looked up once, so the per-frame SetFloat calls use integers rather than
        // strings.
        id_WaveTime = Shader.PropertyToID("id_WaveTime");
        id_WaveTime2 = Shader.PropertyToID("id_WaveTime2");
        id_WaveLength = Shader.PropertyToID("id_WaveLength");
        id_Amplitude = Shader.PropertyToID("id_Amplitude");
        id_AmbientTime = Shader.PropertyToID("id_AmbientTime");
        id_AmbientWaveLength = Shader.PropertyToID("id_AmbientWaveLength");
        id_AmbientAmplitude = Shader.PropertyToID("id_AmbientAmplitude");
        
    }

    [Inspect(Priority = 1000)]
    public void Splash()
    {
        if(m_WaveOne)
        {
            m_WaveTime = 0.0f;
            // The zero is pushed at once, so the reset shows even when Splash runs after this
            // frame's Update.
            m_PropertyBlock.SetFloat(id_WaveTime, m_WaveTime);
        }
        else
        {
            m_WaveTime2 = 0.0f;
            m_PropertyBlock.SetFloat(id_WaveTime2, m_WaveTime2);
        }

        m_Renderer.SetPropertyBlock(m_PropertyBlock);

        m_WaveOne = !m_WaveOne;
    }

    private void Update()
    {
        m_WaveTime += Time.deltaTime * m_Speed;
        m_WaveTime2 += Time.deltaTime * m_Speed;
        m_AmbientTime += Time.deltaTime * m_AmbientSpeed;

        m_PropertyBlock.SetFloat(id_WaveTime, m_WaveTime);
        m_PropertyBlock.SetFloat(id_WaveTime2, m_WaveTime2);
        // The shader receives the reciprocal; a wavelength of 2 gives 0.5.
        m_PropertyBlock.SetFloat(id_WaveLength, 1.0f / m_WaveLength);
        m_PropertyBlock.SetFloat(id_Amplitude, m_Amplitude);
        m_PropertyBlock.SetFloat(id_AmbientTime, m_AmbientTime);
        m_PropertyBlock.SetFloat(id_AmbientWaveLength, 1.0f / m_AmbientWaveLength);
        m_PropertyBlock.SetFloat(id_AmbientAmplitude, m_AmbientAmplitude);

        // Values set on the block reach the renderer only when the block is assigned again.
        m_Renderer.SetPropertyBlock(m_PropertyBlock);
    }
}
