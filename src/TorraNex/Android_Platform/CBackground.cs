/*
 * Runs an abstract DoWork on a new background thread and reports its result, any exception and any
 * progress data through events. The events are posted to the owning Activity's UI thread, or
 * raised on the calling thread once no Activity is held. Start hands the constructor parameter to
 * the thread. Stop and Dispose only drop the thread reference, which the running work can see
 * through IsCanceled, and Dispose also drops the Activity.
 */
using System;
using System.Threading;

using Android.App;
using Android.Content;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace TorraNex.Android_Platform
{
    public abstract class CBackground : IDisposable
    {
        public abstract object DoWork(object Parameter);

        private volatile Activity _activity = null;
        private volatile Thread _thread = null;
        private object _parameter = null;

        public CBackground(Activity Activity, object Parameter = null)
        {
            _activity = Activity;
            _parameter = Parameter;
        }
        public CBackground(View View, object Parameter = null)
        {
            // The view's Context must be an Activity, or this cast throws InvalidCastException.
            _activity = (Activity)View.Context;
            _parameter = Parameter;
        }

        public event CompletedEvent Completed;
        /// <summary>
        /// A handler exception is logged here when the event is raised directly; a posted action
        /// runs later on the UI thread, outside this try, when called from the worker.
        /// </summary>
        protected void On_Completed(object result)
        {
            try
            {
                if (Completed != null)
                {
                    if (_activity != null)
                    {
                        _activity.RunOnUiThread(() =>
                        {
                            // Completed is checked again inside the posted action because handlers
                            // may be removed between posting and running.
                            if (Completed != null)
                                Completed(this, result);
                        });
                    }
                    else
                    {
                        Completed(this, result);
                    }
                }
            }
            catch (Exception ex)
            {
                CCommon.LogError("CBackground.On_Completed():", ex);
            }
        }
        public event ExceptionEvent Exception;
        protected void On_Exception(Exception ex)
        {
            try
            {
                if (Exception != null)
                {
                    if (_activity != null)
                    {
                        _activity.RunOnUiThread(() =>
                        {
                            if (Exception != null)
                                Exception(this, ex);
                        });
                    }
                    else
                    {
                        Exception(this, ex);
                    }
                }
            }
            catch (Exception ex2)
            {
                CCommon.LogError("CBackground.On_Exception():", ex2);
            }
        }
        public event NotifyEvent Notify;
        protected void On_Notify(object data)
        {
            try
            {
                if (Notify != null)
                {
                    if (_activity != null)
                    {
                        _activity.RunOnUiThread(() =>
                        {
                            if (Notify != null)
                                Notify(this, data);
                        });
                    }
                    else
                    {
                        Notify(this, data);
                    }
                }
            }
            catch (Exception ex)
            {
                CCommon.LogError("CBackground.On_Notify():", ex);
            }
        }

        /// <summary>
        /// Each run ends in one event: Completed with DoWork's return value, or Exception after
        /// logging. Completed is raised even if Stop was called while DoWork ran.
        /// </summary>
        private void doWork(object objParameter)
        {
            try
            {
                object result = DoWork(objParameter);

                On_Completed(result);
            }
            catch (Exception ex)
            {
                CCommon.LogError("CBackground:", ex);

                On_Exception(ex);
            }
        }

        public void Start()
        {
            // Clearing the previous thread first makes any run still going see IsCanceled as true.
            // The new thread is a background thread, so it does not keep the process alive.
            Stop();

            _thread = new Thread(new ParameterizedThreadStart(doWork));
            _thread.IsBackground = true;
            _thread.Start(_parameter);
        }

        /// <summary>
        /// No thread is interrupted or aborted; the worker keeps running until DoWork returns.
        /// </summary>
        public void Stop()
        {
            _thread = null;
        }

        public bool IsRunning
        {
            get
            {
                Thread t = _thread;
                return t != null && t.IsAlive;
            }
        }

        /// <summary>
        /// Inside a worker, this is true once Stop, Dispose or a later Start has replaced the
        /// thread reference. Called from any other thread it is also true, since only the worker's
        /// own thread matches.
        /// </summary>
        protected bool IsCanceled()
        {
            Thread t = Thread.CurrentThread;
            return _thread != t;
        }

        public void Dispose()
        {
            _activity = null;
            Stop();
        }

        public delegate void CompletedEvent(CBackground sender, object result);
        public delegate void ExceptionEvent(CBackground sender, Exception ex);
        public delegate void NotifyEvent(CBackground sender, object data);
    }
}
