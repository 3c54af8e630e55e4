/*
 * A settings asset holding one look, read by StandardShaderController: light ramps and two light
 * directions, water tints, sky and zone particle prefabs, shadow and AO colours, and fog and far
 * clip distances. Fog, light and AO values have setters, while water tints, shadow colour, far
 * clip and the prefabs can only be set on the asset itself. FullSerializer does not store the
 * asset's data: the converter writes an empty string and reads any string back as a null
 * reference.
 */
using UnityEngine;
using System;
using AdvancedInspector;
using FullSerializer;

[fsObject(Converter = typeof(StandardShaderSettingsConverter))]
[AdvancedInspector]
public class StandardShaderSettings : ScriptableObject
{
    //Lighting
    [Group("Lighting", Expandable = false)]
    [SerializeField]
    Texture2D m_LightRamp = null;
    [Group("Lighting", Expandable = false)]
    [SerializeField]
    Texture2D m_LightRampEnemy = null;
    /// <summary>
    /// Euler angles in degrees, which the controller turns into a direction.
    /// </summary>
    [Group("Lighting", Expandable = false)]
    [SerializeField]
    Vector3 m_Light0Dir = Vector3.zero;
    /// <summary>
    /// Sent to the shader's _Light0Intensity property.
    /// </summary>
    [Group("Lighting", Expandable = false)]
    [SerializeField]
    float m_Light0Bias = 0.0f;
    [Group("Lighting", Expandable = false)]
    [SerializeField]
    Vector3 m_Light1Dir = Vector3.zero;
    [Group("Lighting", Expandable = false)]
    [SerializeField]
    float m_Light1Bias = 0.0f;

    //Water
    [Group("Water", Expandable = false)]
    [SerializeField]
    Color m_WaterTintBase = Color.white;
    [Group("Water", Expandable = false)]
    [SerializeField]
    Color m_WaterTintWaves = Color.white;

    //Skybox
    [Group("Skybox", Expandable = false)]
    [SerializeField]
    [DontAllowSceneObject]
    GameObject m_SkyPrefab = null;

    //Shadows
    [Group("Shadow", Expandable = false)]
    [SerializeField]
    Color m_ShadowColour = Color.white;

    //Particles
    [Group("Particles", Expandable = false)]
    [SerializeField]
    [DontAllowSceneObject]
    GameObject m_ZoneParticlePrefab = null;

    //AO
    [Group("Ambient Oclusion", Expandable = false)]
    [SerializeField]
    Color m_AoColour = Color.white;
    [Group("Ambient Oclusion", Expandable = false)]
    [SerializeField]
    float m_AoStrength = 0.0f;

    //Fog
    [Group("Fog", Expandable = false)]
    [SerializeField]
    float m_FogStart = 120.0f;
    /// <summary>
    /// Must exceed FogStart, because the controller divides density by FogEnd minus FogStart.
    /// </summary>
    [Group("Fog", Expandable = false)]
    [SerializeField]
    float m_FogEnd = 140.0f;
    [Group("Fog", Expandable = false)]
    [SerializeField]
    float m_FogDensity = 0.75f;
    /// <summary>
    /// Read-only here; the controller passes it to the main camera's far clip on each frame that
    /// this asset is current.
    /// </summary>
    [Group("Fog", Expandable = false)]
    [SerializeField]
    float m_FarClip = 200.0f;

    public float FogStart
    {
        get { return m_FogStart; }
        set { m_FogStart = value; }
    }

    public float FogEnd
    {
        get { return m_FogEnd; }
        set { m_FogEnd = value; }
    }

    public float FogDensity
    {
        get { return m_FogDensity; }
        set { m_FogDensity = value; }
    }

    public float FarClip
    {
        get { return m_FarClip; }
    }

    public Texture2D LightRamp
    {
        get { return m_LightRamp; }
        set { m_LightRamp = value; }
    }

    public Texture2D LightRampEnemy
    {
        get { return m_LightRampEnemy; }
        set { m_LightRampEnemy = value; }
    }

    public Vector3 Light0Dir
    {
        get { return m_Light0Dir; }
        set { m_Light0Dir = value; }
    }

    public float Light0Bias
    {
        get { return m_Light0Bias; }
        set { m_Light0Bias = value; }
    }

    public Vector3 Light1Dir
    {
        get { return m_Light1Dir; }
        set { m_Light1Dir = value; }
    }

    public float Light1Bias
    {
        get { return m_Light1Bias; }
        set { m_Light1Bias = value; }
    }

    public Color WaterTintBase
    {
        get { return m_WaterTintBase; }
    }

    public Color WaterTintWaves
    {
        get { return m_WaterTintWaves; }
    }

    /// <summary>
    /// Read only when the asset is assigned to the controller's Settings, so a change on the
    /// current asset takes effect only when it is assigned again.
    /// </summary>
    public GameObject SkyPrefab
    {
        get { return m_SkyPrefab; }
    }

    public Color ShadowColour
    {
        get { return m_ShadowColour; }
    }

    public GameObject ZoneParticlePrefab
    {
        get { return m_ZoneParticlePrefab; }
    }

    public Color AoColour
    {
        get { return m_AoColour; }
        set { m_AoColour = value; }
    }

    public float AoStrength
    {
        get { return m_AoStrength; }
        set { m_AoStrength = value; }
    }
}

public class StandardShaderSettingsConverter : fsDirectConverter
{
    public override Type ModelType
    {
        get { return typeof(StandardShaderSettings); }
    }

    // The reference instance is null because we are pretty sure we will need to create it
    public override object CreateInstance(fsData data, Type storageType)
    {
        // Creates a fresh asset with default values; TryDeserialize below replaces the reference
        // with null anyway.
        return ScriptableObject.CreateInstance<StandardShaderSettings>();
    }

    public override fsResult TrySerialize(object instance, out fsData serialized, Type storageType)
    {
        serialized = new fsData(string.Empty);
        return fsResult.Success;
    }

    public override fsResult TryDeserialize(fsData data, ref object instance, Type storageType)
    {
        // Only string data is accepted, which matches what TrySerialize writes; anything else
        // fails, with the data in the message.
        if (data.IsString == false)
        {
            return fsResult.Fail("Expected string in " + data);
        }

        // The reference always comes back null, so a deserialized owner has no settings until one
        // is assigned.
        instance = null;
        return fsResult.Success;
    }
}
