/*
 * A tutorial popup that shows a text message and an optional image, then dismisses itself and runs
 * an optional callback. When pushed, it clears every child of the image parent. SetPopupImage
 * instantiates a copy of the given prefab under that parent with a reset local transform.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using ZenveVio.UI;

namespace Game.UI
{
    public class TutorialPopup : ZenveVio.UI.UIPanel
    {
        [SerializeField] private Text m_PopupText;
        [SerializeField] private Transform m_PopupImageParent;

        private Action m_ButtonCallback;

        protected override void OnPushedToStack()
        {
            //For testing (since Prefab Overriding is not allowed), destroy all the extra images that were set up in the editor
            foreach (Transform lTransform in m_PopupImageParent)
            {
                // Destroy is deferred to the end of the frame, so removing children while
                // iterating the transform does not break the loop; an image added by SetPopupImage
                // before this runs is destroyed as well.
                GameObject.DestroyObject(lTransform.gameObject);
            }
        }

        protected override void OnPoppedFromStack() { }

        protected override void OnShow() { }

        protected override void OnHide() { }

        protected override void OnGainedFocus() { }

        protected override void OnLostFocus() { }
        
        public void InitialSetup(string lPopupText, GameObject lPopupImage, Action lButtonCallback = null)
        {
            m_ButtonCallback = lButtonCallback;

            SetPopupText(lPopupText);

            // A null image leaves the image parent as the push left it.
            if (lPopupImage != null)
            {
                SetPopupImage(lPopupImage);
            }
        }

        public void ButtonEvent_Dismiss()
        {
            // Pops through UIManager.Instance, then runs the callback, so the callback acts with
            // this popup off the stack.
            UIManager.Instance.Pop();
            if (m_ButtonCallback != null)
            {
                m_ButtonCallback();
            }
        }

        public void SetPopupImage(GameObject lImage)
        {
            // Instantiates a copy, so the prefab passed in is left untouched; each call adds one
            // more child under the image parent.
            GameObject lImageObject = Instantiate(lImage, m_PopupImageParent);
            lImageObject.transform.localPosition = new Vector3(0, 0, 0);
            lImageObject.transform.localEulerAngles = new Vector3(0, 0, 0);
            lImageObject.transform.localScale = new Vector3(1, 1, 1);
        }

        public void SetPopupText(string lText)
        {
            m_PopupText.text = lText;
        }
    }
}
