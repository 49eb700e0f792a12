using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The coroutine runner. App.Update steps every running task once a frame: a task runs to its next
/// yield, a yielded IEnumerator (Task.Call) runs nested at once and any other value waits a frame.
/// An exception ends the task and is logged.
/// </summary>
public class Task
{
    static List<Task> _running = new List<Task>();

    Stack<IEnumerator> _stack = new Stack<IEnumerator>();
    bool _run_now;

    /// <param name="run_now">Start runs the task up to its first yield at once.</param>
    public Task(bool run_now)
    {
        _run_now = run_now;
    }

    public Task Start(IEnumerator e)
    {
        _stack.Push(e);
        _running.Add(this);
        if (_run_now)
            Step();
        return this;
    }

    public static Task Run(IEnumerator e)
    {
        return new Task(true).Start(e);
    }

    public static IEnumerator Call(IEnumerator e)
    {
        return e;
    }

    internal static void UpdateAll()
    {
        foreach (Task t in _running.ToArray())
            t.Step();
    }

    void Step()
    {
        try
        {
            while (_stack.Count > 0)
            {
                IEnumerator top = _stack.Peek();
                if (!top.MoveNext())
                {
                    _stack.Pop();
                    continue;
                }
                IEnumerator nested = top.Current as IEnumerator;
                if (nested == null)
                    return;
                _stack.Push(nested);
            }
        }
        catch (Exception e)
        {
            Log.LogError(e.ToString());
            _stack.Clear();
        }
        _running.Remove(this);
    }
}
