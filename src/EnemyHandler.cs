/*
 * Handles an enemy target that takes hits and either dies once its life runs out or first grows
 * with each hit and dies when the growth ends. Hit lowers the life count and, when scale steps are
 * set, extends a timer that DoUpdate counts down while lerping the scale. DoUpdate calls EndLife
 * once that timer ends with no life left. EndLife plays the death effects, counts a mission kill,
 * fires the death trigger, switches off colliders and then calls the base Hit. Only the no-scale
 * path drops a resource, which is spawned under the level's collectables and pulled toward the
 * player.
 */
using System.Collections;
using System.Collections.Generic;
using AdvancedInspector;
using UnityEngine;

[AdvancedInspector]
public class EnemyHandler : TargetHandler
{
    #region Members
    //Inspector tuneable variables.
    [SerializeField] private GameObject m_Object;
    [SerializeField] private GameObject m_Particle;
    [SerializeField][Expandable]private AudioPoolClip m_DeathSound;
    [SerializeField]private AudioSource m_AudioSource;
    [SerializeField]private TriggerReceiver m_DeathTrigger;
    [SerializeField] private TriggerReceiver m_HitNoDmgTrigger;
    /// <summary>
    /// Hits needed to kill; EnableTarget copies this value into m_LifeCounter.
    /// </summary>
    [SerializeField] private int m_Life = 1;
    [SerializeField] private int m_Score = 100;
    /// <summary>
    /// Extra scale added per hit; a value of zero selects the instant-death path in Hit.
    /// </summary>
    [SerializeField] [Group("Scale")] private float m_ScaleIncrement;
    [SerializeField] [Group("Scale")] private float m_ScaleStart = 1.0f;
    [SerializeField] [Group("Scale")] private AnimationCurve m_ScaleCurve;
    [SerializeField] [Group("Scale")] private float m_ScaleTime;
    [SerializeField] private bool m_DisableObjectOnDeath = true;

    private GameObject m_Resource;
    private int m_LifeCounter;
    private float m_Timer;
    private float m_NormalizedTimer;
    private Vector3 m_StartScale;
    private Vector3 m_EndScale;
    private Vector3 m_IncrementScale;
    private float m_ScaleOverride;
    /// <summary>
    /// Speed passed to the pickup's Attract when a dropped resource is pulled to the player.
    /// </summary>
    private float m_AttractSpeed = 150;
    #endregion

    public GameObject GetObject { get { return m_Object; } }

    #region protected MonoBehaviour Methods

    protected override void DoUpdate()
    {
        // Once the target is marked hit, neither the base update nor the scale animation runs.
        if (m_Hit == false)
        {
            base.DoUpdate();
            if (m_Timer > 0)
            {
                m_Timer -= Time.deltaTime;

                if (m_Object != null)
                {
                    // The lerp factor runs from 0 to 1 as the timer falls. After one hit with a
                    // 0.5 s scale time the factor is 1/0.5 = 2, so at 0.25 s left the curve is
                    // read at 1 - 2 * 0.25 = 0.5.
                    m_Object.transform.localScale = Vector3.Lerp(m_StartScale, m_EndScale, m_ScaleCurve.Evaluate( 1f - m_NormalizedTimer * m_Timer));
                }

                if (m_Timer <= 0)
                {
                    m_Timer = 0;

                    // On the scale path, death waits for the growth to finish.
                    if (m_LifeCounter <= 0)
                    {
                        EndLife();
                    }
                }
            }
        }
    }
    #endregion

    #region protected Methods

    protected override void EnableTarget()
    {
        if (m_Object != null)
        {
            // Restores the starting scale and clears the increments so a reused enemy grows from
            // scratch.
            m_Object.transform.localScale = Vector3.one * m_ScaleStart;
            m_Object.SetActive(true);
        }
        
        if(m_Particle != null)
        {
            m_Particle.SetActive(false);
        }

        m_IncrementScale = Vector3.zero;

        m_LifeCounter = m_Life;
        m_ScaleOverride = 1.0f;

        base.EnableTarget();
    }

    protected override void DisableTarget()
    {
        base.DisableTarget();
    }
    #endregion

    #region Public Methods
    public override void Hit()
    {
        if (m_Hit == false)
        {
            if (m_ScaleIncrement != 0)
            {
                m_LifeCounter--;
                // Hits stack. The timer is extended, and m_EndScale is the start scale plus all
                // increments so far, e.g. start 1 with increment 0.5 after two hits gives an end
                // scale of 2.
                if (m_LifeCounter >= 0)
                {
                    // The timer is extended, not restarted, and m_NormalizedTimer is rebuilt from
                    // the new total. The curve therefore starts again from 0 over the remaining
                    // time, beginning at the current scale.
                    m_Timer += m_ScaleTime;
                    m_NormalizedTimer = 1 / m_Timer;

                    m_ScaleOverride += m_ScaleIncrement;

                    m_IncrementScale += Vector3.one * m_ScaleIncrement;
                    m_StartScale = m_Object.transform.localScale;
                    m_EndScale = Vector3.one * m_ScaleStart + m_IncrementScale;
                }
            }
            else
            {
                // Without scale steps, a hit that takes life to 0 or below kills at once;
                // resources drop only here, and not in level tests.
                m_LifeCounter--;
                if (m_LifeCounter <= 0)
                {
                    if (!SingletonMonoBehaviour<GameController>.Instance.IsLevelTest)
                        DropResource();
                    EndLife();
                }
            }
        }
    }    

