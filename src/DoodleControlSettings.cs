/*
 * Adds a velocity and a tilt sensitivity, defaulting to 1, to ControlSettings.
 */
using AdvancedInspector;
using UnityEngine;

[System.Serializable]
public class DoodleControlSettings : ControlSettings
{
	public float m_Velocity = 0.0f;
	public float m_TiltSensitivity = 1;
}
