using Audio;

// Plays an effect and a music track through AudioEngine; the stand-in for FMOD prints each step.
public static class Program
{
    public static void Main(string[] args)
    {
        AudioEngine.Initialize();
        AudioEngine.LoadSound(args[0]);
        AudioEngine.PlaySound(args[0]);
        AudioEngine.PlayMusic(args[1]);
        AudioEngine.PlayMusic(args[1]);
        AudioEngine.Update();
        AudioEngine.StopMusic();
        AudioEngine.PlayMusic(args[1]);
        AudioEngine.Deinitialize();
    }
}
