using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on a fresh engine with no saved values and the example's two scenes; what
/// the game logs (exceptions included) is kept in Log.
/// </summary>
public abstract class GameTest
{
    protected static readonly string PrefsFile = Path.Combine(Path.GetTempPath(), "sniper-game-tests-prefs.txt");
    protected readonly StringWriter Log = new StringWriter();

    protected GameTest()
    {
        Engine.Reset();
        Engine.Log = Log;
        File.Delete(PrefsFile);
        PlayerPrefs.FilePath = PrefsFile;
        Scenes.Register();
    }

    /// <summary>Loads a scene as the game does: at the end of the next frame.</summary>
    protected static void Load(int scene)
    {
        SceneManager.LoadScene(scene);
        Engine.Frame();
    }
}
