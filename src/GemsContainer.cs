/*
 * Currency display bound to the gems setting; its add callback does nothing.
 */
using UnityEngine;
using UnityEngine.Analytics;

public class GemsContainer : CurrencyContainerBase
{
	protected override string m_CurrencyName => "Currency_Gems";

	public override void AddCoinsCallback()
	{
	}
}
