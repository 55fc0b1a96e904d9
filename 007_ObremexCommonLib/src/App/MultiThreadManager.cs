/*
 * Manages a pool of SingleThreadManager workers kept in a queue. AddThread wires each new worker
 * to this class's own event callback. That callback counts running workers from their Start and
 * Over events and forwards only Over to the caller's callback. Start, Stop, Pause, Resume and
 * ChangeSleepTimeOut push settings to every queued worker. A separate message queue collects text
 * for callers to drain with GetMessage.
 */
using System;
using System.Collections.Generic;

namespace Obremex.CommonLib.App
{
    public class MultiThreadManager
    {
        public int SleepTimeout { get; set; }
        public bool EnableRun { get; set; }
        public int StackSize { get; set; }
        public bool UseSingleThread { get; set; }
        public bool IsPause { get; set; }

        /// <summary>
        /// Counts workers that reported Start but not yet Over; it is changed only under countLock,
        /// and IsRunning reads it under the same lock.
        /// </summary>
        protected int _countRunning;

        /// <summary>
        /// One callback is shared by all workers: each AddThread call overwrites it, even with
        /// null, so Over events from earlier workers go to the latest callback.
        /// </summary>
        protected EventCallbackFunction _EventCallbackFunction;

        protected Queue<String> queueMessage = new Queue<String>();
        protected Queue<SingleThreadManager> queueThread = new Queue<SingleThreadManager>();

        protected object countLock = new object();

        public MultiThreadManager()
        {
            this.UseSingleThread = false;
            this.SleepTimeout = 10;
        }

        // self event callback function
        protected void EventCallbackFunction(ThreadEvent threadEvent, object param)
        {
            // Events other than Start and Over are ignored; the forward on Over happens after the
            // lock is released.
            switch (threadEvent)
            {
                // Counting Implementation
                case ThreadEvent.Start:
                    lock (this.countLock)
                    {
                        this._countRunning++;
                    }
                    break;
                case ThreadEvent.Over:
                    lock (this.countLock)
                    {
                        this._countRunning--;
                    }

                    if (this._EventCallbackFunction != null)
                    {
                        this._EventCallbackFunction(threadEvent, param);
                    }

                    break;
            }
        }

        /// <summary>
        /// Creates count workers. StackSize and UseSingleThread are copied now, so later changes
        /// reach only new workers; SleepTimeout is copied later, in Start and ChangeSleepTimeOut.
        /// </summary>
        public void AddThread(ExecuteCallbackFunction ExecuteCallbackFunction, object caller, int count, EventCallbackFunction callbackFunction = null, object param = null)
        {
            for (int i = 0; i < count; i++)
            {
                SingleThreadManager m = new SingleThreadManager();

                m.StackSize = this.StackSize;
                m.UseSingleThread = this.UseSingleThread;

                this._EventCallbackFunction = callbackFunction;

                m.CreateThread(EventCallbackFunction,  ExecuteCallbackFunction, caller, param);
              
                this.queueThread.Enqueue(m);
            }
        }

        public void RemoveThread(int count)
        {
            if (this.queueThread.Count == 0)
            {
                return;
            }

            // Removes up to count workers, oldest first, and clears their EnableRun flag; once
            // dequeued, they are no longer reached by Stop, Pause or ChangeSleepTimeOut.
            for (int i = 0; i < count; i++)
            {
                if (this.queueThread.Count > 0)
                {
                    SingleThreadManager m = this.queueThread.Dequeue();

                    m.EnableRun = false;
                }
            }
        }

        public void RemoveAllThread()
        {
            if (this.queueThread.Count == 0)
            {
                return;
            }

            // Flags are cleared before the queue is emptied, so every removed worker is still
            // signalled.
            foreach (SingleThreadManager m in this.queueThread)
            {
                m.EnableRun = false;
            }

            this.queueThread.Clear();

            AddMessage(string.Format("线程已清空。\r\n"));
        }

        public void ChangeSleepTimeOut(int timeout)
        {
            // With no workers queued, the new timeout is not stored either, and a later Start uses
            // the old value.
            if (this.queueThread.Count == 0)
            {
                return;
            }

            if (this.SleepTimeout == timeout)
            {
                return;
            }

            this.SleepTimeout = timeout;

            foreach (SingleThreadManager m in this.queueThread)
            {
                m.SleepTimeout = this.SleepTimeout;
            }
        }


        public int GetThreadCount()
        {
            return this.queueThread.Count;
        }

        public int GetRunningThreadCount()
        {
            return this._countRunning;
        }

        public void Start()
        {
            this.EnableRun = true;

            AddMessage("-------多线程已启动-------\r\n");

            foreach (SingleThreadManager m in this.queueThread)
            {
                // Only workers whose EnableRun is false are started. A second Start therefore
                // skips running workers but calls Start again on workers cleared by Stop.
                if (!m.EnableRun)
                {
                    m.SleepTimeout = this.SleepTimeout;
                    m.EnableRun = true;

                    m.Start();
                }
            }
        }

        public void Pause()
        {
            // Both Pause and Resume flip IsPause rather than set it, so its value follows the
            // number of calls to either method, not which one was called last.
            this.IsPause = !this.IsPause;

            foreach (SingleThreadManager m in this.queueThread)
            {
                m.Pause();
            }
        }

        public void Resume()
        {
            this.IsPause = !this.IsPause;

            foreach (SingleThreadManager m in this.queueThread)
            {
                m.Resume();
            }
        }

        public void Stop()
        {
            this.EnableRun = false;

            foreach (SingleThreadManager m in this.queueThread)
            {
                m.EnableRun = false;
            }
        }

        public void AddMessage(string msg)
        {
            this.queueMessage.Enqueue(msg);
        }

        public List<String> GetMessage(int count)
        {
            List<String> messageList = new List<string>();

            // Dequeues at most count messages; null or empty ones are dropped but still use up a
            // slot. Example: the queue "a", "", "b" with count 2 returns only "a" and leaves "b"
            // queued.
            for (int i = 0; i < count; i++)
            {
                if (this.queueMessage.Count == 0)
                {
                    break;
                }
                else
                {
                    string m = this.queueMessage.Dequeue();

                    if (!string.IsNullOrEmpty(m))
                    {
                        messageList.Add(m);
                    }
                }
            }

            return messageList;
        }

        public bool IsRunning()
        {
            bool result = false;

            lock (this.countLock)
            {
                result = this._countRunning > 0;
            }

            return result;
        }
    }
}
