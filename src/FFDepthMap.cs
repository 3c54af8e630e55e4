/*
 * Empty marker component; DepthController renders depth only for game cameras that carry it.
 */
using UnityEngine;

public class FFDepthMap : MonoBehaviour {
}
