/*
 * Times a block from construction to Dispose, as in a using statement, and logs the label with
 * elapsed milliseconds to the Unity console.
 */
using System;
using System.Diagnostics;

using UnityEngine;

public class StopwatchUtil : IDisposable {
	Stopwatch _stopwatch;
    string _text;

	public StopwatchUtil(string text = null) {
        _text = text;
		_stopwatch = Stopwatch.StartNew();
	}


    public virtual void Dispose ()
    {
        _stopwatch.Stop();
        UnityEngine.Debug.Log(string.Format("Profiled {0}: {1:0.00}ms", _text, _stopwatch.ElapsedMilliseconds));
	}
}
