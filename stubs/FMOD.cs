// A plain stand-in for the FMOD Ex sound library and its sound device, with only the members that
// AudioEngine calls. It plays nothing: it writes a line to standard output for each sound created,
// each play, each stop and each release, so that a run shows what the engine did.
using System;
using System.IO;

namespace FMOD {

public enum RESULT { OK, ERR_FILE_NOTFOUND, ERR_INVALID_HANDLE }

public enum INITFLAG { NORMAL }

[Flags]
public enum MODE { DEFAULT = 0, LOOP_NORMAL = 1, SOFTWARE = 2, CREATECOMPRESSEDSAMPLE = 4 }

public enum CHANNELINDEX { FREE = -1 }

public static class Factory
{
    public static RESULT System_Create(ref System system)
    {
        system = new System();
        return RESULT.OK;
    }
}

public static class Error
{
    public static string String(RESULT result)
    {
        switch (result)
        {
            case RESULT.OK: return "No error.";
            case RESULT.ERR_FILE_NOTFOUND: return "The file was not found.";
            default: return "The handle is invalid or released.";
        }
    }
}

public class System
{
    public RESULT getVersion(ref uint version)
    {
        version = 0x00040621;
        return RESULT.OK;
    }

    public RESULT init(int maxChannels, INITFLAG flags, IntPtr extraDriverData) { return RESULT.OK; }

    public RESULT createSound(string name, MODE mode, ref Sound sound)
    {
        if (!File.Exists(name)) return RESULT.ERR_FILE_NOTFOUND;
        sound = new Sound(name);
        Console.WriteLine("created " + name + ((mode & MODE.LOOP_NORMAL) != 0 ? " looping" : ""));
        return RESULT.OK;
    }

    public RESULT playSound(CHANNELINDEX channelIndex, Sound sound, bool paused, ref Channel channel)
    {
        if (sound.released) return RESULT.ERR_INVALID_HANDLE;
        channel = new Channel(sound);
        Console.WriteLine("played " + sound.name);
        return RESULT.OK;
    }

    public RESULT update() { return RESULT.OK; }

    public RESULT release()
    {
        Console.WriteLine("released system");
        return RESULT.OK;
    }
}

public class Sound
{
    internal readonly string name;
    internal bool released;

    internal Sound(string name) { this.name = name; }

    public RESULT release()
    {
        released = true;
        Console.WriteLine("released " + name);
        return RESULT.OK;
    }
}

public class Channel
{
    readonly Sound sound;
    bool stopped;

    internal Channel(Sound sound) { this.sound = sound; }

    public RESULT isPlaying(ref bool playing)
    {
        playing = !stopped && !sound.released;
        return RESULT.OK;
    }

    public RESULT stop()
    {
        stopped = true;
        Console.WriteLine("stopped " + sound.name);
        return RESULT.OK;
    }
}

}
