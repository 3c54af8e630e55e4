/*
 * Shows a currency count read from the user setting that the subclass names. It either refreshes
 * every frame or animates increments over two seconds.
 */
using UnityEngine;

public abstract class CurrencyContainerBase : MonoBehaviour
{
	private const float CoinIncrementTime = 2f;

	[Header("-UI Connections-")]
	public UILabel m_coins;

	[Header("-Misc-")]
	public bool m_updateValuesEveryFrame;

	private int _currentCoins;

	private int _startCoins;

	private int _coinsTarget;

	private float _timeRemain;

	protected abstract string m_CurrencyName { get; }

	public void OnEnable()
	{
		UpdateValues();
	}

	public void Update()
	{
		if (m_updateValuesEveryFrame)
		{
			UpdateValues();
		}
		else if (_timeRemain > 0f)
		{
			_timeRemain -= Time.deltaTime;
			// Mathf.Lerp clamps t, so the last frame lands on the target. For example, going from
			// 100 to 300 with 1 s left shows 200.
			_currentCoins = (int)Mathf.Lerp(_startCoins, _coinsTarget, (CoinIncrementTime - _timeRemain) / CoinIncrementTime);
			m_coins.text = _currentCoins.ToString();
			if (_timeRemain <= 0f)
			{
				_currentCoins = _coinsTarget;
				_timeRemain = 0f;
			}
		}
	}

	private void UpdateValues()
	{
		User.Instance.GetSetting(m_CurrencyName, out int lValue);
		_currentCoins = lValue;
		_coinsTarget = lValue;
		m_coins.text = lValue.ToString();
	}

	public void IncrementCoinCount(int lAmount)
	{
		_timeRemain = CoinIncrementTime;
		// Targets add up, and the animation restarts from the value currently shown.
		_coinsTarget += lAmount;
		_startCoins = _currentCoins;
	}

	public abstract void AddCoinsCallback();
}
