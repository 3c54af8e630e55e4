/// <summary>
/// Popup Facebook upsell that only supplies its screen name to the shared base.
/// </summary>
public class FacebookUpsellPopup : FacebookUpsellBase<FacebookUpsellPopup>
{
	protected override string m_ScreenName => "FacebookUpsellPopup";
}
