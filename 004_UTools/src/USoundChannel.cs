/*
 * Drives one AudioSource through idle, playing, paused and fading states. Play starts an intro
 * clip. Update, which the owner calls every tick, follows a target transform, switches to the loop
 * clip when the intro ends, and advances fades on real time so they ignore time scale. It also
 * frees the channel when playback stops. Volume is the channel volume times the sound's own
 * volume, and callbacks are cleared before they are invoked so they can start new sounds on this
 * channel.
 */
using UnityEngine;

class USoundChannel
{
    enum USoundChannelMode {
		Idle,
		Playing,
		Paused,
		FadingOut,
		FadingIn
	};

	

	internal float Volume {
		get {
			return volume;
		}

		set {
			volume = value;
			// Applied at once only while playing or paused. Fades recompute the volume each tick
			// from this field, and an idle channel picks it up at its next play.
			if(mode==USoundChannelMode.Playing || mode==USoundChannelMode.Paused) audio.volume = volume*playingSoundProp.volume;
		}
	}


	internal AudioSource AudioSource {
		get {
			return audio;
		}
	}


	internal bool IsPlaying {
		get {
			return mode==USoundChannelMode.Playing;
		}
	}


	internal bool Available {
		get {
			return mode==USoundChannelMode.Idle;
		}
	}


	internal bool CanBeReused {
		get {
			// A channel busy with a looping sound, or with a pending intro or fade callback, is
			// never taken over by another sound.
			return playingSoundProp==null || (!playingSoundProp.loop && introFinishedCallback==null && fadeCompleteCallback==null);
		}
	}


	internal UDataSoundProp PlayingSoundProp {
		get {
			return playingSoundProp;
		}
	}


	USoundChannelMode mode = USoundChannelMode.Idle;
	private float volume = 1f;
	UDataSoundProp intro;
	System.Action introFinishedCallback;
	bool introPlayed;
	UDataSoundProp loop;
	System.Action fadeCompleteCallback;
	float fadeInitialTime;
	float fadeDuration;
	AudioSource audio;
	Transform audioTransform;
	UDataSoundProp playingSoundProp;
	Transform transformToFollow;


	internal USoundChannel(AudioSource audio) {
		this.audio = audio;
		this.audio.rolloffMode = AudioRolloffMode.Linear;
		audioTransform = audio.transform;
		this.audio.playOnAwake = false;
		// The source stays disabled until PlaySoundInternal enables it.
		this.audio.enabled = false;
	}


	internal void Play(UDataSoundProp intro, UDataSoundProp loop, float introOffset, System.Action introFinishedCallback, Vector3 position, Transform transformToFollow) {
		if (intro==null || intro.GetAudioClip()==null) return;
		if (!audio) return;
        this.loop = loop;
        this.transformToFollow = transformToFollow;
		// A followed transform wins, then an explicit position, then 2D playback at the origin. A
		// position within 0.1 on every axis, such as (0, 0.05, 0), counts as none.
		if (transformToFollow) {
			audioTransform.position = transformToFollow.position;
			audio.spatialBlend = 1f;
		} else if (Mathf.Abs(position.x)>0.1f || Mathf.Abs(position.y)>0.1f || Mathf.Abs(position.z)>0.1f) {
			audioTransform.position = position;
			audio.spatialBlend = 1f;
		} else {
			audio.spatialBlend = 0f;
			audioTransform.position = Vector3.zero;
		}
		this.intro = intro;
		if(introFinishedCallback!=null) this.introFinishedCallback = introFinishedCallback;
		else this.introFinishedCallback = null;
		introPlayed = false;
		PlaySoundInternal(intro, introOffset);
		// Mode is set after the clip starts, so the first Update sees a playing source.
		mode = USoundChannelMode.Playing;
	}

	

	internal void Stop() {
		if (!audio) return;
		audio.Stop();
		audio.enabled = false;
        audio.clip = null;
        intro = null;
		loop = null;
		transformToFollow = null;
		playingSoundProp = null;
		introFinishedCallback = null;
		fadeCompleteCallback = null;
		mode = USoundChannelMode.Idle;
	}


	USoundChannelMode modePrevPause;
	internal void Pause() {
		if (!audio) return;
		if (mode==USoundChannelMode.Paused || mode==USoundChannelMode.Idle) return;
		// Remembers a fading state so Resume continues it.
		modePrevPause = mode;
		audio.Pause();
		mode = USoundChannelMode.Paused;
	}


