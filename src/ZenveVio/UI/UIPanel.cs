using UnityEngine;

namespace ZenveVio.UI
{
    /// <summary>
    /// A screen or popup on the UIManager's stack. The manager activates it when pushed and
    /// deactivates it when popped, calling the hooks as the stack changes.
    /// </summary>
    public abstract class UIPanel : MonoBehaviour
    {
        protected abstract void OnPushedToStack();

        protected abstract void OnPoppedFromStack();

        protected abstract void OnShow();

        protected abstract void OnHide();

        protected abstract void OnGainedFocus();

        protected abstract void OnLostFocus();

        internal void Pushed()
        {
            gameObject.SetActive(true);
            OnPushedToStack();
            OnShow();
        }

        internal void Popped()
        {
            OnHide();
            OnPoppedFromStack();
            gameObject.SetActive(false);
        }

        internal void Focus(bool lGained)
        {
            if (lGained)
            {
                OnGainedFocus();
            }
            else
            {
                OnLostFocus();
            }
        }
    }
}
