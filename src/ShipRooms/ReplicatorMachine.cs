/*
 * Runs the replicator's buy-one-item loop. SetupItem takes an item from a named bucket and places
 * its 3D prefab in the capsule, ShowItem reveals it after a delay, and a click while the animator
 * idles opens a purchase popup. A confirmed purchase calls into the store. On success the popup
 * closes, the held model is destroyed, and a coroutine waits for the animator to return to
 * Inactive_Idle before setting up and showing the next item. The trigger and state names must
 * match the animator controller.
 */
using System.Collections;
using System.Collections.Generic;
using ZenveVio;
using UnityEngine;

namespace ShipRooms
{
    public class ReplicatorMachine : InRoomObject
    {
        [SerializeField]
        private Animator m_ReplicatorAnimation;

        [SerializeField]
        private GameObject m_CapsuleParent;

        [SerializeField]
        private string m_ItemBucketToUse;

        private Game.UI.ReplicatorPopup m_UpgradePopup;

        private string m_ItemShowName;
        private StoreManagerSystem.StoreItem m_StoreItem;

        /// <summary>
        /// Set once the delayed ShowItem trigger fires and cleared on a successful purchase; while
        /// it is set, ShowItem does nothing.
        /// </summary>
        private bool m_Showing = false;

        [SerializeField]
        private float m_DropDelay;

        //--------------------------------------------------------------------------------------//

        public void ShipClick()
        {
            var lState = m_ReplicatorAnimation.GetCurrentAnimatorStateInfo(0);

            // Clicks are ignored unless layer 0 is in one of the two active idle states.
            if (lState.IsName("Active_Idle") || lState.IsName("Active_Idle 1"))
            {
                m_ReplicatorAnimation.SetTrigger("OpenPod");

                m_UpgradePopup = ZenveVio.SingletonMonoBehaviour<ZenveVio.UI.UIManager>.Instance.Push<Game.UI.ReplicatorPopup>();
                // The first callback confirms the purchase and starts it; the second handles
                // cancelling by closing the pod again.
                m_UpgradePopup.InitialSetup(m_StoreItem, ()=> 
                {
                    // Successful purchase
                    m_StoreItem.Purchase(
                        // Successful Purchase
                        // Show success popup
                        (StoreManagerSystem.StoreItem lPurchasedItem) =>
                        {
                            lPurchasedItem.ShowSuccessPopup(PurchaseSuccessCallback);
                        },
                        // Purchase Failed
                        PurchaseFailedCallback
                    );
                    m_StoreItem.LogPurchaseStarted_Location("ReplicatorMachine");
                }, 
                () => 
                {
                    // Unsuccessful purchase
                    m_ReplicatorAnimation.SetTrigger("ClosePod");
                });
                // Invoke looks the method up by its string name, so renaming
                // Invoke_ShowUpgradePopup stops the popup from showing.
                Invoke("Invoke_ShowUpgradePopup", 0.5f);
            }
        }

        private void Invoke_ShowUpgradePopup()
        {
            // Show popup
            m_UpgradePopup.ShowPopup();
        }

        //--------------------------------------------------------------------------------------//

        private void PurchaseSuccessCallback()
        {
            m_Showing = false;
            // Close popup
            ZenveVio.SingletonMonoBehaviour<ZenveVio.UI.UIManager>.Instance.Pop();
            // Play low angle animation
            m_ReplicatorAnimation.SetTrigger("ItemBought");
            // Clear current item
            m_StoreItem = null;
            // Destroys current held item
            foreach (Transform lItem in m_CapsuleParent.transform)
                GameObject.Destroy(lItem.gameObject);
            // Delays wait coroutine. Then Setups next item. Then item shows on end of that animation playing.
            StartCoroutine(SetupNextItem());
            SingletonMonoBehaviour<GameController>.Instance.UpdateShipHUD();
        }

        private void PurchaseFailedCallback() { }

        //--------------------------------------------------------------------------------------//

        public void SetupItem()
        {
            // Get available upgrade item from bucket 
            m_StoreItem = Singleton<ReplicatorItemsManagerSystem.ReplicatorItemsManager>.Instance.PickReplicatorItem(m_ItemBucketToUse);
            // If we have no items to use, then just leave the replicator. 
            if (m_StoreItem == null)
            {
                // On a null pick m_StoreItem stays null, so ShowItem does nothing until a later
                // SetupItem succeeds.
                Debug.LogError("[ReplicatorMachine] Failed to get a valid item so won't try and set replicator up with it.");
                return;
            }
            // Instantiate object
            Transform lItemAnim = Instantiate(Resources.Load(m_StoreItem.Get3DPrefabPath(), typeof(Transform))) as Transform;
            // Parenting first and then setting the local position, scale and rotation centres the
            // model in the capsule at unit scale with no rotation.
            lItemAnim.parent = m_CapsuleParent.transform;
            // Set transform
            lItemAnim.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
            lItemAnim.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            lItemAnim.localEulerAngles = new Vector3(0.0f, 0, 0.0f);
        }

        public void ShowItem()
        {
            // Requires a current item and no item already on show; m_Showing is only set once the
            // delay ends.
            if (m_StoreItem != null && !m_Showing)
            {
                // Delayed animation
                Coroutine lWaitCoroutineObject = StartCoroutine(Delay(m_DropDelay, (float lDuration) =>
                {
                    m_ReplicatorAnimation.SetTrigger("ShowItem");
                    m_Showing = true;
                }));
            }
        }

        /// <summary>
        /// Waits lDelay seconds, then passes the delay back to the callback; a null callback ends
        /// the coroutine at once without waiting.
        /// </summary>
        private IEnumerator Delay(float lDelay, System.Action<float> lCallback)
        {
            if (lCallback == null)
                yield break;
            // Wait
            yield return new WaitForSeconds(lDelay);
            lCallback.Invoke(lDelay);       
        }

        private IEnumerator SetupNextItem()
        {
            // Polls every half second until the animator reaches Inactive_Idle after the
            // ItemBought trigger.
            while (!m_ReplicatorAnimation.GetCurrentAnimatorStateInfo(0).IsName("Inactive_Idle"))
            {
                // Wait for animation to finish
                yield return new WaitForSeconds(0.5f);
            }

            // Setup next item
            SetupItem();
            // Show item
            ShowItem();
        }
    }
}
