// Stand-in for the exchange of high-score lists between consoles over Xbox LIVE, a network
// service that can't be had here. With no session to join it exchanges nothing; stop ends what
// runs and then calls the callback.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;

namespace Red_Ring_Of_Death
{
    public class OnlineDataSyncManager : GameComponent
    {
        private IOnlineSyncTarget target;

        /// <summary>
        /// listIndex names the list that would be exchanged.
        /// </summary>
        public OnlineDataSyncManager(int listIndex, Game game)
            : base(game)
        {
        }

        /// <summary>
        /// True between start and stop.
        /// </summary>
        public bool IsRunning
        {
            get { return target != null; }
        }

        public void start(SignedInGamer gamer, IOnlineSyncTarget target)
        {
            this.target = target;
        }

        public void stop(AfterStopDelegate callback, bool waitForTransfer)
        {
            target = null;

            if (callback != null)
                callback();
        }
    }
}
