// Stand-in for NGUI's UISlider (NGUI not shipped): a progress bar the player can drag; the value behaviour is UIProgressBar's.
public class UISlider : UIProgressBar
{
}
