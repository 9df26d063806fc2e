using System;
using System.Collections.Generic;

/// <summary>
/// Events keyed by their type. Handlers are matched by value, so a new delegate for the same
/// method unregisters it, and a handler may unregister itself while the event is raised.
/// </summary>
public class SiEventManager
{
	public delegate void SiEventHandler<T>(T evt);

	private readonly Dictionary<Type, Delegate> _handlers = new Dictionary<Type, Delegate>();

	public void RegisterEventHandler<T>(SiEventHandler<T> handler)
	{
		Delegate current;
		_handlers.TryGetValue(typeof(T), out current);
		_handlers[typeof(T)] = Delegate.Combine(current, handler);
	}

	public void UnregisterEventHandler<T>(SiEventHandler<T> handler)
	{
		Delegate current;
		if (_handlers.TryGetValue(typeof(T), out current))
		{
			_handlers[typeof(T)] = Delegate.Remove(current, handler);
		}
	}

	public void RaiseSiEvent<T>(T evt)
	{
		Delegate current;
		if (_handlers.TryGetValue(typeof(T), out current) && current != null)
		{
			// A delegate does not change once made, so handlers that unregister do not disturb this call.
			((SiEventHandler<T>)current)(evt);
		}
	}
}
