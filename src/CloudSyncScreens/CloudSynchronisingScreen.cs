/*
 * Runs a cloud sync job while a splash screen is on top. InitialiseWithState supplies an ISyncJob,
 * ShowMenu calls its Start, and each frame Update calls the job's Update until it returns false.
 * Once the job is gone and at least one second has passed since showing, the screen asks
 * GameController to end the sync. One job applies downloaded user data in a single step; the other
 * switches the Facebook account and waits for its completion callback.
 */
using UnityEngine;
using System;
using System.Collections;

namespace CloudSyncScreens
{
    public class SyncApplyDownloadedDataState : ISyncJob
    {
        public SyncApplyDownloadedDataState()
        {
        }

        public void Start()
        {

        }

        public bool Update()
        {
            // Returns false at once, so the data is applied on the first frame and the job ends.
            User.Instance.ApplyDownloadedData();
            return false;
        }
    }

    public class SyncSwitchFacebookAccountsState : ISyncJob
    {
        Action m_ContinueWithFacebookLoginAction;

        FacebookLoginManager m_FacebookLoginManager;

        IEnumerator m_Job;

        bool m_WaitingForReset = false;
        int m_RetryCount = 0;

        Action<bool> m_OnCompleteCallback;

        public SyncSwitchFacebookAccountsState(FacebookLoginManager lFacebookLoginManager, Action lContinueWithFacebookLoginAction, Action<bool> lOnCompleteCallback)
        {
            m_ContinueWithFacebookLoginAction = lContinueWithFacebookLoginAction;
            m_OnCompleteCallback = lOnCompleteCallback;
            m_FacebookLoginManager = lFacebookLoginManager;
        }

        /// <summary>
        /// This iterator drives the switch: it starts the reset, then yields each frame until
        /// OnResetOperationComplete clears the waiting flag, after which MoveNext returns false.
        /// </summary>
        IEnumerator Job()
        {
            // Start the reset operation and define a callback
            m_WaitingForReset = true;
            User.Instance.BeginSwitchFacebookAccount(m_FacebookLoginManager, m_ContinueWithFacebookLoginAction, OnResetOperationComplete);

            // Spin here untill the reset operation is complete
            while (m_WaitingForReset)
            {
                yield return null;
            }
        }

        void OnResetOperationComplete(EvneDor.FuzzNetError lError)
        {
            if (lError == null)
            {
                m_WaitingForReset = false;
                m_OnCompleteCallback(true);
            }
            else
            {
                // On error the flag is still cleared, so the job ends and the completion callback
                // receives false.
                Debug.LogError("Attempted reset operation failed... continuing anyway with a blank account, the user should try and log in again. Error:" + lError.message);

                m_WaitingForReset = false;
                m_OnCompleteCallback(false);
            }
        }

        public void Start()
        {
            m_Job = Job();
        }

        public bool Update()
        {
            // Cloud actions are pumped every frame before the iterator advances.
            User.Instance.HandleCloudAction();

            return m_Job.MoveNext();
        }
    }

    public class CloudSynchronisingScreen : UISingletonScreen<CloudSynchronisingScreen>
    {
        [SerializeField]
        protected UITexture m_SplashTexture;

        float m_ShownTime;
        protected override string m_ScreenName
        {
            get
            {
                return "CloudSynchronising";
            }
        }

        ISyncJob m_SyncJob;

        public void InitialiseWithState(ISyncJob lJob)
        {
            m_SyncJob = lJob;
        }

        public override void ShowMenu()
        {
            base.ShowMenu();

            Debug.Log("Starting cloud sync state:" + m_SyncJob.GetType().Name);
            m_SyncJob.Start();

            m_ShownTime = Time.realtimeSinceStartup;

            // The texture borrowed here is handed back in HideMenu.
            m_SplashTexture.mainTexture = SplashTextureManager.Instance.RequestTexture();
        }

        public override void HideMenu()
        {
            SplashTextureManager.Instance.ReturnTexture(m_SplashTexture.mainTexture);

            base.HideMenu();
        }

        void Update()
        {
            if (IsScreenActive)
            {
                // The job only advances while this screen is topmost, so another screen opened
                // over it pauses the sync.
                if (m_SyncJob != null && UIScreenBase.TopScreen == this)
                {
                    if (!m_SyncJob.Update())
                    {
                        m_SyncJob = null;
                    }
                }
                // The one-second floor keeps the screen up briefly even when the job finishes on
                // its first frame.
                if (m_SyncJob == null && UIScreenBase.TopScreen == this && (Time.realtimeSinceStartup - m_ShownTime) > 1f)
                {
                    GameController.Instance.EndCloudSync();
                }
            }
        }

        protected override void BackButton()
        {
            MoonBug.Log("Ignored back button in " + ScreenName);
        }
    }
}
