// Stand-in for the Umeng game analytics SDK for Unity (Umeng.GA): calls are accepted and nothing is sent.
namespace Umeng
{
    public class GA : Analytics
    {
        public static void StartLevel(string level)
        {
        }

        public static void FinishLevel(string level)
        {
        }

        public static void ProfileSignIn(string userId)
        {
        }

        public static void ProfileSignOff()
        {
        }

        public static void SetUserLevel(int level)
        {
        }
    }
}
