/*
 * Watches preference values and turns their changes into achievement submissions for the game
 * services. Start subscribes each configured observable to its preference's change notification.
 * Each change is divided by step, checked against maximum and wrapped in a deferred task. Tasks
 * queue on the single component reached through shared. LateUpdate runs the queue at most every
 * five seconds, once CollectionEventManager has reported a sync. On Amazon builds nothing is
 * subscribed or sent.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using AndroidPlugin;

[ExecuteInEditMode]
public class AchievmentPlayerPref : MonoBehaviour {
    public bool debug;
    /// <summary>
    /// One watched value: the achievement id, whether it is sent as increments, and the threshold,
    /// compared after dividing by step.
    /// </summary>
    public abstract class  ObservableRoot
    {
        [achievment]
        public string achievment;
        public bool incremental = false;
        public bool debug;
        public abstract int getval();
        public int maximum = 1;
        public int step = 1;
        public event Action onComplete;
        /// <summary>
        /// Fills maximum from the plugin's achievement data, but only for incremental achievements
        /// left at zero.
        /// </summary>
        public void autocomplete() {
            if (incremental && maximum == 0) {
                maximum = PluginScript.Instance.GetAchievment(achievment).maximum;
            }
        }
        /// <summary>
        /// The pending task for this observable. Replacing it on each change means only the latest
        /// value is sent when the queue runs.
        /// </summary>
        Action exTask;
        public void onchange(int v) {
            // Integer division: step 10 and v = 35 give 3.
            int val = v / step;
            if (debug && AchievmentPlayerPref.shared.debug) {
                Debug.Log(achievment + " nouvelle valeur : " + val);
            }
            if (val >= maximum&&!incremental) {
                if (debug && AchievmentPlayerPref.shared.debug) {
                    Debug.Log("SCHEDULE : Envoie de l'achievment non incrémental : " + achievment + " => " + val);
                }
                // onComplete fires once, because it is cleared after firing.
                if (onComplete != null) {
                    onComplete();
                    onComplete = null;
                }
                // Removes the previous pending task before the new one is queued.
                AchievmentPlayerPref.shared.unSchedule(exTask);
                exTask = () => {
                    if (debug && AchievmentPlayerPref.shared.debug) {
                        Debug.Log("Envoie de l'achievment non incrémental : " + achievment + " => " + val);
                    }
                    PluginScript.Instance.submitAchievement(achievment);
                };
                AchievmentPlayerPref.shared.schedule(exTask);
            }
			else if(incremental){ 
				if (val >= maximum) {
					if(onComplete!=null){ 
						onComplete(); 
						onComplete=null; 
					} 
				} 
				if (debug && AchievmentPlayerPref.shared.debug) {
					Debug.Log("on veut probablement envoyer un achievment : " + achievment + " => " + val);
				}
                AchievmentPlayerPref.shared.unSchedule(exTask);
                // Compares against the value recorded for this achievement in
                // CollectionEventManager and sends only the gap, capped at maximum. For example,
                // recorded 2, maximum 5 and val 3 send 1 and record 3. An achievement absent from
                // that table sends nothing.
                exTask = () => {
                    if (CollectionEventManager.achievments_step.ContainsKey(achievment)) {
                        if (debug && AchievmentPlayerPref.shared.debug) {
                            Debug.Log("on teste un achievment : " + achievment + " => " + val + " (synchronised value : " + CollectionEventManager.achievments_step[achievment] + " max=" + maximum + ") ");
                        }
                        if (CollectionEventManager.achievments_step[achievment] < Mathf.Min(maximum, val)) {
                            if (debug && AchievmentPlayerPref.shared.debug) {
                                Debug.Log("on envoie un achievment : " + achievment + " => " + val + " (synchronised value : " + CollectionEventManager.achievments_step[achievment] + " max=" + maximum + ") ");
                            }
                            PluginScript.Instance.submitAchievementIncrement(achievment, Mathf.Max(0, ( Mathf.Min(maximum, val) - CollectionEventManager.achievments_step[achievment] ) ));
                            CollectionEventManager.achievments_step[achievment] = Mathf.Min(maximum, val);
                        }
                    }
                };
                AchievmentPlayerPref.shared.schedule(exTask);
            }
        }
    }

    [System.Serializable]
    public class ObservableInt : ObservableRoot
    {
        public ScriptFieldIntObservable preference;
        public override int getval()
        {
            return preference.f.Get();
        }
    }
    [System.Serializable]
    public class ObservableArrayInt:ObservableRoot
    {
        public ScriptFieldPlayerPreferenceArrayInt preference;
        public int index=0;
        /// <summary>
        /// Callback for the whole array; only changes at the configured index are passed on.
        /// </summary>
        public void onchange(int index, int v)
        {
            if (this.index != index) return;
            onchange(v);
        }
        public override int getval()
        {
            return preference.f[index];
        }
    }
    [System.Serializable]
    public class ObservableArray2DInt : ObservableRoot
    {
        public ScriptFieldPlayerPreferenceArray2DInt preference;
        public int index1=0;
        public int index2;
        /// <summary>
        /// Callback for the whole grid; only changes at the configured cell are passed on.
        /// </summary>
        public void onchange(int index1,int index2, int v)
        {
            if (this.index1 != index1||this.index2 != index2) return;
            onchange(v);
        }
        public override int getval()
        {
            return preference.f[index1, index2];
        }
    }

    [System.Serializable]
    public class ObservableBool : ObservableRoot
    {
        public ScriptFieldPlayerPreferenceBool preference;
        public override int getval()
        {
            return preference.f.val? 1 : 0;
        }
        /// <summary>
        /// Maps true to 1 and false to 0, so the default maximum of 1 completes on true.
        /// </summary>
        public void onchange(bool b)
        {
            onchange(b? 1 : 0);
        }
    }

    static AchievmentPlayerPref i;
    /// <summary>
    /// Finds the scene instance lazily when Awake has not set it yet.
    /// </summary>
    public static AchievmentPlayerPref shared {
        get {
            if (i == null) {
                i = FindObjectOfType<AchievmentPlayerPref>();
            }
            return i;
        }
    }
    public GameObject defaultObservable;
    public List<ObservableInt> observers;
    public List<ObservableArrayInt> observersArrayInt;
    public List<ObservableArray2DInt> observersArray2DInt;
    public List<ObservableBool> observersBool;

    /// <summary>
    /// Yields plain ints first, then arrays, 2D arrays and booleans. getAchiev walks this order and
    /// returns the first id match.
    /// </summary>
    public IEnumerable<ObservableRoot> observables() {
        foreach (ObservableRoot o in observers) {
            yield return o;
        }
        foreach (ObservableRoot o in observersArrayInt) {
            yield return o;
        }
        foreach (ObservableRoot o in observersArray2DInt) {
            yield return o;
        }
        foreach (ObservableRoot o in observersBool) {
            yield return o;
        }
    }

    /// <summary>
    /// Runs in edit mode too, so the singleton handling applies only in play mode. A second
    /// instance destroys itself and its object, and only a root object is kept across scene loads.
    /// </summary>
    void Awake() {
        if (Application.isPlaying) {
            if (i != null && i != this) {
                Destroy(this);
                Destroy(gameObject);
                return;
            } else if (transform.parent == null) {
                DontDestroyOnLoad(this);
            }
            i = this;
        }
    }

	void Start () {
        // The sync handler is attached even on Amazon, although no observer is.
        CollectionEventManager.onAchievmentsSync+=onSync;
        if (AndroidPlugin.Core.IsAmazon()) {
            return;
        }

        foreach (var a in observers) {
            a.preference.f.addObserver(a.onchange);
        }
        foreach (var a in observersArrayInt) {
            a.preference.f.onchange += a.onchange;
        }
        foreach (var a in observersArray2DInt) {
            a.preference.f.onchange += a.onchange;
        }
        foreach(var a in observersBool) {
            a.preference.f.onchange += a.onchange;
        }
    }

    bool synchronised = false;

    void onSync() {
        synchronised = true;
    }
    /// <summary>
    /// Starts with an empty delegate, so invoking the queue needs no null check.
    /// </summary>
    event Action toSchedule = () => { };
    void schedule(Action a) {
        toSchedule += a;
    }
    void unSchedule(Action a) {
        toSchedule -= a;
    }
    float lastcheck = 0;
    public ObservableRoot getAchiev(string achiev) {
        foreach (ObservableRoot o in observables()) {
            if (o.achievment == achiev) {
                return o;
            }
        }
        return null;
    }

    bool signedin;

    void LateUpdate() {
        // Throttles the queue and the sign-in check to one pass every five seconds.
        if (Time.time - lastcheck < 5) return;
        lastcheck = Time.time;
        if (AndroidPlugin.Core.IsAmazon()) {
            return;
        }
        // Queued tasks wait for the first sync notification; the queue is reset after it runs.
        if (synchronised) {
            toSchedule();
            toSchedule=()=>{};
        }
        bool signedInNow = GameServices.isSignedIn();
        // Loads achievements on the first switch to signed in; signedin is never set back to false
        // here.
        if (signedInNow && !signedin) {
            signedin = signedInNow;
            if (signedInNow) {
                GameServices.Achievements.load();
            }
        }
    }
}
