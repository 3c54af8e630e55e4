/*
 * Pushes lighting, fog, water, shadow and ambient-occlusion values to global shader properties
 * every LateUpdate, in edit mode as well as play mode. When a settings asset is assigned, its
 * values are copied into the local fields each frame before publishing, and its far clip goes to
 * the main camera. Without an asset, the last copied values or the field defaults are published.
 * Assigning Settings also swaps the sky and zone particle prefabs at once. The GLOBAL_AO keyword
 * and the AO camera object both follow one flag, which a debug toggle can change in play mode.
 */
using UnityEngine;
using AdvancedInspector;

[AdvancedInspector]
[ExecuteInEditMode]
public class StandardShaderController : SingletonMonoBehaviour<StandardShaderController>
{
    static int s_MoonbugAtToggleId;

    //Ao
    [Group("Ambient Oclusion", Expandable = false)]
    [SerializeField]
    bool m_AoGlobal = true;
    [Group("Ambient Oclusion")]
    [SerializeField]
    GameObject m_AoCamera = null;

    //Settings file
    [Expandable]
    [SerializeField]
    StandardShaderSettings m_Current = null;

    //Shader property names
    int id_FFR_FogEnd;
    int id_FFR_FogDensity;

    //Values
    float m_FogStart = 120.0f;
    /// <summary>
    /// These defaults match those of StandardShaderSettings, so assigning an asset that keeps its
    /// default values changes nothing.
    /// </summary>
    float m_FogEnd = 140.0f;
    float m_FogDensity = 0.75f;
    float m_FarClip = 200.0f;

    Texture2D m_LightRamp = null;
    Texture2D m_LightRampEnemy = null;
    Vector3 m_Light0Dir = Vector3.zero;
    float m_Light0Bias = 0.0f;
    Vector3 m_Light1Dir = Vector3.zero;
    float m_Light1Bias = 0.0f;

    //Shader property names
    int id_LightRamp;
    int id_LightRampEnemy;
    int id_Light0Dir;
    int id_Light0Intensity;
    int id_Light1Dir;
    int id_Light1Intensity;

    Color m_WaterTintBase = Color.white;
    Color m_WaterTintWaves = Color.white;

    //Shader property names
    int id_WaterTintBase;
    int id_WaterTintWaves;

    Color m_ShadowColour = Color.white;

    //Shader property names
    int id_ShadowColour;

    Color m_AoColour = Color.white;
    float m_AoStrength = 0.0f;

    //Shader property names
    int id_FFR_AoColour;
    int id_FFR_AoStrength;

    public override void Awake()
    {
        base.Awake();

        //Cache shader property names
        id_FFR_FogEnd = Shader.PropertyToID("FFR_FogEnd");
        id_FFR_FogDensity = Shader.PropertyToID("FFR_FogDensity");

        id_LightRamp = Shader.PropertyToID("_LightRamp");
        id_LightRampEnemy = Shader.PropertyToID("_LightRampEnemy");
        id_Light0Dir = Shader.PropertyToID("_Light0Dir");
        id_Light0Intensity = Shader.PropertyToID("_Light0Intensity");
        id_Light1Dir = Shader.PropertyToID("_Light1Dir");
        id_Light1Intensity = Shader.PropertyToID("_Light1Intensity");

        id_WaterTintBase = Shader.PropertyToID("_WaterTintBase");
        id_WaterTintWaves = Shader.PropertyToID("_WaterTintWaves");

        id_ShadowColour = Shader.PropertyToID("_ShadowColour");

        id_FFR_AoColour = Shader.PropertyToID("FFR_AoColour");
        id_FFR_AoStrength = Shader.PropertyToID("FFR_AoStrength");

        //Ao
        if (m_AoGlobal == true)
        {
            // The flag is applied here as well, so the keyword and the AO camera are set before
            // the first LateUpdate.
            Shader.EnableKeyword("GLOBAL_AO");
        }
        else
        {
            Shader.DisableKeyword("GLOBAL_AO");
        }

        if (m_AoCamera != null)
        {
            m_AoCamera.SetActive(m_AoGlobal);
        }
    }

