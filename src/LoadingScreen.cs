/*
 * Concrete loading screen using every base behaviour with no additions.
 */
using UnityEngine;

public class LoadingScreen : LoadingScreenBase<LoadingScreen>
{
}
