// Stand-in for UnityEngine.Events: UnityAction delegates and UnityEvent listener lists, run in the order added.
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	[System.Serializable]
	public class UnityEvent
	{
		/// <summary>
		/// This stub has no RemoveListener, no RemoveAllListeners and no listeners set in the
		/// Inspector, all of which Unity's UnityEvent has.
		/// </summary>
		List<UnityAction> mCalls = new List<UnityAction>();

		public void AddListener(UnityAction call) { mCalls.Add(call); }

		public void Invoke()
		{
			foreach (UnityAction call in mCalls.ToArray()) call();
		}
	}

	[System.Serializable]
	public class UnityEvent<T0>
	{
		List<UnityAction<T0>> mCalls = new List<UnityAction<T0>>();

		public void AddListener(UnityAction<T0> call) { mCalls.Add(call); }

		public void Invoke(T0 arg0)
		{
			foreach (UnityAction<T0> call in mCalls.ToArray()) call(arg0);
		}
	}
}
