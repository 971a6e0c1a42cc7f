// Stand-in for ClockStone's Audio Toolkit (AudioController, AudioCategory, AudioItem, AudioSubItem; plug-in not served by any registry): records what plays.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A static class in this stub; in Audio Toolkit, AudioController is a MonoBehaviour placed in the
/// scene.
/// </summary>
public static class AudioController {
	// Name of the music playing now (null when none); playing holds every name playing now, music included.
	public static string playingMusic;
	public static List<string> playing = new List<string>();

	static List<AudioCategory> categories;

	static AudioController() {
		Reset();
	}

	// Back to the two empty categories "Bgm" and "Effect", nothing playing.
	public static void Reset() {
		categories = new List<AudioCategory> { new AudioCategory("Bgm"), new AudioCategory("Effect") };
		playingMusic = null;
		playing.Clear();
	}

	public static AudioCategory GetCategory(string name) {
		return categories.Find(c => c.Name == name);
	}

	public static AudioItem GetAudioItem(string name) {
		foreach (AudioCategory c in categories) {
			if (c.AudioItems != null) {
				foreach (AudioItem item in c.AudioItems) {
					if (item.Name == name) {
						return item;
					}
				}
			}
		}
		return null;
	}

	public static void AddToCategory(AudioCategory category, AudioItem item) {
		int n = category.AudioItems == null ? 0 : category.AudioItems.Length;
		AudioItem[] items = new AudioItem[n + 1];
		if (n > 0) {
			category.AudioItems.CopyTo(items, 0);
		}
		items[n] = item;
		category.AudioItems = items;
	}

	/// <summary>
	/// Only records the name in this stub, unlike Audio Toolkit, where Play starts the item's sound
	/// and returns the playing AudioObject.
	/// </summary>
	public static void Play(string name) {
		if (GetAudioItem(name) == null) {
			Debug.LogWarning("AudioController: audio item not found: " + name);
			return;
		}
		playing.Add(name);
	}

	public static void PlayMusic(string name) {
		if (GetAudioItem(name) == null) {
			Debug.LogWarning("AudioController: audio item not found: " + name);
			return;
		}
		StopMusic();
		playingMusic = name;
		playing.Add(name);
	}

	public static void Stop(string name) {
		playing.RemoveAll(n => n == name);
		if (playingMusic == name) {
			playingMusic = null;
		}
	}

	public static void StopMusic() {
		if (playingMusic != null) {
			Stop(playingMusic);
		}
	}

	public static void StopAll() {
		playing.Clear();
		playingMusic = null;
	}

	public static void SetCategoryVolume(string name, float volume) {
		AudioCategory c = GetCategory(name);
		if (c == null) {
			Debug.LogWarning("AudioController: category not found: " + name);
			return;
		}
		c.Volume = volume;
	}
}

public class AudioCategory {
	public string Name;
	public AudioItem[] AudioItems;
	public float Volume = 1f;

	public AudioCategory(string name) {
		Name = name;
	}
}

public class AudioItem {
	public enum LoopMode { DoNotLoop, LoopSubitem, LoopSequence }

	public string Name;
	public LoopMode Loop;
	public AudioSubItem[] subItems;
}

public class AudioSubItem {
	public AudioClip Clip;
	public float FadeOut;
	public float ClipStartTime;
	public float ClipStopTime;
}
