/*
 * Advances every child particle system by unscaled time times speed each frame, so effects keep
 * moving while Time.timeScale is 0.
 */
using UnityEngine;

public class UnscaledTimeParticles : MonoBehaviour {

    ParticleSystem[] systems;
    public float speed = 1f;

	void Awake () {
        systems = GetComponentsInChildren<ParticleSystem>(true);
	}
	
	// Update is called once per frame
	void Update () {

        for (int i = 0; i < systems.Length; i++)
        {
            systems[i].Simulate(Time.unscaledDeltaTime * speed,false,false);
        }
	}
}
