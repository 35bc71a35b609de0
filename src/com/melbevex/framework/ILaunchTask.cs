/*
 * Startup step contract: start, poll done, success, error code, progress; restart or dispose.
 */
namespace com.melbevex.framework
{
    public interface ILaunchTask
    {

        void StartTask();

        bool IsDone();

        bool IsSucceed();

        int GetErrorCode();

        void Restart();

        void Dispose();

        int GetProgress();

    }
}
