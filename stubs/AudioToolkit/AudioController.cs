// Stand-in for Audio Toolkit (ClockStone): AudioController keeps what is playing (no sound device), AudioObject names it.
using System.Collections.Generic;
using UnityEngine;

public class AudioObject
{
    internal AudioObject(string id, float end) { audioID = id; this.end = end; }
    public string audioID { get; private set; }
    internal float end;           // realtime when it stops; infinity for music and looped items
    internal bool paused;
    internal bool Playing { get { return !paused && Time.realtimeSinceStartup < end; } }
}

// Static API; an instance in the scene only lists which audio IDs loop (the inspector's loop setting).
public class AudioController : MonoBehaviour
{
    const float SfxLength = 1f;   // no clips here: every non-looping item lasts this long
    public string[] loopedAudioIDs = new string[0];
    static readonly List<AudioObject> playing = new List<AudioObject>();
    static readonly Dictionary<string, float> categoryVolume = new Dictionary<string, float>();
    static readonly HashSet<string> looped = new HashSet<string>();
    static AudioObject music;
    static bool musicEnabled = true;

    static AudioController()
    {
        Engine.OnReset += () => { playing.Clear(); categoryVolume.Clear(); looped.Clear(); music = null; musicEnabled = true; };
    }

    void Awake() { looped.UnionWith(loopedAudioIDs); }

    public static AudioObject Play(string audioID)
    {
        playing.RemoveAll(o => !o.Playing && !o.paused);
        AudioObject o = new AudioObject(audioID, looped.Contains(audioID) ? float.PositiveInfinity : Time.realtimeSinceStartup + SfxLength);
        playing.Add(o);
        return o;
    }

    // Replaces the current track; while music is disabled the new track waits paused.
    public static AudioObject PlayMusic(string audioID)
    {
        StopMusic();
        music = new AudioObject(audioID, float.PositiveInfinity) { paused = !musicEnabled };
        playing.Add(music);
        return music;
    }

    public static bool Stop(string audioID)
    {
        if (music != null && music.audioID == audioID) music = null;
        return playing.RemoveAll(o => o.audioID == audioID) > 0;
    }

    public static bool StopMusic()
    {
        if (music == null) return false;
        playing.Remove(music);
        music = null;
        return true;
    }

    public static bool IsPlaying(string audioID) { return playing.Exists(o => o.audioID == audioID && o.Playing); }

    // Disabling pauses the current music, enabling resumes it.
    public static void EnableMusic(bool b)
    {
        musicEnabled = b;
        if (music != null) music.paused = !b;
    }

    public static void SetCategoryVolume(string name, float volume) { categoryVolume[name] = volume; }
}
