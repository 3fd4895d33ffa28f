// Stand-in for the CrazyGames SDK's ads and events: no ad ever shows, so an ad break answers through its error
// callback; the gameplay events go nowhere (see README).
using System;

namespace CrazyGames
{
    public partial class CrazyAds
    {
        public static CrazyAds Instance { get; } = new CrazyAds();

        public static bool IsRunningAdNow
        {
            get { return false; }
        }

        public void beginAdBreak(Action completedCallback = null, Action errorCallback = null)
        {
            if (errorCallback != null)
            {
                errorCallback();
            }
        }

        public void beginAdBreakRewarded(Action completedCallback = null, Action errorCallback = null)
        {
            if (errorCallback != null)
            {
                errorCallback();
            }
        }
    }

    public partial class CrazyEvents
    {
        public static CrazyEvents Instance { get; } = new CrazyEvents();

        public void GameplayStart()
        {
        }

        public void GameplayStop()
        {
        }

        public void HappyTime()
        {
        }
    }
}
