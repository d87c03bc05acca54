/*
 * Tests GameSettings against the UnityEngine classes. EngineTest gives each test an empty
 * temporary data folder, invariant culture and a frame with no input. Each test then writes a
 * Settings.ini variant or none, calls LoadSettings or the Apply methods, and checks three things:
 * the GameSettings accessors, what reached Screen and QualitySettings, and the file written back.
 * GameSettings, Screen, QualitySettings and Input all hold static state, so a value left by one
 * test is still there in the next unless LoadSettings or the constructor resets it.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

// GameSettings and the stand-in keep static state, so no two tests run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test gets a fresh, empty Application.dataPath and a frame with no input.
/// </summary>
public abstract class EngineTest : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance for each test, so each test gets its own new folder; Dispose
    /// deletes it together with any Settings.ini written into it.
    /// </summary>
    protected readonly string folder = Directory.CreateTempSubdirectory().FullName;

    protected EngineTest()
    {
        // The settings text holds decimals such as 1.5, so a culture with a comma separator would
        // change how floats are read and written and break the exact text comparison of the round
        // trip.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Application.dataPath = folder;
        Input.held.Clear();
        Input.down.Clear();
        Input.up.Clear();
        Input.scrollWheel = 0;
    }

    public void Dispose()
    {
        Directory.Delete(folder, true);
    }
}

public class GameSettingsTests : EngineTest
{
    // A valid Settings.ini, laid out as ApplySettings writes it, with no value at its default.
    private const string ValidFile = """
        Gamma=1.5
        Difficulty=3
        Enable Hints=false
        Enable Subtitles=false
        Full Screen Mode=false
        Resolution X=1280
        Resolution Y=720
        Global Quality Level=2
        Texture Limit=1
        VSync=false
        Antialiasing=4
        Anisotropic Filtering=1
        Anisotropic Level=4
        Mouse Sensitivity=5
        Inverse Mouse Y=true
        Key 'Move Forward'=UpArrow
        Key 'Move Backward'=DownArrow
        Key 'Move Left'=LeftArrow
        Key 'Move Right'=RightArrow
        Key 'Jump'=Return
        Key 'Run'=LeftControl
        Key 'Take/Drop Weapon'=E
        Key 'Shoot'=Mouse1
        Key 'Next Weapon'=Mouse Wheel Down
        Key 'Previous Weapon'=Mouse Wheel Up

        """;

    private string SettingsFile => Path.Combine(folder, "Settings.ini");

    /// <summary>
    /// ValidFile is a raw string literal whose blank last line gives a trailing newline, so every
    /// line, the last included, ends in a newline; the corrupted-file cases below rely on that when
    /// they replace whole lines.
    /// </summary>
    private void LoadFile(string text)
    {
        File.WriteAllText(SettingsFile, text);
        GameSettings.LoadSettings();
    }

    /// <summary>
    /// Samples one default from each part of the settings: gamma, gameplay, graphics, mouse
    /// (sensitivity 3 with no inversion) and one key binding.
    /// </summary>
    private static void AssertDefaults()
    {
        Assert.Equal(1, GameSettings.gamma);
        Assert.Equal(1, GameSettings.difficulty);
        Assert.True(GameSettings.hints);
        Assert.Equal(1920, GameSettings.currentGraphics.resolutionX);
        Assert.Equal(5, GameSettings.currentGraphics.globalQuality);
        Assert.Equal(3, GameSettings.mouseSensitivityY);
        Assert.Equal("Space", GameSettings.NameToKey("Jump"));
    }

    [Fact]
    public void LoadSettings_TakesTheFileIntoTheAccessorsAndTheEngine()
    {
        LoadFile(ValidFile);

        Assert.True(GameSettings.initiated);
        Assert.Equal(1.5f, GameSettings.gamma);
        Assert.Equal(3, GameSettings.difficulty);
        Assert.False(GameSettings.hints);
        Assert.False(GameSettings.subtitles);
        Assert.Equal(5, GameSettings.mouseSensitivityX);
        // Mouse Sensitivity=5 with Inverse Mouse Y=true gives X 5 and Y -5; Anisotropic
        // Filtering=1 is expected as the enum member with value 1, Enable.
        Assert.Equal(-5, GameSettings.mouseSensitivityY);
        Assert.Equal("Return", GameSettings.NameToKey("Jump"));
        Assert.Equal("Mouse1", GameSettings.NameToKey("Shoot"));
        Assert.Equal("Mouse Wheel Down", GameSettings.NameToKey("Next Weapon"));

        Assert.Equal(1280, Screen.width);
        Assert.Equal(720, Screen.height);
        Assert.False(Screen.fullScreen);
        Assert.Equal(2, QualitySettings.GetQualityLevel());
        Assert.Equal(1, QualitySettings.masterTextureLimit);
        Assert.Equal(0, QualitySettings.vSyncCount);
        Assert.Equal(4, QualitySettings.antiAliasing);
        Assert.Equal(AnisotropicFiltering.Enable, QualitySettings.anisotropicFiltering);
    }

    [Fact]
    public void LoadSettings_WithoutAFile_GivesDefaultsAndWritesNothing()
    {
        // The engine is set away from the defaults first, so the later 1920, full screen and
        // quality 5 show that LoadSettings pushed its defaults into the engine and did not just
        // leave it alone.
        Screen.SetResolution(1280, 720, false);
        QualitySettings.SetQualityLevel(0);

        GameSettings.LoadSettings();

        AssertDefaults();
        Assert.False(GameSettings.initiated);
        Assert.False(File.Exists(SettingsFile));
        Assert.Equal(1920, Screen.width);
        Assert.True(Screen.fullScreen);
        Assert.Equal(5, QualitySettings.GetQualityLevel());
    }

    [Fact]
    public void ApplySettings_WritesWhatLoadSettingsRead()
    {
        LoadFile(ValidFile);
        // The file is deleted first, so the exact comparison can only pass on text that
        // ApplySettings wrote itself, with the same order, key names, number formats and trailing
        // newline.
        File.Delete(SettingsFile);

        GameSettings.ApplySettings();

        Assert.Equal(ValidFile, File.ReadAllText(SettingsFile));
    }

    [Fact]
    public void Apply_GameplayGraphicsAndControls_AreReadBack()
    {
        GameSettings.LoadSettings();

        GameSettings.GameplayFeatures gameplay = GameSettings.LoadGameplayFeatures();
        gameplay.difficulty = 4;
        gameplay.enableSubtitles = false;
        GameSettings.ApplyGameplayFeatures(gameplay);

        GameSettings.GraphicSettings graphics = GameSettings.LoadGraphics();
        graphics.resolutionX = 1600;
        graphics.resolutionY = 900;
        graphics.globalQuality = 3;
        graphics.anisotropicFiltering = 0;
        GameSettings.ApplyGraphics(graphics);

        GameSettings.Controls controls = GameSettings.LoadControls();
        controls.mouseSensitivity = 7;
        controls.BindKey("Jump", KeyCode.J);
        // A negative wheel value is expected to bind the control to "Mouse Wheel Down"; the folder
        // started empty, so File.Exists shows that the Apply calls wrote Settings.ini.
        controls.BindKey("Next Weapon", -1f);
        GameSettings.ApplyControls(controls);

        Assert.Equal(4, GameSettings.difficulty);
        Assert.False(GameSettings.subtitles);
        Assert.Equal(1600, Screen.width);
        Assert.Equal(900, Screen.height);
        Assert.Equal(3, QualitySettings.GetQualityLevel());
        Assert.Equal(AnisotropicFiltering.Disable, QualitySettings.anisotropicFiltering);
        Assert.Equal(7, GameSettings.mouseSensitivityX);
        Assert.Equal("J", GameSettings.NameToKey("Jump"));
        Assert.Equal("Mouse Wheel Down", GameSettings.NameToKey("Next Weapon"));
        Assert.True(File.Exists(SettingsFile));
    }

    [Fact]
    public void KeyQueries_AnswerByControlName()
    {
        GameSettings.LoadSettings();

        // Relies on the default bindings Jump=Space, Shoot=Mouse0 and Move Forward=W; each key
        // sits in only one of the three sets, so each query is checked against its own set.
        Input.held.Add(KeyCode.Space);
        Input.down.Add(KeyCode.Mouse0);
        Input.up.Add(KeyCode.W);
        Assert.True(GameSettings.GetKey("Jump"));
        Assert.False(GameSettings.GetKey("Move Backward"));
        Assert.True(GameSettings.GetKeyDown("Shoot"));
        Assert.False(GameSettings.GetKeyDown("Jump"));
        Assert.True(GameSettings.GetKeyUp("Move Forward"));
        Assert.False(GameSettings.GetKey("Next Weapon"));

        // For the wheel controls the expected answers follow only the sign of the scroll,
        // whichever query is asked: +0.1 answers for Next Weapon, and -0.1 gives true for Previous
        // Weapon and false for Next Weapon.
        Input.scrollWheel = 0.1f;
        Assert.True(GameSettings.GetKey("Next Weapon"));
        Assert.False(GameSettings.GetKey("Previous Weapon"));

        Input.scrollWheel = -0.1f;
        Assert.False(GameSettings.GetKeyDown("Next Weapon"));
        Assert.True(GameSettings.GetKeyUp("Previous Weapon"));
    }

    [Fact]
    public void LoadSettings_OutOfRangeValues_KeepTheirDefaults()
    {
        // Traced through the chained replaces: gamma 3, difficulty 5, quality 6, texture limit -1,
        // antialiasing 3, filtering 3, anisotropic level 10 and sensitivity 0.5 each fall back to
        // their defaults 1, 1, 5, 0, 2, 2, 9 and 3. The inversion still applies, giving -3, and
        // hints stays false, so a bad value drops only itself.
        LoadFile(ValidFile.Replace("Gamma=1.5", "Gamma=3").Replace("Difficulty=3", "Difficulty=5")
            .Replace("Level=2", "Level=6").Replace("Limit=1", "Limit=-1").Replace("Antialiasing=4", "Antialiasing=3")
            .Replace("Filtering=1", "Filtering=3").Replace("Level=4", "Level=10").Replace("Sensitivity=5", "Sensitivity=0.5"));

        Assert.Equal(1, GameSettings.gamma);
        Assert.Equal(1, GameSettings.difficulty);
        GameSettings.GraphicSettings graphics = GameSettings.currentGraphics;
        Assert.Equal(5, graphics.globalQuality);
        Assert.Equal(0, graphics.textureLimit);
        Assert.Equal(2, graphics.antiAliasing);
        Assert.Equal(2, graphics.anisotropicFiltering);
        Assert.Equal(9, graphics.anisotropicLevel);
        Assert.Equal(-3, GameSettings.mouseSensitivityY);
        Assert.False(GameSettings.hints);
    }

    /// <summary>
    /// The cases are a line without '=', a binding without '=', a key name that is not a KeyCode, a
    /// missing binding line and an extra unknown control; unlike an out-of-range value, each one is
    /// expected to leave every setting at its default.
    /// </summary>
    [Theory]
    [InlineData("Gamma=1.5", "Gamma 1.5")]
    [InlineData("Key 'Jump'=Return", "Key 'Jump' Return")]
    [InlineData("=Return", "=Enter")]
    [InlineData("Key 'Previous Weapon'=Mouse Wheel Up\n", "")]
    [InlineData("Mouse Wheel Up\n", "Mouse Wheel Up\nKey 'Crouch'=C\n")]
    public void LoadSettings_CorruptedFile_GivesAllDefaults(string line, string corrupted)
    {
        LoadFile(ValidFile.Replace(line, corrupted));

        AssertDefaults();
    }

    [Fact]
    public void LoadSettings_ResolutionTheScreenDoesNotList_IsDropped()
    {
        // 1366 is not among the listed resolutions, so the whole pair falls back to 1920x1080, the
        // valid Y=720 included.
        LoadFile(ValidFile.Replace("Resolution X=1280", "Resolution X=1366"));

        Assert.Equal(1920, GameSettings.currentGraphics.resolutionX);
        Assert.Equal(1080, GameSettings.currentGraphics.resolutionY);
    }

    [Fact]
    public void UnknownControl_LogsAnErrorAndAnswersFalseOrError()
    {
        GameSettings.LoadSettings();
        // KeyCode.None goes into all three sets, so an unknown control that fell back to None
        // would answer true; the expected false answers rule that out.
        Input.held.Add(KeyCode.None);
        Input.down.Add(KeyCode.None);
        Input.up.Add(KeyCode.None);
        StringWriter log = new StringWriter();
        // Debug.LogError writes to Console.Error, so redirecting it captures the messages; the
        // finally block restores a real error stream even when an assertion fails.
        Console.SetError(log);

        try
        {
            Assert.False(GameSettings.GetKey("Crouch"));
            Assert.False(GameSettings.GetKeyDown("Crouch"));
            Assert.False(GameSettings.GetKeyUp("Crouch"));
            Assert.Equal("ERROR", GameSettings.NameToKey("Crouch"));
        }
        finally
        {
            Console.SetError(new StreamWriter(Console.OpenStandardError()) { AutoFlush = true });
        }

        // Splitting on the message gives one piece more than the number of times it occurs, so 4
        // means one logged error for each of the four calls.
        Assert.Equal(4, log.ToString().Split("Key 'Crouch' does not exist").Length - 1);
    }
}
