/*
 * Stands in for an AppStateClient where loading or updating state is unavailable.
 */
namespace GooglePlayGames.Native
{
    using System;
    using GooglePlayGames.BasicApi;
    using GooglePlayGames.OurUtils;

    internal class UnsupportedAppStateClient : AppStateClient
    {
        private readonly string mMessage;

        internal UnsupportedAppStateClient(String message)
        {
            this.mMessage = Misc.CheckNotNull(message);
        }

        /// <summary>
        /// Each operation throws NotImplementedException carrying the constructor's message, and
        /// the listener is never called.
        /// </summary>
        public void LoadState(int slot, OnStateLoadedListener listener)
        {
            throw new System.NotImplementedException(mMessage);
        }


        public void UpdateState(int slot, byte[] data, OnStateLoadedListener listener)
        {
            throw new System.NotImplementedException(mMessage);
        }

    }
}
