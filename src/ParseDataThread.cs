/*
 * Runs queued (name, bytes, handler) jobs one at a time, in first-in first-out order, on a single
 * background thread started by the constructor. Add enqueues a job under a lock on the queue and
 * signals the event. The loop takes one job per pass and waits on the event when the queue is
 * empty. Handler exceptions are logged and do not stop the thread.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

using UnityEngine;

class ParseDataThread
{
    #region private member

    Queue<DataInfo> _data_list;
    AutoResetEvent _has_data_event;
    Thread _thread;
    bool _can_stop;

    #endregion

    #region ctor & dtor

    public ParseDataThread()
    {
        _data_list = new Queue<DataInfo>();
        _thread = new Thread(_ParseDataFunc);
        _has_data_event = new AutoResetEvent(false);
        _can_stop = false;
        _thread.Start();
    }

    public void Add(string name, byte[] data, ParseDataHandler handler)
    {
        DataInfo info = new DataInfo
        {
            name = name,
            data = data,
            handler = handler,
        };

        lock (_data_list)
        {
            _data_list.Enqueue(info);
        }

        _has_data_event.Set();
    }

    public void Destroy()
    {
        // The stop flag is checked only when the queue is empty, so jobs already queued still run
        // before the thread exits.
        _can_stop = true;
        _has_data_event.Set();
    }

    #endregion

    #region private

    private void _ParseDataFunc(object param)
    {
        Log.LogGameState("_ParseDataFunc, start");

        Stopwatch sw = new Stopwatch();
        while (true)
        {
            DataInfo data = null;
            lock (_data_list)
            {
                if (_data_list.Count > 0)
                {
                    data = _data_list.Dequeue();
                }
            }

            if (data == null)
            {
                if (_can_stop)
                    break;

                // The one-second timeout makes the loop re-check the queue and the stop flag even
                // when no signal arrives.
                _has_data_event.WaitOne(1000);
                continue;
            }

            sw.Reset();
            sw.Start();
            try
            {
                data.handler(data.name, data.data);
            }
            catch (Exception ex)
            {
                Log.LogError("parse error! name:{0}, error:{1}", data.name, ex.Message);
            }

            sw.Stop();

            Log.LogGameState("_ParseDataFunc, parse, name:{0}, time:{1}", data.name, sw.ElapsedMilliseconds);
        }

        Log.LogGameState("_ParseDataFunc, done");
    }

    #endregion

    class DataInfo
    {
        public string name;
        public byte[] data;
        public ParseDataHandler handler;
    }
}

public delegate void ParseDataHandler(string name, byte[] data);