    public override void HitNoDmg()
    {        
        if(m_HitNoDmgTrigger != null)
        {
            m_HitNoDmgTrigger.DoTrigger();
        }
    }

    void EndLife()
    {
        if (m_Particle != null)
        {
            m_Particle.SetActive(true);
        }

        if (m_Object != null && m_DisableObjectOnDeath == true)
        {
            m_Object.SetActive(false);
        }

        m_DeathSound.PlayClip(m_AudioSource);

        if (MissionManager.Instance != null)
        {
            MissionManager.Instance.IncrementMissionScore(Mission.EObjectiveType.k_shootEnemies, 1);
        }

        if (m_DeathTrigger != null)
        {
            m_DeathTrigger.DoTrigger();
        }
           
        // Switches off the colliders found under this object, which by default excludes inactive
        // ones.
        Collider[] lColliders = GetComponentsInChildren<Collider>();
        for (int i = 0; i < lColliders.Length; ++i)
        {
            lColliders[i].enabled = false;
        }

        // The base Hit runs last, after all the death effects above.
        base.Hit();
    }

    public override void DoTrigger(string lName = "")
    {
        // A trigger named Landing counts as an ordinary hit.
        if (lName == "Landing")
        {
            Hit();
        }
    }
    #endregion

    #region Resource Dropping
    private void DropResource()
    {
        ResourceManagerSystem.ResourceManager resourceManager = ResourceManagerSystem.ResourceManager.Instance;
        string lType = resourceManager.PickResource(SingletonMonoBehaviour<GeneratedTrackManager>.Instance.CurrentLevelField.Meta.ResourceDropRateBucket);

        // Either of these picks means no drop.
        if (lType == "None" || lType == "Nan")
        {
            return;
        }

        m_Resource = null;
        // The resource is spawned only when a Collectables object exists; otherwise an error is
        // logged.
        if(SingletonMonoBehaviour<GeneratedTrackManager>.Instance.CollectablesGO) 									//get the path to the Collectables gameobject in the current scene
        {
            m_Resource = CreateResource(lType, SingletonMonoBehaviour<GeneratedTrackManager>.Instance.CollectablesGO.transform);
            // Placed at the enemy's visual object, not at this component's transform.
            m_Resource.transform.SetPositionAndRotation(m_Object.transform.position, m_Object.transform.rotation);
            StartCoroutine(AttractResource());
        }
        else
        {
            Debug.LogError("Collectables GameObject not found in level scene, cannot spawn resource as a child of it");
        }
    }

    private GameObject CreateResource(string lReferencedTypeName, Transform lParent)
    {
        //Create the GameObject on the Collectables GameObject
        GameObject lAddedGameObject = FFLevelEditorHelpers.LevelHelpers.CreateGameObject(null);

		ObjectReference lReference = lAddedGameObject.AddComponent<CollectableReference>();	
		
		// The theme manager entry supplies the identifier that tells the new CollectableReference
		// which collectable it stands for.
		DetailDescriptorBase lResource = SingletonMonoBehaviour<ThemeManager>.Instance.GetCollectableByName(lReferencedTypeName);

        if (lReference != null)
		{
			if (lResource != null)
			{
                lReference.ReferenceIdentifierAllPlatforms = lResource.IdentifierAllPlatforms;
			}
			else
			{
				Debug.LogError(string.Format("Could not get resource {0} from ThemeManager", lReferencedTypeName));
			}
		}
		else
		{
			Debug.LogError("Could not Add CollectableReference Component to ObjectReference");
		}

        if(lParent.transform != null)
        {
            lAddedGameObject.transform.ObjectAttach(lParent.transform);
        }
        else
        {
            Debug.LogError("Could not find parent transform");
        }

        FFLevelEditorHelpers.LevelHelpers.MarkSceneDirty();

        return lAddedGameObject;
    }

    IEnumerator AttractResource()
    {
        // Waits frame by frame until the spawned object has a child, then finds PickupAttract
        // beneath it and pulls it toward the player model.
        while (m_Resource.transform.childCount == 0)
        {
            yield return new WaitForEndOfFrame();
        }

        m_Resource.GetComponentInChildren<PickupAttract>().Attract(SingletonMonoBehaviour<PlayerController>.Instance.ModelTransform, m_AttractSpeed);
    }

    #endregion
}
