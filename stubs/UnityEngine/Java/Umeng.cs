// Stand-in for the Java classes com.umeng.fb.FeedbackAgent and com.umeng.update.UmengUpdateAgent;
// their calls are recorded in AndroidJavaObject.Calls.
namespace com.umeng.fb
{
    public class FeedbackAgent
    {
        public FeedbackAgent(object activity) { }

        public void startFeedbackActivity() { }
    }
}

namespace com.umeng.update
{
    public class UmengUpdateAgent
    {
        public static void update(object activity) { }
    }
}
