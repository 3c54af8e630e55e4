/*
 * On enable, shows or hides its children according to the achievement manager's login state. It
 * then always shows the two GPG-named sprites and hides the two default ones.
 */
using UnityEngine;

public class SocialAPITest : MonoBehaviour 
{
	void OnEnable ()
	{
		Generic.HideChildren ( this.transform, SingletonMonoBehaviour< FFAchievementManager >.Instance.LoggedIn );
        SingletonMonoBehaviour<UI>.Instance.GetSprite( "ManagedSprite GPGLeaderobard" ).gameObject.SetActive(      true  );
        SingletonMonoBehaviour<UI>.Instance.GetSprite( "ManagedSprite DefaultLeaderboard" ).gameObject.SetActive( false );
        SingletonMonoBehaviour<UI>.Instance.GetSprite( "ManagedSprite GPGAchievement" ).gameObject.SetActive(     true  );
        SingletonMonoBehaviour<UI>.Instance.GetSprite( "ManagedSprite DefaultAchievement" ).gameObject.SetActive( false ); 
    }
}