	internal void Resume() {
		if (mode!=USoundChannelMode.Paused) return;
		mode = modePrevPause;
		audio.Play();
	}


	internal void FadeOut(float time) {
		FadeOut(time, null);
	}


	internal void FadeOut(float time, System.Action completeCallback) {
		if (mode==USoundChannelMode.Idle) return;
		if (!audio) return;
		audio.volume = volume*playingSoundProp.volume;
		fadeDuration = time;
		fadeInitialTime = Time.realtimeSinceStartup;
		fadeCompleteCallback = completeCallback;
		// Dropping the intro callback means an intro that ends during the fade does not fire it.
		introFinishedCallback = null;
		mode = USoundChannelMode.FadingOut;
	}


	internal void FadeIn(float time) {
		FadeIn(time, null);
	}


	internal void FadeIn(float time, System.Action completeCallback) {
		if (!audio) return;
		audio.volume = 0f;
		fadeDuration = time;
		fadeInitialTime = Time.realtimeSinceStartup;
		fadeCompleteCallback = completeCallback;
		mode = USoundChannelMode.FadingIn;
	}


	internal void Update() {
		if (mode==USoundChannelMode.Idle) return;
		switch (mode) {
			case USoundChannelMode.Playing:
				UpdatePlaying();
				break;
			case USoundChannelMode.FadingOut:
				UpdateFadingOut();
				break;
			case USoundChannelMode.FadingIn:
				UpdateFadingIn();
				break;
		}
	}


	/// <summary>
	/// Returns true when the channel has been stopped, so the fade updates skip their work for that
	/// tick.
	/// </summary>
	bool UpdatePlaying() {
		bool finished = false;
		if (transformToFollow) audioTransform.position = transformToFollow.position;

		if (!introPlayed) {
			// The intro has ended when its source stops playing; loop then takes over and the
			// callback runs after the switch, so it may start new sounds safely.
			if (!audio.isPlaying) {
                introPlayed = true;
                System.Action cb = introFinishedCallback;
				introFinishedCallback = null;
                if (loop != null)
                {
                    PlaySoundInternal(loop, 0);
                }
                else
                {
                    Stop();
                    finished = true;

                }
				if(cb!=null) cb();
			}
		}

            // Any clip that has stopped playing frees the channel, and ends a fade with it.
            if (!audio.isPlaying)
            {
                Stop();
                finished = true;
            }
		return finished;
	}


	void UpdateFadingOut() {
		if (UpdatePlaying()) return;
		float time = Time.realtimeSinceStartup - fadeInitialTime;
		if (time<fadeDuration) {
			// Example: volume 1, sound volume 0.5 and a 2 s fade, at 0.5 s in, give Lerp(1, 0,
			// 0.25) = 0.75, times 0.5 = 0.375.
			audio.volume = Mathf.Lerp(volume, 0, time/fadeDuration)*playingSoundProp.volume;
		} else {
			audio.volume = 0f;
			System.Action cb = fadeCompleteCallback;
			fadeCompleteCallback = null;
			// Stopping before the callback leaves the channel idle, so the callback can reuse it.
			Stop();
			if (cb != null) cb();
		}
	}


	void UpdateFadingIn() {
		if (UpdatePlaying()) return;
		float time = Time.realtimeSinceStartup-fadeInitialTime;
		if (time<fadeDuration) {
			audio.volume = Mathf.Lerp(0f, volume, time/fadeDuration)*playingSoundProp.volume;
		} else {
			audio.volume = volume*playingSoundProp.volume;
			mode = USoundChannelMode.Playing;
			System.Action cb = fadeCompleteCallback;
			fadeCompleteCallback = null;
			if (cb != null) cb();
		}
	}


    void PlaySoundInternal(UDataSoundProp sp, float offset) {
		playingSoundProp = sp;
		// Stop clears the previous clip when the source is already on; a disabled source is
		// switched on instead.
		if (audio.enabled) audio.Stop(); else audio.enabled = true;
		audio.clip = sp.GetAudioClip();
		audio.loop = sp.loop;
		audio.volume = volume*sp.volume;
		audio.pitch = 1f;
		audio.dopplerLevel = 0f;
		audio.minDistance = sp.minDistance;
		audio.maxDistance = sp.maxDistance;
		// An offset at or past the clip's length restarts from 0; for example, a 5 s offset on a 3
		// s clip starts at 0.
		if (offset < audio.clip.length) audio.time = offset;
		else audio.time = 0;
		audio.Play();
	}
}
