/*
 * Settings row with a toggle slider that animates toward 0 or 1, plus button visuals. SetToggle
 * sets the target value. Update moves the slider toward that target at toggleSliderSpeed per
 * unscaled second and stops exactly at the target.
 */
using UnityEngine;

public class SettingsPanel : MonoBehaviour {

	public UILabel name;
	public UISprite icon;
    public UISprite iconSnug;
    public UISprite mainBG;

	[Header("-Toggle-")]
	public UIButton toggle;
	public UISlider toggleSlider;
	
	private float _toggleTarget;
	private float _toggleValue;
	
	[SerializeField] private float toggleSliderSpeed;

	[Header("-Button-")]
	public UIButton button;
	public UISprite tick;
	public UISprite buttonBG;
	public UILabel buttonText;

    public void SetToggle(bool pActivated, bool pAnimate)
    {
        float val = pActivated ? 1.0f : 0.0f;
	
        // An animated call with an unchanged target does nothing, while a non-animated call always
        // snaps the slider.
        if(_toggleTarget != val || pAnimate == false)
        {
            _toggleTarget = val;

            if(pAnimate)
            {
                // The animation starts from the slider's current position.
                _toggleValue = toggleSlider.value;
            }
            else
            {
                toggleSlider.value = _toggleValue = (pActivated ? 1.0f : 0.0f);
            }
        }
    }

	private void Update()
	{
		if(_toggleValue < _toggleTarget)
		{
			// Unscaled time keeps the slider moving while Time.timeScale is 0. Example: with a
			// speed of 4, going from 0 to 1 takes 0.25 seconds.
			_toggleValue += toggleSliderSpeed * Time.unscaledDeltaTime;
			
			if(_toggleValue > _toggleTarget)
			{
				_toggleValue = _toggleTarget;
			}
			
			toggleSlider.value = _toggleValue;
		}
		else if(_toggleValue > _toggleTarget)
		{
			_toggleValue -= toggleSliderSpeed *  Time.unscaledDeltaTime;
			
			if(_toggleValue < _toggleTarget)
			{
				_toggleValue = _toggleTarget;
			}
			
			toggleSlider.value = _toggleValue;
		}
	}
}
