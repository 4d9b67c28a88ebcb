/*
 * Plays music and sound effects from the AudioSource components on its own object, looked up by
 * index or by clip name. Music and sound are switched on and off separately by persisted KpDB
 * flags. The last requested music index is kept so that turning music back on can resume it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class KpMusicPlayer : MonoBehaviour {
	
	public bool play_on_awake = false;
	public int play_on_awake_idx = 0;
	
	AudioSource[] audios;
	Dictionary<string, int> dic = new Dictionary<string, int>();
	
	public bool MusicOn {
		set {
			KpDB.MusicOn = value;
			
			if (value) { // 꺼저 있던 것을 키는 경우
				PlayLastMusic ();
			} else { // 켜저 있던 것을 끄는 경우
				StopAll ();	
			}
		}
		
		get {
			return KpDB.MusicOn;
		}
	}
	
	public bool SoundOn {
		set {
			KpDB.SoundOn = value;
		}
		
		get {
			return KpDB.SoundOn;
		}
	}
	
	int last_audio_idx;

	void Awake () {
		audios = GetComponents<AudioSource>();
		
		int idx = 0;
		foreach (AudioSource audio in audios) {
			// Maps each clip name to its component index. Two sources with the same clip name make
			// Add throw, and an unknown name later makes dic[name] throw.
			dic.Add (audio.clip.name, idx++);	
		}
	}

	// Use this for initialization
	void Start () {
		if (play_on_awake) {
			PlayMusic(play_on_awake_idx);	
		}
	}
	
	public void PlayMusic (string name) {
		PlayMusic(dic[name]);	
	}
	
	public void PlayMusic (int idx) {
		// Recorded before the MusicOn check, so a track requested while music is off plays once
		// MusicOn is set to true.
		last_audio_idx = idx;
		
		if (MusicOn == false) {
			return;	
		}
		
		audios[idx].Play();
	}
	
	public void PlayLastMusic () {
		PlayMusic(last_audio_idx);
	}
	
	public void PlaySound (string name) {
		PlaySound(dic[name]);
	}
	
	public void PlaySound (int idx) {
		if (SoundOn == false) {
			return;
		}
		
		audios[idx].Play();
	}

	public void PlaySound(string name, int cnt, float duration) {
		StartCoroutine(_playSound(name, cnt, duration));
	}

	IEnumerator _playSound (string name, int cnt, float duration) {
		for (int i = 0; i < cnt; i++) {
			PlaySound(name);
			yield return new WaitForSeconds(duration);
		}
	}
	
	public void Stop (string name) {
		audios[dic[name]].Stop();	
	}
	
	public void Stop (int idx) {
		audios[idx].Stop();
	}
	
	public void StopAll () {
		foreach (AudioSource audio in audios) {
			audio.Stop();	
		}
	}
}
