// Stand-in for the EvneDor SDK's ConnectivityMonitor (server not reachable): its first check finds the connection down; only FuzzNetStandIn.SetConnected changes that.
using System;

namespace EvneDor
{
    public class ConnectivityMonitor
    {
        public delegate void ConnectionDelegate(BasicFuzzNetter fuzzNetter);

        static ConnectivityMonitor s_Primary;

        bool m_Connected;

        public event ConnectionDelegate OnConnectionUp;
        public event ConnectionDelegate OnConnectionDown;

        /// <summary>The monitor of the "Default" FuzzNetter, made on first use.</summary>
        public static ConnectivityMonitor Primary
        {
            get
            {
                if (s_Primary == null)
                {
                    s_Primary = new ConnectivityMonitor(FuzzNetterManager.Instance["Default"]);
                }
                return s_Primary;
            }
        }

        public BasicFuzzNetter FuzzNetter { get; private set; }

        ConnectivityMonitor(BasicFuzzNetter fuzzNetter)
        {
            FuzzNetter = fuzzNetter;
            // The first check runs a frame later and reports what it finds: the connection is down.
            FuzzNetStandIn.Later(delegate
            {
                if (s_Primary == this && !m_Connected && OnConnectionDown != null)
                {
                    OnConnectionDown(FuzzNetter);
                }
            });
        }

        internal static void ResetPrimary()
        {
            s_Primary = null;
        }

        internal void SetConnected(bool connected)
        {
            if (m_Connected == connected)
            {
                return;
            }
            m_Connected = connected;
            FuzzNetStandIn.Later(delegate
            {
                ConnectionDelegate lEvent = connected ? OnConnectionUp : OnConnectionDown;
                if (lEvent != null)
                {
                    lEvent(FuzzNetter);
                }
            });
        }

        /// <summary>Tells whether an offline indicator should show: the connection is down while the game is in a zone that may show it.</summary>
        public class IndicatorController
        {
            public delegate void DisplayStatusChangeDelegate(bool showOfflineIndicator);

            readonly ConnectivityMonitor m_Monitor;
            bool m_InsideDisplayableZone;
            bool m_Showing;

            public event DisplayStatusChangeDelegate OnDisplayStatusChange;

            public IndicatorController(ConnectivityMonitor monitor)
            {
                m_Monitor = monitor;
                m_Monitor.OnConnectionUp += delegate { Refresh(); };
                m_Monitor.OnConnectionDown += delegate { Refresh(); };
            }

            public bool IsInsideDisplayableZone
            {
                get { return m_InsideDisplayableZone; }
                set
                {
                    m_InsideDisplayableZone = value;
                    Refresh();
                }
            }

            void Refresh()
            {
                bool lShow = m_InsideDisplayableZone && !m_Monitor.m_Connected;
                if (lShow == m_Showing)
                {
                    return;
                }
                m_Showing = lShow;
                if (OnDisplayStatusChange != null)
                {
                    OnDisplayStatusChange(lShow);
                }
            }
        }
    }
}
