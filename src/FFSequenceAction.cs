using System;

/// <summary>
/// One step of an FFSequencer: DoEvent performs it on its receiver. Steps without a receiver
/// keep the base one, which is null and ignores what it is given.
/// </summary>
[Serializable]
public abstract class FFSequenceAction
{
	public virtual UnityEngine.Object Receiver
	{
		get
		{
			return null;
		}

		set
		{
		}
	}

	public abstract void DoEvent();
}
