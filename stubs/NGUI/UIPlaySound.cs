// Stand-in for NGUI's UIPlaySound (NGUI not shipped): holds the clip a control plays (the stand-in plays no sound).
using UnityEngine;

public class UIPlaySound : MonoBehaviour
{
	public AudioClip audioClip;
}
