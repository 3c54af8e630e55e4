/*
 * Pickup model that, on Start, asks the resource manager to choose a resource from the current
 * level's drop-rate bucket. Unless the answer is "None" or "Nan", it builds an object holding a
 * collectable reference for that resource under the same parent, at this pickup's position and
 * rotation. Like the other models, it registers with the pickup manager while enabled and
 * deactivates itself through Return once picked up.
 */
using ResourceManagerSystem;
using ZenveVio;
using BrivaRo.DesignPatterns.ServiceLocators;
using BrivaRo.PickupManager;
using UnityEngine;
using FFLevelEditorHelpers;

public class PickupModelResourceRandom1 : FFPickupModel
{
	[SerializeField]
	private Transform m_RotateRoot;

	[SerializeField]
	private Transform m_GlowScale;
	
    private bool m_Returned = true;
	
    public override void Awake()
	{
        base.Awake();
	}
	
    private void Start()
	{
		// Runs once per object, at its first Start, so re-enabling a pooled object does not drop
		// again.
		DropResource();
    }

    public override void OnEnable()
	{
		base.OnEnable();

		// Singleton may not be set up when we enable
		if (SingletonMonoBehaviour<ServiceLocator>.Instance != null)
		{
			ServiceLocator.Instance.GetService<FFPickupManager>().CollectionRegisterPickup(this);
		}

		m_Returned = false;
    }

	public void OnDisable()
	{
		// Singleton may not be set up when we disable
		if (SingletonMonoBehaviour<ServiceLocator>.Instance != null)
		{
			ServiceLocator.Instance.GetService<FFPickupManager>().CollectionReleasePickup(this);
		}
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
	}
	
    public override bool CanPickup()
	{
		return (!m_Returned);
	}

	public override void OnPickup()
	{
		base.OnPickup();

		Return();
	}

	public override void OnPickupUpdate()
	{
        base.OnPickupUpdate();
    }

	public void Return()
	{
		if (!m_Returned)
		{
			m_Returned = true;
			gameObject.SetActive(false);
		}
	}

	void DropResource()
	{
		ResourceManager resourceManager = Singleton<ResourceManager>.Instance;

		string resourceName = resourceManager.PickResource( SingletonMonoBehaviour<GeneratedTrackManager>.Instance.CurrentLevelField.Meta.ResourceDropRateBucket );

		// Either of these names ends the drop without spawning anything.
		if (resourceName == "None" ||
			resourceName == "Nan")
		{
			return;
		}

		//get the object reference for the spawned object.
		GameObject spawnedObj = null;
		
		// The new object is created under this pickup's parent.
		spawnedObj = CreateResource(resourceName, transform.parent );
		
		// Copies the world pose, so the spawned object appears exactly where this pickup is.
		spawnedObj.transform.SetPositionAndRotation(transform.position,transform.rotation);
	}
	
	GameObject CreateResource(string lReferencedTypeName, Transform lParent )
	{
		// Builds an empty object and adds a CollectableReference, used through its ObjectReference
		// base to set which collectable it refers to.
		var blankPrefab	= LevelHelpers.CreateGameObject(null);
		var cloner		= blankPrefab.AddComponent<CollectableReference>() as ObjectReference;
		var fetchResult = SingletonMonoBehaviour<ThemeManager>.Instance.GetCollectableByName(lReferencedTypeName);
		
		if (cloner != null )
		{
			if (fetchResult != null)
			{
				// Links the reference to the theme's collectable by its all-platform identifier.
				// If the lookup fails, only an error is logged and the object is still returned
				// without an identifier.
				cloner.ReferenceIdentifierAllPlatforms = fetchResult.IdentifierAllPlatforms;
			}
			else
			{
				Debug.LogError(string.Format("Could not get resource {0} from ThemeManager", lReferencedTypeName));
			}
		}
		else
		{
			Debug.LogError(string.Format("Could not Add CollectableReference Component to ObjectReference"));
		}
		
		// Without a parent, the object is not attached and an error is logged, but it is still
		// returned.
		if (lParent != null)
		{
			Generic.ObjectAttach(blankPrefab.transform, lParent);
		}
		else
		{
			Debug.LogError("Could not find parent transform");
		}

		// Marks the scene dirty after the new object is added.
		FFLevelEditorHelpers.LevelHelpers.MarkSceneDirty();

		return blankPrefab;

	}
}
