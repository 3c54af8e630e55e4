/*
 * Holds callback hooks named after advert networks, each with an empty body. The two coroutines
 * wait six seconds of scaled game time, which never pass while timeScale is 0, and then end.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class UIAdvert : MonoBehaviour {

	// Use this for initialization
	void Start () {
        
	}

    public void AdColonyCallback()
    {
    }

    public void ChartboostCallback()
    {
    }

    public void FlurryBannerCallback()
    {
    }

    public void FlurryFullCallback()
    {
    }

    public void TapJoyCallback()
    {
    }

    public void VungleCallback()
    {
    }

    void AutoRequestChartboost(string reason)
    {
    }

    IEnumerator AutoHideFlurry()
    {
        yield return new WaitForSeconds(6.0f);
    }

    IEnumerator AutoRefreshTapjoy()
    {
        yield return new WaitForSeconds(6.0f);
    }
}
