// Stand-in for the EvneDor SDK's FuzzNetTime (server clock not reachable): the device's UTC clock and real Unix-epoch conversions.
using System;

namespace EvneDor
{
    public static class FuzzNetTime
    {
        static readonly DateTime s_Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>Without a server to correct it, the device's UTC clock.</summary>
        public static DateTime UtcNow
        {
            get { return DateTime.UtcNow; }
        }

        /// <summary>Time since the Unix epoch, in milliseconds (inMilliseconds true) or whole seconds; local times are turned to UTC first.</summary>
        public static long DateTimeToEpoch(DateTime time, bool inMilliseconds = true)
        {
            TimeSpan lSinceEpoch = time.ToUniversalTime() - s_Epoch;
            return inMilliseconds ? (long)lSinceEpoch.TotalMilliseconds : (long)lSinceEpoch.TotalSeconds;
        }

        public static long ConvertToEpoch(DateTime time, bool inMilliseconds)
        {
            return DateTimeToEpoch(time, inMilliseconds);
        }

        /// <summary>The UTC time of an epoch value given in seconds (inSeconds true) or milliseconds.</summary>
        public static DateTime EpochToDateTime(long epoch, bool inSeconds)
        {
            return inSeconds ? s_Epoch.AddSeconds(epoch) : s_Epoch.AddMilliseconds(epoch);
        }

        public static DateTime ConvertToDateTime(long epoch, bool inSeconds)
        {
            return EpochToDateTime(epoch, inSeconds);
        }
    }
}
