/// <summary>
/// Push sale popup whose hide marks the manager's active sale as seen; TryHideMenu hides only when
/// the popup is active.
/// </summary>
public class PushSalePopup : SalePopupBase<PushSalePopup>
{
	protected override string m_ScreenName => "PushSale";

	public override void HideMenu()
	{
		base.HideMenu();
		if (SingletonMonoBehaviour<PushSaleMgr>.Instance.activeSale != null)
		{
			SingletonMonoBehaviour<PushSaleMgr>.Instance.MarkAsSeen();
		}
	}

	public void TryHideMenu()
	{
		if (IsScreenActive)
		{
			HideMenu();
		}
	}
}