    void Start()
    {
        if (Application.isPlaying == true)
        {
            // The toggle only writes the flag; LateUpdate applies it to the keyword and the AO
            // camera on the next frame.
            s_MoonbugAtToggleId = MoonBug.AddToggle(-1, "Ao", m_AoGlobal, (bool lState) => { m_AoGlobal = lState; });
        }
    }

    void LateUpdate()
    {
        // Without an asset the fields keep their last values, so clearing Settings freezes the
        // look rather than resetting it.
        if (m_Current != null)
        {
            m_FogStart = m_Current.FogStart;
            m_FogEnd = m_Current.FogEnd;
            m_FogDensity = m_Current.FogDensity;
            m_FarClip = m_Current.FarClip;

            m_LightRamp = m_Current.LightRamp;
            m_LightRampEnemy = m_Current.LightRampEnemy;
            m_Light0Dir = m_Current.Light0Dir;
            m_Light0Bias = m_Current.Light0Bias;
            m_Light1Dir = m_Current.Light1Dir;
            m_Light1Bias = m_Current.Light1Bias;

            m_WaterTintBase = m_Current.WaterTintBase;
            m_WaterTintWaves = m_Current.WaterTintWaves;

            m_ShadowColour = m_Current.ShadowColour;

            m_AoColour = m_Current.AoColour;
            m_AoStrength = m_Current.AoStrength;

            if (SingletonMonoBehaviour<MainCamera>.Instance != null)
            {
                SingletonMonoBehaviour<MainCamera>.Instance.FarClip = m_Current.FarClip;
            }
        }

        Shader.SetGlobalFloat(id_FFR_FogEnd, m_FogEnd);
        // Density is spread over the fog range: the defaults give 0.75 / (140 - 120) = 0.0375.
        // FogEnd must stay above FogStart for the value to be finite and positive.
        Shader.SetGlobalFloat(id_FFR_FogDensity, m_FogDensity / (m_FogEnd - m_FogStart));

        Shader.SetGlobalTexture(id_LightRamp, m_LightRamp);
        Shader.SetGlobalTexture(id_LightRampEnemy, m_LightRampEnemy);
        // The stored vector holds Euler angles in degrees, turned into a direction by rotating
        // forward: (90, 0, 0) gives (0, -1, 0), straight down.
        Shader.SetGlobalVector(id_Light0Dir, Quaternion.Euler(m_Light0Dir) * Vector3.forward);
        // The bias value is what feeds the intensity property.
        Shader.SetGlobalFloat(id_Light0Intensity, m_Light0Bias);
        Shader.SetGlobalVector(id_Light1Dir, Quaternion.Euler(m_Light1Dir) * Vector3.forward);
        Shader.SetGlobalFloat(id_Light1Intensity, m_Light1Bias);

        Shader.SetGlobalColor(id_WaterTintBase, m_WaterTintBase);
        Shader.SetGlobalColor(id_WaterTintWaves, m_WaterTintWaves);

        Shader.SetGlobalColor(id_ShadowColour, m_ShadowColour);

        Shader.SetGlobalColor(id_FFR_AoColour, m_AoColour);
        Shader.SetGlobalFloat(id_FFR_AoStrength, m_AoStrength);

        //Ao
        if (m_AoGlobal == true)
        {
            Shader.EnableKeyword("GLOBAL_AO");
        }
        else
        {
            Shader.DisableKeyword("GLOBAL_AO");
        }

        if (m_AoCamera != null)
        {
            m_AoCamera.SetActive(m_AoGlobal);
        }
    }

    public StandardShaderSettings Settings
    {
        get { return m_Current; }
        set
        {
            // The prefabs change here at once, while the shader values change on the next
            // LateUpdate. The prefabs are read from value whenever either controller exists, so
            // value must then be non-null.
            m_Current = value;

            if (SingletonMonoBehaviour<SkyboxController>.Instance != null)
            {
                SingletonMonoBehaviour<SkyboxController>.Instance.SkyPrefab = m_Current.SkyPrefab;
            }

            if (SingletonMonoBehaviour<ZoneParticlesController>.Instance != null)
            {
                SingletonMonoBehaviour<ZoneParticlesController>.Instance.ParticlePrefab = m_Current.ZoneParticlePrefab;
            }
        }
    }
}
