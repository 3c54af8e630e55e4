namespace CloudSyncScreens
{
    /// <summary>
    /// A piece of cloud synchronising work run while the synchronising screen shows: Start once
    /// when the screen opens, then Update every frame until it returns false.
    /// </summary>
    public interface ISyncJob
    {
        void Start();

        /// <summary>
        /// Advances the job; false once it is done.
        /// </summary>
        bool Update();
    }
}
