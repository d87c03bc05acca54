// Does Unity's part for the scripts: sets the data folder, loads the settings, plays two frames
// of the keys named on the command line, writes the settings back, then saves an object's state
// and restores it on a new object of the same name.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        // Unity's data folder always exists.
        Application.dataPath = Directory.CreateDirectory(args.Length > 0 ? args[0] : ".").FullName;
        GameSettings.LoadSettings();

        GameSettings.GameplayFeatures gameplay = GameSettings.LoadGameplayFeatures();
        Console.WriteLine("Gameplay: difficulty " + gameplay.difficulty + ", hints " + gameplay.enableHints + ", subtitles " + gameplay.enableSubtitles);

        GameSettings.GraphicSettings graphics = GameSettings.LoadGraphics();
        Console.WriteLine("Graphics: gamma " + GameSettings.gamma + ", full screen " + graphics.isFullScreen
            + ", resolution " + graphics.resolutionX + "x" + graphics.resolutionY + ", quality " + graphics.globalQuality
            + ", texture limit " + graphics.textureLimit + ", vsync " + graphics.useVSync + ", antialiasing " + graphics.antiAliasing
            + ", anisotropic filtering " + graphics.anisotropicFiltering + ", anisotropic level " + graphics.anisotropicLevel);
        Console.WriteLine("Mouse: sensitivity X " + GameSettings.mouseSensitivityX + ", Y " + GameSettings.mouseSensitivityY);

        string[] controls = GameSettings.LoadControls().GetKeyNames();
        foreach (string control in controls)
        {
            Console.WriteLine("  " + control + " = " + GameSettings.NameToKey(control));
        }

        // In the first frame the named keys go down, in the second they come up.
        for (int frame = 1; frame <= 2; ++frame)
        {
            Input.held.Clear();
            Input.down.Clear();
            Input.up.Clear();
            Input.scrollWheel = 0;

            for (int i = 1; i < args.Length; ++i)
            {
                if (args[i] == "Mouse Wheel Up" || args[i] == "Mouse Wheel Down")
                {
                    if (frame == 1)
                        Input.scrollWheel = (args[i] == "Mouse Wheel Up") ? 0.1f : -0.1f;
                    continue;
                }

                KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), args[i]);
                if (frame == 1)
                {
                    Input.held.Add(key);
                    Input.down.Add(key);
                }
                else
                {
                    Input.up.Add(key);
                }
            }

            Console.WriteLine("Frame " + frame + ":");
            foreach (string control in controls)
            {
                string states = (GameSettings.GetKey(control) ? " GetKey" : "") + (GameSettings.GetKeyDown(control) ? " GetKeyDown" : "")
                    + (GameSettings.GetKeyUp(control) ? " GetKeyUp" : "");
                if (states != "")
                    Console.WriteLine("  " + control + ":" + states);
            }
        }

        GameSettings.ApplySettings();
        Console.WriteLine("Settings written to " + Path.Combine(Application.dataPath, "Settings.ini"));

        GameObject saved = new GameObject("Crate");
        saved.tag = "Pickup";
        saved.layer = 8;
        saved.transform.localPosition = new Vector3(1, 2, 3);
        SerializeState state = saved.AddComponent<SerializeState>();
        state.enabled = false;
        state.Save();

        // As a reloaded scene would: a new object of the same name takes the saved state on Start.
        GameObject restored = new GameObject("Crate");
        restored.AddComponent<SerializeState>();
        Console.WriteLine("Restored: name " + restored.name + ", tag " + restored.tag + ", layer " + restored.layer + ", active " + restored.activeSelf
            + ", position " + restored.transform.localPosition + ", rotation " + restored.transform.localRotation + ", scale " + restored.transform.localScale);
        foreach (Behaviour behaviour in restored.GetComponents<Behaviour>())
        {
            Console.WriteLine("  " + behaviour.GetType().Name + " enabled " + behaviour.enabled);
        }
    }
}
