/// <summary>
/// Full-screen Facebook upsell that only supplies its screen name to the shared base.
/// </summary>
public class FacebookUpsellFullScreen : FacebookUpsellBase<FacebookUpsellFullScreen>
{
	protected override string m_ScreenName => "FacebookUpsellFullScreen";
}
