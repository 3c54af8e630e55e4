/*
 * Each time it is enabled, poses every child legacy Animation at its first frame and leaves it
 * stopped.
 */
using UnityEngine;

public class ResetAnimations : MonoBehaviour
{
	void OnEnable (  )
	{
		DoReset();
	}
	
	public void DoReset()
	{
		Animation[] anims = GetComponentsInChildren<Animation>();//only supporting legacy animations at the moment.
		for (int acnt = 0; acnt < anims.Length; acnt++)
		{
			anims[acnt].Rewind();
			anims[acnt].Play();
			anims[acnt].Sample();
			anims[acnt].Stop();
		}
	}
}
