/*
 * A settings popup with music and sound effect sliders tied to the AudioControllerNew singleton.
 * The sliders are loaded from the controller's current volumes on push. Each slider change is
 * applied live. Confirm saves the volumes and cancel reloads the saved ones, and both then pop the
 * panel.
 */
using ZenveVio.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{
    public class SettingsPopup : ZenveVio.UI.UIPanel
    {
        //Sliders
        [SerializeField] private Slider m_MusicSlider;
        [SerializeField] private Slider m_SFXSlider;
       
        protected override void OnPushedToStack()
        {
            // Loading the slider values on push means reopening the popup shows the current
            // volumes, including any that cancel has reverted.
            m_MusicSlider.value = ZenveVio.Singleton<AudioControllerNew>.Instance.VolumeMusic;
            m_SFXSlider.value = ZenveVio.Singleton<AudioControllerNew>.Instance.VolumeSfx;
        }

        protected override void OnPoppedFromStack() { }

        protected override void OnShow() { }

        protected override void OnHide() { }

        protected override void OnGainedFocus() { }

        protected override void OnLostFocus() { }

        /// <summary>
        /// Callbacks for hooking Unity UI sliders to instant game functions - saves of a layer of code.
        /// </summary>
        public void OnMusicSliderChanged()
        {
            // The volume changes as soon as the slider moves; nothing is persisted until the
            // confirm button calls SaveSoundVolumes.
            ZenveVio.Singleton<AudioControllerNew>.Instance.VolumeMusic = m_MusicSlider.value;
        }

        public void OnSFXSliderChanged()
        {
            ZenveVio.Singleton<AudioControllerNew>.Instance.VolumeSfx = m_SFXSlider.value;
        }

        public void ButtonEvent_ConfirmButton()
        {
            ZenveVio.Singleton<AudioControllerNew>.Instance.SaveSoundVolumes();
            ZenveVio.SingletonMonoBehaviour<ZenveVio.UI.UIManager>.Instance.Pop();
        }

        public void ButtonEvent_CancelButton()
        {
            // Reverts any live slider changes to the last saved values before the panel closes.
            ZenveVio.Singleton<AudioControllerNew>.Instance.SetVolumesToSavedValues();
            ZenveVio.SingletonMonoBehaviour<ZenveVio.UI.UIManager>.Instance.Pop();
        }
    }
}
