// Stand-in for the Umeng analytics SDK for Unity (Umeng.Analytics): calls are accepted and nothing is sent.
namespace Umeng
{
    public class Analytics
    {
        public static void StartWithAppKeyAndChannelId(string appKey, string channelId)
        {
        }

        public static void Event(string eventId)
        {
        }
    }
}
