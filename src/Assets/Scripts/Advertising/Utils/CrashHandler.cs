/*
 * Collects exceptions from unhandled AppDomain errors and from Unity's log, and forwards each one
 * to a static Java crash reporter. The handlers only queue a message and its stack trace in two
 * parallel queues. A coroutine on the SDK listener drains them at one pair per fixed-update step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Advertising.AdSDK;
using Extentons.Bridge;
using Extentons.NativeBridge;
using UnityEngine;

namespace Extentons.Utils
{
    public class CrashHandler
    {
        private readonly INativeBridge _handler;
        private readonly Queue<string> _messages = new Queue<string>();
        private readonly Queue<string> _stackTrace = new Queue<string>();
        private readonly List<string> _cacheHandledExceptions = new List<string>();

        public CrashHandler(AdSDKListener sdk)
        {
            AppDomain.CurrentDomain.UnhandledException += HandleException;
            Application.logMessageReceived += HandleLog;

            _handler = new AndroidStaticBridge("sdk.CrashReportHandler");
            sdk.StartCoroutine(Update());
        }

        public IEnumerator Update()
        {
            while (true)
            {
                // Both queues are filled together, so checking both keeps each message paired with
                // its trace.
                if (_messages.Count > 0 && _stackTrace.Count > 0)
                {
                    SendCrash(_messages.Dequeue(), _stackTrace.Dequeue());
                }

                yield return new WaitForFixedUpdate();
            }
        }
        
        private void HandleException(object sender, UnhandledExceptionEventArgs eArgs)
        {
            var e = (Exception) eArgs.ExceptionObject;
            HandleLog(e.Message, e.StackTrace, LogType.Exception);
        }

        private void HandleLog(string message, string stackTraceString, LogType type)
        {
            // Plain logs, warnings and errors are ignored; only the Exception log type is
            // reported.
            if (type != LogType.Exception)
                return;

            // Entries are deduplicated by stack trace alone. A second exception with the same
            // trace but a different message is dropped, and the cache stays filled for the
            // object's lifetime.
            if(_cacheHandledExceptions.Contains(stackTraceString)) return;
            _cacheHandledExceptions.Add(stackTraceString);
            // The message is prefixed with the log type, giving "Exception:" followed by the text.
            _messages.Enqueue(type + ":" + message);
            _stackTrace.Enqueue(stackTraceString);
        }

        private void SendCrash(string message, string stackTrace)
        {
            _handler.Invoke("sendCrash", message, stackTrace);
        }
    }
}
