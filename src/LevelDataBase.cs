/*
 * Abstract base for level root components. It stores the authors list, the intro animation name
 * and a star counter as serialized data, overrides RegisterRow with no action, and has each
 * subclass supply its LevelType.
 */
using UnityEngine;
using AdvancedInspector;

[AdvancedInspector(true, false)]
public abstract class LevelDataBase : BaseRow
{
	[SerializeField(), HideInInspector]
	string[] m_LevelAuthors;
	[Inspect, Group("Level Info", -100)]
	public string[] LevelAuthors
	{
		get { return(m_LevelAuthors); }
		set { m_LevelAuthors = value; }
	}

	[SerializeField()]
	string m_IntroAnimation;
	public string IntroAnimation
	{
		get { return(m_IntroAnimation); }
	}

	[SerializeField()]
	private int m_StarCounter = 5;

	public virtual void Awake()
	{
		if (Application.isPlaying == true)
		{
		}
	}

	public override void RegisterRow()
	{
	}


    public abstract LevelType GetLevelType();
}
