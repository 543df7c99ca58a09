/*
 * Runs a subclass's DoWork on an Android AsyncTask thread and reports back through the Completed
 * and Progress events. Start calls Execute, and DoInBackground runs DoWork with the constructor's
 * parameter and keeps its return value in _objResult. OnPostExecute then raises Completed with
 * that stored value, not with the task's own result, which is always null. Progress values are
 * wrapped in JavaObject so they can travel through the Java object array, and OnProgressUpdate
 * unwraps them. The Obsolete attribute with true makes any use of the class a compile error.
 */
using System;
using Android.OS;

namespace TorraNex.Android_Platform
{
    [Obsolete("Class CBackgroundPool is deprecated, please use CBackground instead.", true)]
    public abstract class CBackgroundPool : AsyncTask
    {
        public enum enBackgroundStatus { Running, Pending, Finished }

        public delegate void CompletedEvent(object sender, object result);
        public event CompletedEvent Completed;

        protected void On_Completed(object result)
        {
            if (Completed != null)
            {
                Completed(this, result);
            }
        }

        public delegate void ProgressEvent(object sender, object progress);
        public event ProgressEvent Progress;

        protected void On_Progress(object progress)
        {
            if (Progress != null)
            {
                Progress(this, progress);
            }
        }

        /// <summary>
        /// These hold the value passed to DoWork and the value DoWork returned. The result is
        /// written on the worker thread and read in OnPostExecute after the work has ended.
        /// </summary>
        object _objParameter;
        object _objResult;

        public CBackgroundPool()
        {
            _objParameter = null;
        }


        public CBackgroundPool(object Parameter)
        {
            _objParameter = Parameter;
        }
        public abstract object DoWork(object Parameter);

        /// <summary>
        /// An AsyncTask can be executed only once, so calling Start a second time on the same
        /// instance makes Android throw.
        /// </summary>
        public void Start()
        {
             this.Execute();
        }

        protected void On_RaiseProgressEvent(object progress)
        {
            // Wraps the value as a single element so PublishProgress can carry it;
            // OnProgressUpdate reads only element 0.
            this.PublishProgress(new JavaObject<object>(progress));
        }

        protected override Java.Lang.Object DoInBackground(params Java.Lang.Object[] @params)
        {
            try
            {
                // An InterruptedException leaves _objResult unchanged, so Completed still fires
                // with whatever it held before, which is null for a fresh instance. Other
                // exceptions are not caught here.
                _objResult = DoWork(_objParameter);
            }
            catch (Java.Lang.InterruptedException)
            {
                // empty
            }
            return null;
        }

        protected override void OnPostExecute(Java.Lang.Object result)
        {
            On_Completed(_objResult);
            base.OnPostExecute(result);
        }

        protected override void OnProgressUpdate(params Java.Lang.Object[] values)
        {
            // A value that is not a JavaObject<object> is passed to the base without raising
            // Progress.
            if (values[0] is JavaObject<object>)
            {
                JavaObject<object> jaop = (JavaObject<object>)values[0];
                On_Progress(jaop.Value);
            }
            base.OnProgressUpdate(values);
        }

        public enBackgroundStatus BackgroundStatus
        {
            get
            {
                if (this.GetStatus() == AsyncTask.Status.Finished)
                {
                    return enBackgroundStatus.Finished;
                }
                else if (this.GetStatus() == AsyncTask.Status.Pending)
                {
                    return enBackgroundStatus.Pending;
                }
                else if (this.GetStatus() == AsyncTask.Status.Running)
                {
                    return enBackgroundStatus.Running;
                }
                else
                {
                    // Any status other than the three known ones is reported as Pending.
                    return enBackgroundStatus.Pending;
                }

            }
        }

    }

    /// <summary>
    /// Wraps a value type so it can be used in an Android Java context (use Value property to retreive the wrapped value) 
    /// </summary>
    public class JavaObject<T> : Java.Lang.Object
    {
        public JavaObject(T obj)
        {
            Value = obj;
        }
        public T Value { get; private set; }
    }

}
