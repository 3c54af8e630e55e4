/*
 * Sale popup that, only while active, runs the base update and shows the time left until the sale
 * target, measured in network UTC time.
 */
using UnityEngine;

public class FlashSalePopup : SalePopupBase<FlashSalePopup>
{
	[Header("Flash Sale Variables")]
	public UILabel TimeLeft;

	protected override string m_ScreenName => "FlashSale";

	public override void Update()
	{
		if (IsScreenActive)
		{
			base.Update();
			TimeLeft.text = GetTimeRemainString();
		}
	}

	public string GetTimeRemainString()
	{
		return (_targetTime - EvneDor.FuzzNetTime.UtcNow).ToReadableString();
	}
}
