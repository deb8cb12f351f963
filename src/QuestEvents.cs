/*
 * Mirrors local player-preference counters into Google Play Games event counters. Each property
 * watches one preference, bumps the shared changed counter on every change, and keeps one pending
 * action that sends only the increase over the last known server value. After sign-in, Connected
 * loads the server values and onSyncEvents matches them by Android event id. LateUpdate then runs
 * pending actions once the counter has stayed still for a frame. Nothing is sent before both the
 * component and the property have been synchronized.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;
using AndroidPlugin;

public class QuestEvents : MonoBehaviour {
    public List<Props> propertiesSimple;
    public List<PropsMoney> propertiesTransaction;
    public List<PropsArray> propertiesArray;

    bool synchronized = false;
    [HideInInspector]
    public int changed = 0;
    int lastSync;
    int lastFrame;

    /// <summary>
    /// Order is simple, array, then transaction properties, which differs from the field
    /// declaration order.
    /// </summary>
    public IEnumerable<PropRoot> properties{
        get{
            foreach (Props p in propertiesSimple)
            {
                yield return p;
            }
			foreach (PropsArray p in propertiesArray)
			{
				yield return p;
			}
            foreach (PropsMoney p in propertiesTransaction)
            {
                yield return p;
            }
        }
    }

	public abstract class PropRoot
    {
        [QuestEvent]
        public string vnt;
        protected QuestEvents q;
        public bool debug;

		int exValue = 0;
		bool synchronized = false;

		public abstract void Start(QuestEvents q);
		public abstract string name();
		public void Sync(GameServices.Events.Event evnt)
		{
			synchronized = true;
            exValue = (int)evnt.value;
        }
        System.Action currentAction = () => { };

        /// <summary>
        /// Only the latest value is kept. The action compares it with exValue when it runs, so with
        /// exValue 10 a value of 14 sends 4 and a value of 8 sends nothing.
        /// </summary>
        public void changed(int i)
        {
            q.changed++;
			currentAction = () => {
				if (i > exValue)
				{
					PluginScript.Instance.SendServicesEvent(vnt, i - exValue);
					exValue = i;
				}
			};
        }

		/// <summary>
		/// Runs the pending action at most once, and only after Sync has given this property a
		/// server baseline. A property whose event was never found keeps its action waiting.
		/// </summary>
		public void apply()
		{
			if (synchronized && currentAction != null)
			{
				currentAction();
				currentAction = null;
			}
		}
    }

    [Serializable]
    public class Props: PropRoot
    {
        public ScriptFieldPlayerPreference pref;

		public override void Start(QuestEvents q)
		{
			this.q = q;
			pref.f.onchange += changed;
			changed(pref.f.val);
		}

		public override string name ()
		{
			return pref.field;
		}
    }

    [Serializable]
    public class PropsMoney: PropRoot
    {
        public ScriptFieldPlayerPreferenceTransaction pref;

        [Header("on track soit ses dépenses, soit le cumul des gains d'argent")]
        public bool depense;

		public override void Start(QuestEvents q)
		{
			this.q = q;
			pref.f.onchange += changed_;
			changed_(pref.f.val);
		}

		public override string name ()
		{
			return pref.field;
		}

		void changed_(int val)
		{
			// When depense is set, the spent total is tracked. Otherwise spent plus the current
			// balance is used as total earnings, so spent 30 and balance 20 give 50.
			changed(depense ? pref.f.spent : pref.f.spent + val);
		}

    }

	[Serializable]
	public class PropsArray: PropRoot
	{
		public ScriptFieldPlayerPreferenceArrayInt pref;
		public int index;

		public override void Start(QuestEvents q)
		{
			this.q = q;
			pref.f.onchange += changed_;
			changed(pref.f[index]);
		}

		/// <summary>
		/// Ignores changes to other slots of the array.
		/// </summary>
		public void changed_(int i, int v)
		{
			if (i == index)
			{
				changed(v);
			}
		}

		public override string name ()
		{
			return pref.field + "[" + index + "]";
		}
	}

	void onSyncEvents(int code, List<GameServices.Events.Event> li)
	{
		synchronized = true;
		foreach (PropRoot val in properties)
		{
			// The code argument is not checked. A name without a configured Android id gives a
			// null id, which matches no loaded event.
			string eventId = PluginScript.Instance.idandroid_of_event(val.vnt);
			foreach (GameServices.Events.Event e in li)
			{
				if (e.id == eventId)
				{
					val.Sync(e);
				}
			}
		}
	}

	void LateUpdate()
	{
		if (synchronized == false)
		{
			return;
		}
        // Debounces bursts. If changed goes from 2 to 3 in one frame, nothing is sent that frame.
        // The next frame finds it still 3, with lastSync at 2, and flushes once.
        if (lastFrame == changed && lastSync < changed)
        {
            lastSync = changed;
			foreach (PropRoot val in properties)
			{
				val.apply();
			}
        }
		lastFrame = changed;
	}

    /// <summary>
    /// Sign-in may happen later, so Connected runs either now or on the sign-in event. changed is
    /// reset before each property seeds its current value, which counts as one change per property.
    /// </summary>
    void Start()
    {
		if (Core.IsAmazon())
		{
			return;
		}
		if (GameServices.isSignedIn())
		{
			Connected();
		} else {
			CollectionEventManager.eventGameServices_onSignInSucceeded += Connected;
		}

		changed = 0;
        foreach (PropRoot val in properties)
        {
			val.Start(this);
        }
    }

	void Connected()
	{
		// The handler is removed before it is added, so repeated sign-ins leave exactly one
		// onSyncEvents subscription.
		GameServices.Events.load(true);
		CollectionEventManager.eventGameServices_onQuestEventResult -= onSyncEvents;
		CollectionEventManager.eventGameServices_onQuestEventResult += onSyncEvents;
	}

	void OnDestroy()
	{
		CollectionEventManager.eventGameServices_onSignInSucceeded -= Connected;
		CollectionEventManager.eventGameServices_onQuestEventResult -= onSyncEvents;
	}

}
