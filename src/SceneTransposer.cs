using UnityEngine;

/// <summary>
/// Shifts every child of gameSceneRoot by the same amount when the focus object drifts too far,
/// keeping float positions near the origin.
/// </summary>
public class SceneTransposer : MonoBehaviour
{
    public Transform focusObject;
    public Transform gameSceneRoot;

    [Range(50.0f, 10000.0f)]
    public float relocationDistance = 50.0f;
    ParticleSystem.Particle[] worldSpaceParticles;

    void Start()
    {
        // The fixed buffer caps how many world-space particles can be shifted per system at 16384;
        // any above that are not read back.
        worldSpaceParticles = new ParticleSystem.Particle[ 16384 ];
    }

	void Update() 
    {
        if (focusObject != null && gameSceneRoot != null)
        {
            // This uses localPosition, so distance is measured in the focus object's parent space,
            // not world space.
            if (focusObject.localPosition.magnitude >= relocationDistance)
            {
                // Moving by the negated offset puts the focus object at exactly its parent's
                // origin, provided it is a direct child of gameSceneRoot.
                ExecuteMove(-focusObject.localPosition);
            }
        }
	}

    void ExecuteMove(Vector3 delta)
    {
        Transform node;

        for (int i = 0; i < gameSceneRoot.childCount; ++i)
        {
            node = gameSceneRoot.GetChild(i);
            // if there is a rigidbody, we need to use it to change it's position, or risk losing player collision
            if (node.GetComponent<Rigidbody>() != null)
            {
                node.GetComponent<Rigidbody>().MovePosition(node.GetComponent<Rigidbody>().position + delta);
            }
            // other changes are fine
            node.localPosition = node.localPosition + delta;
            // CAREFUL!!! ParticleSystem inherits from component and that has a position/localPosition
            MoveWorldSpaceParticles(node, delta);
        }
    }

    /// <summary>
    /// Walks the whole subtree, since world-space particles do not follow their transform and must
    /// be offset one by one.
    /// </summary>
    void MoveWorldSpaceParticles(Transform node, Vector3 delta)
    {
        // shuffle any particle systems that are world space simulation for motion compatibility only
        ParticleSystem ps = node.GetComponent<ParticleSystem>();
        if (ps != null)
        {
            if (ps.simulationSpace == ParticleSystemSimulationSpace.World)
            {
                int numParticlesAlive = ps.GetParticles(worldSpaceParticles);
                Debug.Log("Particle relocation count: " + numParticlesAlive);
                for (int i = 0; i < numParticlesAlive; ++i)
                {
                    worldSpaceParticles[i].position += delta;
                }
                // Only the live count is written back, so unused buffer slots never become
                // particles.
                ps.SetParticles(worldSpaceParticles, numParticlesAlive);
            }
        }
        // recursive function used on all child nodes, retirtive just to correct any residual hierachy issues
        for (int i = 0; i < node.childCount; ++i)
        {
            MoveWorldSpaceParticles(node.GetChild(i), delta);
        }
    }
}
