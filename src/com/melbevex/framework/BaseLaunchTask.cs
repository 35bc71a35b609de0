/*
 * Serves as the base for launch steps polled through ILaunchTask. A subclass's StartTask does the
 * work, then calls TaskEnd to mark success or TaskError to mark failure, and both set the done
 * flag. Until TaskError stores another code, the task reports progress 100 and error code 1.
 */
using UnityEngine;

namespace com.melbevex.framework
{
    public class BaseLaunchTask : ILaunchTask
    {
        protected bool isDone;

        protected bool succees;

        protected int progress = 100;

        protected int errorCode = 1;

        public BaseLaunchTask()
        {

        }

        public virtual void StartTask()
        {

        }

        public virtual void Restart()
        {

        }

        public bool IsDone()
        {
            return this.isDone;
        }

        public int GetErrorCode()
        {
            return errorCode;
        }

        public bool IsSucceed()
        {
            return this.succees;
        }

        public int GetProgress()
        {
            return this.progress;
        }

        protected virtual void TaskEnd()
        {
            isDone = true;
            succees = true;
        }

        protected virtual void TaskError(LaunchErrorCode code, string msg = "")
        {
            // The enum's integer value is stored so that GetErrorCode returns it, and the same
            // value is logged together with the message.
            errorCode = (int)code;
            isDone = true;
            succees = false;
            Debug.Log(string.Format("@Launcher error!! code:{0},msg:{1}", (int)code, msg));
        }

        protected virtual void ShowTaskProgressContent(string content)
        {
            LoadingLayer.SetProgressbarTips(content);
        }

        public virtual void Dispose()
        {

        }


    }
}
