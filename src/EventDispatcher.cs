/*
 * Keeps one delegate chain per event name in the single EventManager reached through
 * EventDispatcher.GetInstance(). Adding combines a callback into the name's chain, removing takes
 * it out, and triggering casts the chain to the Action type matching the call's arguments before
 * invoking it.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Events by name, each with none to three typed arguments. A trigger with no listener does nothing.
/// </summary>
public class EventDispatcher
{
	static EventDispatcher instance;

	readonly EventManager _eventManager = new EventManager();

	public static EventDispatcher GetInstance()
	{
		return instance ?? (instance = new EventDispatcher());
	}

	public EventManager GetEventManagerInstance
	{
		get { return _eventManager; }
	}
}

public class EventManager
{
	readonly Dictionary<string, Delegate> _events = new Dictionary<string, Delegate>();

	public void AddEventListener(string eventName, Action callBack) { Add(eventName, callBack); }
	public void AddEventListener<T>(string eventName, Action<T> callBack) { Add(eventName, callBack); }
	public void AddEventListener<T1, T2>(string eventName, Action<T1, T2> callBack) { Add(eventName, callBack); }
	public void AddEventListener<T1, T2, T3>(string eventName, Action<T1, T2, T3> callBack) { Add(eventName, callBack); }

	public void RemoveEventListener(string eventName, Action callBack) { Remove(eventName, callBack); }
	public void RemoveEventListener<T>(string eventName, Action<T> callBack) { Remove(eventName, callBack); }
	public void RemoveEventListener<T1, T2>(string eventName, Action<T1, T2> callBack) { Remove(eventName, callBack); }
	public void RemoveEventListener<T1, T2, T3>(string eventName, Action<T1, T2, T3> callBack) { Remove(eventName, callBack); }

	/// <summary>
	/// When the chain's type does not match the call, the cast yields null and nothing runs, e.g.
	/// TriggerEvent&lt;int&gt; on a chain of Action&lt;string&gt;.
	/// </summary>
	public void TriggerEvent(string eventName) { (Get(eventName) as Action)?.Invoke(); }
	public void TriggerEvent<T>(string eventName, T arg) { (Get(eventName) as Action<T>)?.Invoke(arg); }
	public void TriggerEvent<T1, T2>(string eventName, T1 arg1, T2 arg2) { (Get(eventName) as Action<T1, T2>)?.Invoke(arg1, arg2); }
	public void TriggerEvent<T1, T2, T3>(string eventName, T1 arg1, T2 arg2, T3 arg3) { (Get(eventName) as Action<T1, T2, T3>)?.Invoke(arg1, arg2, arg3); }

	void Add(string eventName, Delegate callBack)
	{
		// Combining with no chain yet gives just the callback; Delegate.Combine throws on
		// delegates of different types, so all listeners of one name must take the same argument
		// types.
		_events[eventName] = Delegate.Combine(Get(eventName), callBack);
	}

	void Remove(string eventName, Delegate callBack)
	{
		// Removing the last callback leaves null stored, which counts as no listener; removing one
		// never added leaves the chain as it was.
		_events[eventName] = Delegate.Remove(Get(eventName), callBack);
	}

	Delegate Get(string eventName)
	{
		Delegate callBacks;
		_events.TryGetValue(eventName, out callBacks);
		return callBacks;
	}
}
