/*
 * Wraps one FMOD system behind static methods: Initialize creates and starts it, LoadSound stores
 * sounds by path in a dictionary that PlaySound reads, and one looping music track is kept apart
 * with its path and channel. Initialize must run before any other call, since every other call
 * uses the system or dictionary it sets up. Deinitialize releases the loaded sounds, then the
 * music, then the system. Each checked FMOD result other than OK becomes an ApplicationException.
 */
using System;
using System.Collections.Generic;
using FMOD;

namespace Audio {

public static class AudioEngine
{
    const uint RequiredFmodVersion = 0x00040621;

    static FMOD.System  system  = null;  
    /// <summary>
    /// Holds only the channel of the latest PlaySound call; each call overwrites it.
    /// </summary>
    static Channel      channel = null;  
                   
    static Sound        music = null;
    static Channel      musicChannel = null;

    static Dictionary<string, Sound> soundDictionary;
    static string currentMusicPath;

    public static bool Initialize()
    {
        RESULT result;
        result = Factory.System_Create(ref system);
        ErrCheck(result);

        uint version = 0;
        result = system.getVersion(ref version);
        ErrCheck(result);

        // An older library releases the just-created system before throwing, so nothing stays
        // allocated.
        if (version < RequiredFmodVersion)
        {
           system.release();
           throw new System.ApplicationException("Error! You are using an old version of FMOD " + version.ToString("X") + ". This program requires " + RequiredFmodVersion.ToString("X") + ".");
        }
        
        // Allows up to 32 channels at once; a failed init releases the system before ErrCheck
        // throws.
        result = system.init(32, INITFLAG.NORMAL, IntPtr.Zero);
        if (result != RESULT.OK) system.release();
        ErrCheck(result);

        soundDictionary = new Dictionary<string, Sound>();

        return true;
    }

    static private void ErrCheck(RESULT result)
    {
        if (result != RESULT.OK)
        {
            throw new System.ApplicationException("FMOD error! " + result + " - " + FMOD.Error.String(result));
        }
    }

    public static void LoadSound(string path) {
        Sound sound = null;
        RESULT result = system.createSound(path, MODE.DEFAULT, ref sound);
        ErrCheck(result);
        // Each path can be loaded only once: a repeated path releases the new sound, then Add throws.
        if (soundDictionary.ContainsKey(path)) sound.release();
        soundDictionary.Add(path, sound);
    }

    public static void PlaySound(string path) {
        Sound sound;
        if (!soundDictionary.TryGetValue(path, out sound))
            throw new System.ApplicationException("Sound "+ path +" not yet loaded.");

        RESULT result = system.playSound(CHANNELINDEX.FREE, sound, false, ref channel);
        ErrCheck(result);

    }

    public static void PlayMusic(string path) {
      bool playing = false;

      RESULT result;

      if (musicChannel != null) 
      {
        result = musicChannel.isPlaying(ref playing);
      }
      else
      {
            playing = false;
      }

      // Same track still playing: nothing to do.
      if (currentMusicPath == path && playing) return;

      // Same track but stopped, or its channel cleared by StopMusic: replays the sound already
      // created, without reloading the file.
      if (currentMusicPath == path) {
        result = system.playSound(CHANNELINDEX.FREE, music, false, ref musicChannel);
          ErrCheck(result);
        return;
      }

      // A different track releases the old one first; clearing currentMusicPath means a failed
      // createSound leaves no stale path.
      if (music != null)
      {
        result = music.release();
        ErrCheck(result);
        music = null;
        currentMusicPath = null;
      } 

      // Loops the track and keeps its data compressed in memory, decoding it as it plays.
      result = system.createSound(path, (MODE.LOOP_NORMAL | MODE.SOFTWARE | MODE.CREATECOMPRESSEDSAMPLE), ref music);
      ErrCheck(result);

      result = system.playSound(CHANNELINDEX.FREE, music, false, ref musicChannel);
      ErrCheck(result);
      currentMusicPath = path;
    }

    public static void StopMusic() {
      if (musicChannel != null) {
        RESULT result = musicChannel.stop();
        // Cleared before ErrCheck, so even a failed stop forgets the channel and a later PlayMusic
        // of the same path replays it.
        musicChannel = null;
        ErrCheck(result);
      }
    }

    public static void Update() {
        system.update();
    }

    public static void Deinitialize()
    {
        foreach (KeyValuePair<string, Sound> kvp in soundDictionary)
        {
            RESULT result = kvp.Value.release();
            ErrCheck(result);
        }
        soundDictionary.Clear();

        if(music != null)
            music.release();
        music = null;
        currentMusicPath = null;
        system.release();
    }
}

}
