// Stand-in for NGUI's EventDelegate: a callback, or a (target, method name, parameters) call as joined in the editor.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
	public delegate void Callback();

	/// <summary>
	/// One argument of a joined call: an object.
	/// </summary>
	[Serializable]
	public class Parameter
	{
		public UnityEngine.Object obj;

		public object value
		{
			get { return obj; }
		}
	}

	MonoBehaviour mTarget;
	string mMethodName;
	Parameter[] mParameters;
	Callback mCallback;

	public EventDelegate(Callback call) { mCallback = call; }
	public EventDelegate(MonoBehaviour target, string methodName) { mTarget = target; mMethodName = methodName; }

	/// <summary>
	/// One entry per argument of the target method, created on first access.
	/// </summary>
	public Parameter[] parameters
	{
		get
		{
			if (mParameters == null)
			{
				MethodInfo m = FindMethod();
				int n = m != null ? m.GetParameters().Length : 0;
				mParameters = new Parameter[n];
				for (int i = 0; i < n; i++) mParameters[i] = new Parameter();
			}
			return mParameters;
		}
	}

	MethodInfo FindMethod()
	{
		if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return null;
		int want = mParameters != null ? mParameters.Length : -1;
		MethodInfo found = null;
		for (Type t = mTarget.GetType(); t != null && found == null; t = t.BaseType)
		{
			foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (m.Name != mMethodName) continue;
				if (want < 0 || m.GetParameters().Length == want) { found = m; break; }
			}
		}
		return found;
	}

	/// <summary>
	/// Runs the call. A joined call whose target was destroyed does nothing.
	/// </summary>
	public bool Execute()
	{
		if (mCallback != null)
		{
			mCallback();
			return true;
		}
		if (mTarget == null) return false;
		MethodInfo m = FindMethod();
		if (m == null)
		{
			Debug.LogError("EventDelegate: no method " + mTarget.GetType().Name + "." + mMethodName);
			return false;
		}
		ParameterInfo[] infos = m.GetParameters();
		Parameter[] ps = parameters;
		object[] args = new object[infos.Length];
		for (int i = 0; i < infos.Length; i++)
		{
			object v = i < ps.Length ? ps[i].value : null;
			Type pt = infos[i].ParameterType;
			if (v != null && !pt.IsInstanceOfType(v))
			{
				if (v is GameObject && typeof(Component).IsAssignableFrom(pt)) v = ((GameObject)v).GetComponent(pt);
				else if (v is Component && pt == typeof(GameObject)) v = ((Component)v).gameObject;
				else v = Convert.ChangeType(v, pt);
			}
			if (v == null && pt.IsValueType) v = Activator.CreateInstance(pt);
			args[i] = v;
		}
		m.Invoke(mTarget, args);
		return true;
	}

	/// <summary>
	/// Runs every delegate of the list that was in it when the call began.
	/// </summary>
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate del in list.ToArray())
		{
			if (del != null) del.Execute();
		}
	}

	public static EventDelegate Set(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return null;
		list.Clear();
		EventDelegate del = new EventDelegate(callback);
		list.Add(del);
		return del;
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return null;
		EventDelegate del = new EventDelegate(callback);
		list.Add(del);
		return del;
	}

	public static void Add(List<EventDelegate> list, EventDelegate ev)
	{
		if (list != null && ev != null) list.Add(ev);
	}
}
