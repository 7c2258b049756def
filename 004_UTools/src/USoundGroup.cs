/*
 * Owns a fixed set of channels, each on its own child GameObject, and routes play, fade, stop and
 * pause requests to them. Requests pick a channel through GetFreeChannel, and Update is called
 * every tick for the channels to advance. Group volume is pushed down to every channel. While the
 * group is paused, only PlayPause starts new sounds.
 */
using UnityEngine;

class USoundGroup
{
    private USoundChannel[] _channels;
	public USoundChannel[] GetChannels() { return _channels; } 
	internal float Volume {
		get { 
			return volume;
		}
		set {
			volume = value;
			// Every channel receives the group volume.
			for (int i = 0; i < _channels.Length; i++) _channels[i].Volume = volume;
		}
	}


	float volume = 1f;
	bool paused;





	/// <summary>
	/// Channels are created once here and the group never grows, so a request fails once all
	/// channels are busy and none can be taken over.
	/// </summary>
	internal USoundGroup(GameObject go, int channelsCount) {
		_channels = new USoundChannel[channelsCount];
		for (int i = 0; i < channelsCount; i++) {
			GameObject g = new GameObject("Channel "+i);
			g.transform.parent = go.transform;
			_channels[i] = new USoundChannel(g.AddComponent<AudioSource>());
		}
	}


	internal void Update() {
		for (int i = 0; i < _channels.Length; i++) _channels[i].Update();
	}


	internal USoundChannel Play(UDataSoundProp intro, UDataSoundProp loop, float introOffset, System.Action introFinishedCallback) {
		if (intro == null || paused) return null;
		USoundChannel channel = GetFreeChannel(intro);
		if (channel!=null) channel.Play(intro, loop, introOffset, introFinishedCallback,Vector3.zero, null);
		return channel;
	}
	internal USoundChannel Play(UDataSoundProp sound)
	{
		if (sound == null || paused) return null;
		USoundChannel channel = GetFreeChannel(sound);
		if (channel != null)
		{
			channel.Play(sound, null, 0, null, Vector3.zero, null);
		}
		return channel;
	}
	/// <summary>
	/// Unlike the other play methods, this one ignores the paused flag.
	/// </summary>
	internal USoundChannel PlayPause(UDataSoundProp sound)
	{
		if (sound == null) return null;
		USoundChannel channel = GetFreeChannel(sound);
		if (channel != null)
		{
			channel.Play(sound, null, 0, null, Vector3.zero, null);
		}
		return channel;
	}
	internal USoundChannel Play(UDataSoundProp sound, System.Action callback) {
		if (sound == null || paused) return null;
		USoundChannel channel = GetFreeChannel(sound);
		if (channel != null) channel.Play(sound, null, 0, callback, Vector3.zero, null);
		return channel;
	}


	internal USoundChannel Play(UDataSoundProp sound, Vector3 position) {
		if (sound == null || paused) return null;
		USoundChannel channel = GetFreeChannel(sound);
		if (channel != null) channel.Play(sound, null, 0, null, position, null);
		return channel;
	}


	internal USoundChannel Play(UDataSoundProp sound, Transform transformToFollow) {
		if (sound == null || paused) return null;
		USoundChannel channel = GetFreeChannel(sound);
		if (channel!=null) channel.Play(sound, null, 0, null, Vector3.zero, transformToFollow);
		return channel;
	}


	internal USoundChannel FadeIn(UDataSoundProp sound, float time, System.Action completeCallback) {
		if (sound == null || paused) return null;
		// The completion callback runs once: at the fade's end, or at the sound's end if that comes first.
		System.Action once = null;
		// The same wrapper serves as both intro callback and fade callback. Whichever fires first
		// clears the captured callback, so the second call does nothing.
		if (completeCallback != null) once = () => { System.Action cb = completeCallback; completeCallback = null; if (cb != null) cb(); };
		USoundChannel channel = Play(sound, once);
		if (channel!=null) {
			channel.FadeIn(time, once);
		}
		return channel;
	}


	internal USoundChannel FadeOut(UDataSoundProp sound, float time, System.Action completeCallback) {
		if (sound == null || paused) return null;
		// Only the first channel playing this sound is faded.
		for (int i = 0; i < _channels.Length; i++)
			if (_channels[i].PlayingSoundProp==sound) {
				_channels[i].FadeOut(time, completeCallback);
				return _channels[i];
			}
		return null;
	}


	internal void Stop(UDataSoundProp sound) {
		if (sound==null) return;
		for (int i = 0; i < _channels.Length; i++)
			if (_channels[i].PlayingSoundProp==sound) _channels[i].Stop();
	}


	internal void StopAll() {
		for (int i = 0; i < _channels.Length; i++) _channels[i].Stop();
	}


	internal void PauseAll() {
		paused = true;
		for (int i = 0; i < _channels.Length; i++) _channels[i].Pause();
	}


	internal void ResumeAll() {
		paused = false;
		for (int i = 0; i < _channels.Length; i++) _channels[i].Resume();
	}


	internal void FadeOutAll(float time) {
		for (int i = 0; i < _channels.Length; i++) _channels[i].FadeOut(time);
	}


	internal bool IsPlaying() {
		for (int i = 0; i < _channels.Length; i++) {
			// Paused and fading channels count as playing.
			if (!_channels[i].Available) return true;
		}
		return false;
	}


	internal bool IsPlayingSound(UDataSoundProp sound) {
		if (sound==null) return false;
		for (int i = 0; i < _channels.Length; i++) {
			if (_channels[i].PlayingSoundProp==sound) return true;
		}
		return false;
	}


	internal USoundChannel GetChannel(UDataSoundProp sound) {
		if (sound!=null) {
			for (int i = 0; i < _channels.Length; i++) {
				if (_channels[i].PlayingSoundProp==sound) return _channels[i];
			}
		}
		return null;
	}


	internal USoundChannel GetFirstPlayingChannel() {
		for (int i = 0; i < _channels.Length; i++) {
			if (_channels[i].IsPlaying) return _channels[i];
		}
		return null;
	}


	/// <summary>
	/// Prefers an idle channel, then stops a reusable one playing a lower priority, then one at
	/// equal priority. Example: for priority 5 with busy channels at priority 3 looping and
	/// priority 5 one-shot, the first is skipped as not reusable, and the second is stopped and
	/// returned.
	/// </summary>
	private USoundChannel GetFreeChannel(UDataSoundProp sp) {
		int i = 0;
		for (; i < _channels.Length; i++) if (_channels[i].Available) return _channels[i];
		i = 0;
		for (; i < _channels.Length; i++) {
			if (sp.priority > _channels[i].PlayingSoundProp.priority && _channels[i].CanBeReused) {
				_channels[i].Stop();
				return _channels[i];
			}
		}
		i = 0;
		for (; i < _channels.Length; i++) {
			if (sp.priority == _channels[i].PlayingSoundProp.priority && _channels[i].CanBeReused) {
				_channels[i].Stop();
				return _channels[i];
			}
		}
		return null;
	}


	/// <summary>
	/// Only stops the channels; their child GameObjects remain.
	/// </summary>
	internal void Clear() {
		StopAll();
	}
}
