/*
 * Runs one worker thread that sleeps SleepTimeout milliseconds and then, unless paused, raises the
 * Execute event and calls the execute callback with the caller. It repeats until EnableRun is
 * cleared or the callback returns false. CreateThread must come before Start, and UseSingleThread
 * must be set before CreateThread. When an event callback is given, it receives Create, Start,
 * Execute and Over together with the stored parameter. A separate message queue, capped at 1000
 * strings, lets threads hand text in and take it out in batches.
 */
using System;
using System.Collections.Generic;
using System.Threading;
namespace Obremex.CommonLib.App
{
    public class SingleThreadManager
    {
        protected Thread _thread;  //当前线程对象
        protected bool _isRunning; //线程运行状态
        protected bool _isPause;

        protected EventCallbackFunction _EventCallbackFunction;
        protected ExecuteCallbackFunction _ExecuteCallbackFunction;

        protected object _executeCaller;//调用者
        protected object _param; //传递的参数

        public bool EnableRun { get; set; }//线程是否可以运行
        public int SleepTimeout { get; set; }//线程执行时延迟多少时间 单位：毫秒
        public bool UseSingleThread { get; set; } //是否启用APARTMENT状态
        public int StackSize { get; set; } //线程栈
        protected DataQuque<String> _queueMessage = new DataQuque<String>();
        /**
        缓存消息队列
        */
        public SingleThreadManager()
        {
            // StackSize stays 0 unless set, and the Thread constructor treats 0 as the default
            // stack size.
            EnableRun = false;
            SleepTimeout = 10;
            _isRunning = false;
            _queueMessage.Limit = 1000;
            UseSingleThread = false;
        }

        /**
        创建一个线程
        EventCallbackFunction ,线程事件,
        ExecuteCallbackFunction ,执行函数,当函数返回 false退出线程循环
        caller,调用者
        */
        public void CreateThread(EventCallbackFunction EventCallbackFunction, ExecuteCallbackFunction ExecuteCallbackFunction, object caller, object param=null)
        {
            //创建符合条件的实例
            _thread = new Thread(Execute, StackSize);

            _param = param;
            //传递参数
            _executeCaller = caller;
            _EventCallbackFunction = EventCallbackFunction;
            _ExecuteCallbackFunction = ExecuteCallbackFunction;
            if (_EventCallbackFunction != null)
                _EventCallbackFunction(ThreadEvent.Create, _param);
            // Apartment state can only be set before the thread starts, and Start does not apply
            // it.
            if (UseSingleThread)
                _thread.SetApartmentState(ApartmentState.STA);
        }
        /*
         开始运行
         */
        public void Start()
        {
            // Set before starting so the loop condition holds; if EnableRun were false, the worker
            // would skip the loop and raise Over at once.
            EnableRun = true;
            _thread.Start();
            if (_EventCallbackFunction != null)
                _EventCallbackFunction(ThreadEvent.Start, _param);
        }
        //暂停线程运行
        public void Pause()
        {
            // Pausing only skips the callbacks; the worker keeps waking every SleepTimeout
            // milliseconds.
            _isPause = true;
        }
        //回复线程运行
        public void Resume()
        {
            _isPause = false;
        }

        protected void Execute()
        {
            _isRunning = true;

            while (EnableRun)
            {
                if (SleepTimeout > 0)
                    System.Threading.Thread.Sleep(SleepTimeout);
                if (_isPause == false)
                {
                    if (_EventCallbackFunction != null)
                        _EventCallbackFunction(ThreadEvent.Execute, _param);
                    // The execute callback is invoked without a null check, so CreateThread needs
                    // a non-null one.
                    if (!_ExecuteCallbackFunction(_executeCaller))
                        break;//退出循环
                }
            }
            _isRunning = false;
            if (_EventCallbackFunction != null)
                _EventCallbackFunction(ThreadEvent.Over, _param);
        }
        /*
         添加消息
         */
        public bool AddMessage(string message)
        {
            // Returns false and drops the message when 1000 messages are already queued.
            return _queueMessage.EnqueueData(message);
        }
        /*
         获取消息
         */
        public List<string> GetMessage(int count)
        {
            return _queueMessage.DequeueData(count);
        }
    }
}
