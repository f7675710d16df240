// Stand-in for the Umeng analytics SDK (Umeng.Analytics): the session calls are accepted and go nowhere.
namespace Umeng
{
    public static class Analytics
    {
        public static string AppKey { get; private set; }
        public static string ChannelId { get; private set; }

        public static void onResume(string appKey, string channelId)
        {
        }

        public static void onPause()
        {
        }

        public static void onKillProcess()
        {
        }
    }
}
