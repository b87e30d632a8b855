using System;
using System.IO;
using Audio;
using Xunit;

// AudioEngine is static, so the tests stay in one class, each with its own files.
public class AudioEngineTests
{
    static string Run(Action<string, string> job)
    {
        string first = Path.GetTempFileName(), second = Path.GetTempFileName();
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        Assert.True(AudioEngine.Initialize());
        job(first, second);
        AudioEngine.Update();
        AudioEngine.Deinitialize();
        // Swapping the generated paths for fixed names keeps expected strings independent of the
        // temp folder.
        return output.ToString().Replace(first, "first").Replace(second, "second");
    }

    [Fact]
    public void DeinitializeReleasesSoundsThenSystem()
    {
        string output = Run((first, second) => {
            AudioEngine.LoadSound(first);
            AudioEngine.PlayMusic(second);
            AudioEngine.Deinitialize();
            AudioEngine.Initialize();
            AudioEngine.PlayMusic(second);
        });
        // After the inner Deinitialize and Initialize, second is created again, and the final
        // Deinitialize in Run releases it a second time.
        Assert.Equal("created first\ncreated second looping\nplayed second\nreleased first\nreleased second\n"
            + "released system\ncreated second looping\nplayed second\nreleased second\nreleased system\n", output);
    }

    [Fact]
    public void EffectsOverlapOnFreeChannels()
    {
        string output = Run((first, second) => {
            AudioEngine.LoadSound(first);
            AudioEngine.PlaySound(first);
            AudioEngine.PlaySound(first);
        });
        Assert.Equal("created first\nplayed first\nplayed first\nreleased first\nreleased system\n", output);
    }

    [Fact]
    public void EffectErrors()
    {
        string output = Run((first, second) => {
            // The suffix makes File.Exists fail, so createSound returns ERR_FILE_NOTFOUND.
            string missing = first + ".missing";
            Exception e = Assert.Throws<ApplicationException>(() => AudioEngine.LoadSound(missing));
            Assert.StartsWith("FMOD error! ERR_FILE_NOTFOUND - ", e.Message);
            e = Assert.Throws<ApplicationException>(() => AudioEngine.PlaySound(missing));
            Assert.Equal("Sound " + missing + " not yet loaded.", e.Message);
            AudioEngine.LoadSound(first);
            Assert.Throws<ArgumentException>(() => AudioEngine.LoadSound(first));
        });
        // The second "created first" shows the duplicate LoadSound still creates a sound before
        // throwing, and both copies get released.
        Assert.Equal("created first\ncreated first\nreleased first\nreleased first\nreleased system\n", output);
    }

    [Fact]
    public void MusicLoopsReplaysAndSwitches()
    {
        string output = Run((first, second) => {
            AudioEngine.PlayMusic(first);
            AudioEngine.PlayMusic(first);
            AudioEngine.StopMusic();
            AudioEngine.PlayMusic(first);
            AudioEngine.PlayMusic(second);
            Assert.Throws<ApplicationException>(() => AudioEngine.PlayMusic(first + ".missing"));
            AudioEngine.PlayMusic(second);
        });
        // After the missing track fails, second was already released, so playing second again
        // creates it anew.
        Assert.Equal("created first looping\nplayed first\nstopped first\nplayed first\nreleased first\n"
            + "created second looping\nplayed second\nreleased second\ncreated second looping\nplayed second\n"
            + "released second\nreleased system\n", output);
    }
}
