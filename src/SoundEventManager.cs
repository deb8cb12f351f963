/*
 * AudioClipConfig holds one clip's playback settings (pitch mode, fade thresholds, volume
 * multiplier) and the state of its current playback. It drives an AudioSource through a coroutine
 * that sets pitch, waits out a delay, then sets volume each frame from the fraction of the clip
 * already played. SoundEventManager is a scene singleton that finds configs by username and lends
 * AudioSources from a pool on its own GameObject. A source goes back to the pool after the finish
 * callback of the playback it served. Playback state lives on the config, so PlayMulti plays a
 * copy when sounds must overlap.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

[System.SerializableAttribute]
public class AudioClipConfig{

	public ScriptFieldPlayerPreferenceFloat preferenceVolumeScaler;

	public AudioClip clip;
	public string path;
	public bool todelete;
	public string username;

	/// <summary>
	/// Fade thresholds are fractions of the clip, so the default fadeOutTime of 1 means no fade-out
	/// during a single play and an immediate stop for a loop.
	/// </summary>
	public float fadeInTime;
	public float fadeOutTime = 1;

	public float globalMulVolume = 1;
	
	public float minRandomPitchAmplitude;
	public float maxRandomPitchAmplitude;
	public float forcePitch;
	public float currentPitch;

	public IEnumerator currentCoroutine;



	public enum PitchMode{NoPitch = 0, ForcePitch, RandPitch};

	public PitchMode pitchMode = PitchMode.NoPitch;

	public AudioClipConfig(){}

	public AudioClipConfig(AudioClipConfig c){
		pitchMode = c.pitchMode;
		globalMulVolume = c.globalMulVolume;
		fadeInTime = c.fadeInTime;
		fadeOutTime = c.fadeOutTime;
		minRandomPitchAmplitude = c.minRandomPitchAmplitude;
		maxRandomPitchAmplitude = c.maxRandomPitchAmplitude;
		forcePitch = c.forcePitch;
		currentPitch = c.currentPitch;

		clip = c.clip;
		path = c.path;
		todelete = c.todelete;
		username = c.username + " (copy)";
	}

	/// <summary>
	/// Duration in seconds at the applied pitch, so a 2 s clip with forcePitch 2 lasts 1 s.
	/// RandPitch uses currentPitch, which is set only when playback starts.
	/// </summary>
	public float length{
		get{
			float l = clip.length;
			if (pitchMode == PitchMode.ForcePitch)
				return l / forcePitch;
			else if (pitchMode == PitchMode.NoPitch)
				return l;
			return l / currentPitch;
		}
	}


	/// <summary>
	/// percent is the fraction of the clip played. Below fadeInTime the volume ramps linearly up
	/// from 0, and above fadeOutTime it falls linearly to 0 at 1. With globalMulVolume 1,
	/// fadeInTime 0.2 and fadeOutTime 0.8, both percent 0.1 and percent 0.9 give 0.5. The
	/// multiplier is 1 when preferenceVolumeScaler.f is null and its val otherwise.
	/// </summary>
	public float volume(float percent, float fadeInTime, float fadeOutTime){
		float mult = preferenceVolumeScaler.f == null ? 1 : preferenceVolumeScaler.f.val;
		if (percent < fadeInTime)
			return globalMulVolume * percent / fadeInTime * mult;
		else if(percent > fadeOutTime)
			return globalMulVolume * (1f - (percent - fadeOutTime) / (1f - fadeOutTime)) * mult;
		return globalMulVolume * mult;
		}

	public float volume(float percent){
		return volume (percent, fadeInTime, fadeOutTime);
	}

	/// <summary>
	/// Resets the playback state without touching any AudioSource.
	/// </summary>
	public void clean(){
		currentCoroutine = null;
		isPlaying_ = false;
		playPercent_ = 0;
	}

	/// <summary>
	/// For a coroutine stepped by hand, the next MoveNext resumes after its yield, sees isPlaying_
	/// false, stops the source and calls onFinish. A running coroutine leaves its loop on its next
	/// frame for the same reason.
	/// </summary>
	public void Stop(){
		isPlaying_ = false;
		if(currentCoroutine != null){
			currentCoroutine.MoveNext();
			currentCoroutine.MoveNext();
		}
	}

	//simulable play gestion
	public void Play(AudioSource audiosource, Action onFinish, float delay = 0){
		if(Application.isPlaying){
			IEnumerator routine = Coplay(audiosource, onFinish, delay, 0);
			SoundEventManager s = audiosource.GetComponent<SoundEventManager>();
			s.StartCoroutine(routine);
		}else{
			currentCoroutine = Coplay(audiosource, onFinish, 0, 0);
			currentCoroutine.MoveNext();
		}
	}

	 /// <summary>
	 /// Always started as a coroutine on the source's SoundEventManager, with no path for edit
	 /// mode.
	 /// </summary>
	 public void PlayLoop(AudioSource audiosource, Action onFinish, float delay = 0, float starttime = 0){
		IEnumerator routine = CoplayLoop(audiosource, onFinish, delay, starttime);
		SoundEventManager s = audiosource.GetComponent<SoundEventManager>();
		s.StartCoroutine(routine);
	}

	// generique time
	public float time
	{
		get{
			if(Application.isPlaying){
				return Time.time;
			}else{
				// Outside play mode, wall-clock seconds since midnight serve as the clock.
				return (float)DateTime.Now.TimeOfDay.TotalSeconds;
			}
		}
	}

	private float playPercent_;
	public float playPercent{
		get{return playPercent_;}
	}

	public float playedTime{	
		// Position within the current pass in seconds; the modulo keeps it inside one clip length
		// for loops, where playPercent grows past 1.
		get{return playPercent % 1 * length;}
	}

	private bool isPlaying_ = false;
	public bool isPlaying{
		get{return isPlaying_;}
	}

	// dup
	public AudioClipConfig dup(){
		return new AudioClipConfig(){
			clip = clip,
			pitchMode = pitchMode,
			minRandomPitchAmplitude  = minRandomPitchAmplitude,
			maxRandomPitchAmplitude = maxRandomPitchAmplitude,
			forcePitch = forcePitch,
			isPlaying_ = isPlaying_,
			fadeInTime = fadeInTime,
			fadeOutTime = fadeOutTime,
			globalMulVolume = globalMulVolume,
			preferenceVolumeScaler = preferenceVolumeScaler
		};
	}

	//real coroutine
		private IEnumerator Coplay(AudioSource audiosource, Action onFinish, float delay = 0, float starttime = 0){
			audiosource.clip = clip;
			audiosource.loop = false;
			if(pitchMode == PitchMode.RandPitch){
				currentPitch = 1 + UnityEngine.Random.Range(minRandomPitchAmplitude, maxRandomPitchAmplitude);
				audiosource.pitch = currentPitch;
			}else if(pitchMode == PitchMode.ForcePitch){
				audiosource.pitch = forcePitch;
			}else if(pitchMode == PitchMode.NoPitch){
				audiosource.pitch = 1;
			}
				
			isPlaying_ = true;
			float startWait = time - starttime;
			while(time - startWait < delay){
				yield return 1;
			}
			
			float start = time;
			
			audiosource.time = Mathf.Max(0, starttime - delay);
			audiosource.Play();
			// Ends when the source finishes by itself or when Stop clears isPlaying_.
			while(audiosource.isPlaying && isPlaying_){
				float percent = (time - start) / length;
				playPercent_ = percent;
				audiosource.volume = volume(percent);
				yield return 1;
			}
			audiosource.Stop();
			
			isPlaying_ = false;
			onFinish();
	}

	private IEnumerator CoplayLoop(AudioSource audiosource, Action onFinish, float delay = 0, float starttime = 0){
		inLoop = true;
		audiosource.loop = true;
		audiosource.clip = clip;
		if(pitchMode == PitchMode.RandPitch){
			currentPitch = 1 + UnityEngine.Random.Range(minRandomPitchAmplitude, maxRandomPitchAmplitude);
			audiosource.pitch = currentPitch;
		}else if(pitchMode == PitchMode.ForcePitch){
			audiosource.pitch = forcePitch;
		}else if(pitchMode == PitchMode.NoPitch){
			audiosource.pitch = 1;
		}
		
		isPlaying_ = true;
		// Elapsed time plus starttime must reach delay, so starttime counts against the wait:
		// delay 2 with starttime 0.5 waits 1.5 s.
		float startWait = time - starttime;
		playPercent_ = 0;
		while(time - startWait < delay){
			yield return 1;
		}

		
		// Backdating start by starttime makes percent agree with the seek position set next.
		float start = time - starttime;
		audiosource.time = starttime;
		audiosource.Play();
		float percent = 0;
		
		while(inLoop){
			percent = (time - start) / length;
			playPercent_ = percent;
			// Capping percent at fadeOutTime applies the fade-in on the first pass but never the
			// fade-out while looping, since that branch needs percent strictly above fadeOutTime.
			audiosource.volume = volume(Mathf.Min(percent, fadeOutTime));
			yield return 1;
		}
		
		// Without an override, the configured fadeOutTime is the threshold. The flag is then
		// cleared so that a later StopLoop() does not inherit an old override.
		if(!overridefadeout)
			fadeOutTimeOverrided = fadeOutTime;

		overridefadeout = false;

		start = time;
		
		// Stopping during the fade-in backdates start so the fade-out begins at the current
		// volume. With fadeInTime 0.2, threshold 0.8 and percent 0.1, the volume is 0.5, and
		// starting halfway through the fade also gives 0.5.
		if(percent < fadeInTime)
			start = time - (1 - fadeOutTimeOverrided) * length * ( 1 - percent / fadeInTime);
		
		// The fade lasts (1 - threshold) times length seconds, with percent remapped from
		// threshold up to 1. Threshold 0.8 on a 10 s clip fades over 2 s; after 1 s percent is 0.9
		// and the volume is half. A threshold of 1 ends at once.
		while(time - start < (1 - fadeOutTimeOverrided) * length){
			percent = (time - start) / ((1 - fadeOutTimeOverrided) * length);
			percent = fadeOutTimeOverrided + (1 - fadeOutTimeOverrided) * percent;
			audiosource.volume = volume(percent, fadeInTime, fadeOutTimeOverrided);
			yield return 1;
		}
		
		audiosource.Stop();
		onFinish();
		// Unlike Coplay, onFinish runs while isPlaying is still true.
		isPlaying_ = false;
	}

	//instruction to stop a loop
	public void StopLoop(float fadeOutTime){
		overridefadeout = true;
		fadeOutTimeOverrided = fadeOutTime;
		inLoop = false;
	}

	public void StopLoop(){
		inLoop = false;
		overridefadeout = false;
	}
	private bool overridefadeout = false;
	private float fadeOutTimeOverrided = 0;
	private bool inLoop = false;
}

[System.SerializableAttribute]
public class RefAudioClip{
	public string username;
}

//simulable
public class SoundEventManager : MonoBehaviour {
	
	public List<AudioClipConfig> clips;

	public ScriptFieldPlayerPreferenceFloat defaultPreferenceVolumeScaler;
	
	public int currentIndex = 0; //deprecated

	/// <summary>
	/// Free AudioSources kept for reuse; created lazily.
	/// </summary>
	protected Stack<AudioSource> pipeAudio;

	public List<string> loadPath; 

	//getAudioSource, return a audio source for undetected sound
	protected AudioSource getAudioSource(){
		if(pipeAudio == null)
			pipeAudio = new Stack<AudioSource>();
		// Pops a free source or adds a new one to this GameObject, so each lent source has this
		// manager beside it, as AudioClipConfig.Play requires.
		return pipeAudio.Count > 0 ? pipeAudio.Pop() : gameObject.AddComponent<AudioSource>();
	}

	/// <summary>
	/// The source returns to the pool only after the caller's onFinish has run.
	/// </summary>
	protected Action onFinishFreeAudio(AudioSource a, Action onFinish){
		return () => {
			onFinish();
			pipeAudio.Push(a);
		};
	}

	// interface With this script
	public void Play(AudioSource audiosource, AudioClipConfig cfg, Action onFinish, float delay = 0){
		cfg.Play(audiosource, onFinish, delay);
	}
	
	/// <summary>
	/// Plays the shared config itself, so its playback state follows the latest call; a null config
	/// is ignored.
	/// </summary>
	public void Play(AudioClipConfig cfg, Action onFinish, float delay = 0){
		if(cfg == null)
			return;
		AudioSource a = getAudioSource();
		Play(a, cfg, onFinishFreeAudio(a, onFinish), delay);
	}

	public void Play(RefAudioClip refaudio, Action onFinish, float delay = 0){
		Play(findcfg(refaudio), onFinish, delay);
	}

	public bool Exists(RefAudioClip r){
		return findcfg(r) != null;
	}

	Action nullaction = ()=>{};

	public void Play(RefAudioClip refaudio, float delay = 0){
		Play(refaudio, nullaction, delay);
	}

	public void Play(AudioClipConfig cfg, float delay = 0){
		Play (cfg, nullaction, delay);
	}

	/// <summary>
	/// Plays a copy so overlapping plays keep separate state; the returned copy is the handle for
	/// stopping that play. A null config returns null.
	/// </summary>
	public AudioClipConfig PlayMulti(AudioClipConfig cfg, Action onFinish, float delay = 0){
		if(cfg == null)
			return null;
		AudioSource a = getAudioSource();
		cfg = cfg.dup();
		Play(a, cfg, onFinishFreeAudio(a, onFinish), delay);
		return cfg;
	}

	public AudioClipConfig PlayMulti(RefAudioClip refaudio, Action onFinish, float delay = 0){
		return PlayMulti (findcfg(refaudio), onFinish, delay);
	}
	
	public AudioClipConfig PlayMulti(RefAudioClip refaudio, float delay = 0){
		return PlayMulti (refaudio, nullaction, delay);
	}

	public void PlayLoop(AudioClipConfig cfg, Action onFinish, float delay = 0, float starttime = 0){
		AudioSource a = getAudioSource();
        cfg.PlayLoop(a, onFinishFreeAudio(a, onFinish), delay, starttime);
	}

	public void PlayLoop(RefAudioClip refaudio, float delay = 0, float startTime = 0){
		PlayLoop (findcfg(refaudio), nullaction, delay, startTime);
	}
	
	/// <summary>
	/// The default of -1 fades with the config's own fadeOutTime; any other value is used as the
	/// fade threshold.
	/// </summary>
	public void StopLoop(RefAudioClip refaudio, float timeFadeout = -1){
		if(timeFadeout == -1)
			findcfg(refaudio).StopLoop ();
		else
			findcfg(refaudio).StopLoop (timeFadeout);
	}
	
	public void StopLoop(AudioClipConfig a, float timeFadeout = -1){
		if(timeFadeout == -1)
			a.StopLoop ();
		else
			a.StopLoop (timeFadeout);
	}
	
	/// <summary>
	/// Threshold 1 gives a zero-length fade, so the loop stops on its next step.
	/// </summary>
	public void StopLoopNow(RefAudioClip refaudio){
		findcfg(refaudio).StopLoop ( 1 );
	}
	
	public void StopLoopNow(AudioClipConfig a, float delay = 1){
		a.StopLoop (delay);
	}

	public void select(string s){ // deprecated
		// The index is offset by one, so an unknown name gives 0.
		currentIndex = clips.FindIndex (x => s == x.username) + 1;
	}

	//find a config by his reference
	public AudioClipConfig findcfg(RefAudioClip r){
		// The map is rebuilt whenever its count differs from clips'. Duplicate or null usernames
		// make Dictionary.Add throw, and unknown names return null.
		if(clips_by_name == null || clips_by_name.Count != clips.Count){
			clips_by_name = new Dictionary<string, AudioClipConfig>();
			foreach(var v in clips)
				clips_by_name.Add(v.username, v);
		}
		AudioClipConfig cfg;
		return clips_by_name.TryGetValue(r.username, out cfg) ? cfg : null;
	}

	public Dictionary<string, AudioClipConfig> clips_by_name;



	//singleton

	public static SoundEventManager I_;

	public static SoundEventManager I{
		get{
			// Resolves lazily with FindObjectOfType, so it can return a manager whose Awake has
			// not yet run.
			if(I_ == null)
				I_ = FindObjectOfType<SoundEventManager>();
			return I_;
		}
	}
	
	public void Awake(){
		// A second manager destroys its whole GameObject, and only a manager with no parent is
		// passed to DontDestroyOnLoad.
		if (I_ != null && I_ != this) {
			Destroy (gameObject) ;
		}else{
			I_ = this;
			if(transform.parent == null)
				DontDestroyOnLoad (this);
		}
	}
}
