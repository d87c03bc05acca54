using UnityEngine;
using System.IO;
using System;
using System.Collections.Generic;

public static class GameSettings
{
    #region Saved settings

    #region Private Members

    private static GameplayFeatures SavedGameplayFeatures;         // The gameplay features saved in the configuration file
    private static GraphicSettings SavedGraphics;                   // The graphic settings saved in the configuration file
    private static Controls SavedControls;                          // The controls saved in the configuration file

    #endregion

    #region Public Accessors

    /// <summary>
    /// <para>Indicates wether the game settings have been loaded from file or not.</para>
    /// </summary>
    public static bool hasLoaded
    {
        get
        {
            // True as soon as any one of the three objects exists; LoadDefaultSettings always
            // creates all three together.
            return SavedGameplayFeatures != null || SavedGraphics != null || SavedControls != null;
        }
    }

    /// <summary>
    /// <para>Collection of all the features from the menu 'Gameplay'.</para>
    /// </summary>
    public static GameplayFeatures currentGameplayFeatures
    {
        get
        {
            return SavedGameplayFeatures;
        }
    }

    /// <summary>
    /// <para>Is the player allowed to see the game hints ?</para>
    /// </summary>
    public static bool hints
    {
        get
        {
            if (SavedGameplayFeatures == null)
            {
                LoadSettings();
            }

            return SavedGameplayFeatures.enableHints;
        }
    }

    /// <summary>
    /// <para>Is the player allowed to see the game subtitles ?</para>
    /// </summary>
    public static bool subtitles
    {
        get
        {
            if (SavedGameplayFeatures == null)
            {
                LoadSettings();
            }
            
            return SavedGameplayFeatures.enableSubtitles;
        }
    }

    /// <summary>
    /// <para>Indicates the game difficulty.</para>
    /// </summary>
    public static int difficulty
    {
        get
        {
            if (SavedGameplayFeatures == null)
            {
                LoadSettings();
            }

            return SavedGameplayFeatures.difficulty;
        }
    }
    
    /// <summary>
    /// <para>Collection of all the options from the menu 'Graphics'.</para>
    /// </summary>
    public static GraphicSettings currentGraphics
    {
        get
        {
            return SavedGraphics;
        }
    }
    
    /// <summary>
    /// <para>Sensitivity on the X axis of the mouse.</para>
    /// </summary>
    public static float mouseSensitivityX
    {
        get
        {
            if (SavedControls == null)
            {
                LoadSettings();
            }

            return SavedControls.mouseSensitivity;
        }
    }

    /// <summary>
    /// <para>Sensitivity on the Y axis of the mouse.</para>
    /// </summary>
    public static float mouseSensitivityY
    {
        get
        {
            if (SavedControls == null)
            {
                LoadSettings();
            }

            // Inverting the Y axis is done by flipping the sign of the same sensitivity used for
            // X, e.g. 3 becomes -3.
            return SavedControls.mouseSensitivity * (SavedControls.inverseMouseY ? -1 : 1);
        }
    }
    #endregion
    #region Public Functions

    /// <summary>
    /// <para>Returns true if the key "name" is pressed.</para>
    /// </summary>
    /// <param name="name">The name of the key we want to check.</param>
    /// <returns>Wether the key is currently pressed or not.</returns>
    public static bool GetKey(string name)
    {
        // An empty binding table also forces a reload from file.
        if (SavedControls == null || SavedControls.GetKeyCount() == 0)
        {
            LoadSettings();
        }

        if (SavedControls.GetKeyCount() == 0)
        {
            UnityEngine.Debug.LogError("Error : No keys in settings");
            return false;
        }

        if (!SavedControls.ContainsKey(name))
        {
            UnityEngine.Debug.LogError("Error : Key '" + name + "' does not exist !");
            return false;
        }

        // Wheel bindings are checked first, and only while the wheel moves this frame: the binding
        // matches when the scroll direction agrees with "Mouse Wheel Up" or "Mouse Wheel Down".
        // When the wheel is still, the lookup falls through to KeyCode, which yields KeyCode.None
        // for a wheel binding.
        if (SavedControls.GetKeyType(name) == "MouseWheel" && Input.GetAxis("Mouse ScrollWheel") != 0)
        {
            return (Input.GetAxis("Mouse ScrollWheel") > 0 == (SavedControls.GetRawKey(name).ToString() == "Mouse Wheel Up"));
        }

        return Input.GetKey(SavedControls.NameToKey<KeyCode>(name));
    }

    /// <summary>
    /// <para>Returns true on the frame where the key "name" came to be pressed.</para>
    /// </summary>
    /// <param name="name">The name of the key we want to check.</param>
    /// <returns>Wether the key is pressed this frame or not.</returns>
    public static bool GetKeyDown(string name)
    {
        if (SavedControls == null || SavedControls.GetKeyCount() == 0)
        {
            LoadSettings();
        }

        if (SavedControls == null || SavedControls.GetKeyCount() == 0)
        {
            UnityEngine.Debug.LogError("Error : No keys in settings");
            return false;
        }

        if (!SavedControls.ContainsKey(name))
        {
            UnityEngine.Debug.LogError("Error : Key '" + name + "' does not exist !");
            return false;
        }

        // Wheel movement has no down or up edge, so any frame with scroll counts as a press here.
        if (SavedControls.GetKeyType(name) == "MouseWheel" && Input.GetAxis("Mouse ScrollWheel") != 0)
        {
            return (Input.GetAxis("Mouse ScrollWheel") > 0 == (SavedControls.GetRawKey(name).ToString() == "Mouse Wheel Up"));
        }

        return Input.GetKeyDown(SavedControls.NameToKey<KeyCode>(name));
    }

    /// <summary>
    /// <para>Returns true on the frame where the key "name" came to be released.</para>
    /// </summary>
    /// <param name="name">The name of the key we want to check.</param>
    /// <returns>Wether the key has been released in this frame or not.</returns>
    public static bool GetKeyUp(string name)
    {
        if (SavedControls == null || SavedControls.GetKeyCount() == 0)
        {
            LoadSettings();
        }

        if (SavedControls == null || SavedControls.GetKeyCount() == 0)
        {
            UnityEngine.Debug.LogError("Error : No keys in settings");
            return false;
        }

        if (!SavedControls.ContainsKey(name))
        {
            UnityEngine.Debug.LogError("Error : Key '" + name + "' does not exist !");
            return false;
        }

        // As in GetKeyDown, scrolling in the bound direction counts as a release on that frame.
        if (SavedControls.GetKeyType(name) == "MouseWheel" && Input.GetAxis("Mouse ScrollWheel") != 0)
        {
            return (Input.GetAxis("Mouse ScrollWheel") > 0 == (SavedControls.GetRawKey(name).ToString() == "Mouse Wheel Up"));
        }

        return Input.GetKeyUp(SavedControls.NameToKey<KeyCode>(name));
    }

    /// <summary>
    /// <para>Transform the control name to key name.</para>
    /// </summary>
    /// <param name="name">The name of the control, such as "Move Forward".</param>
    /// <returns>The corresponding key, such as "W". </returns>
    public static string NameToKey(string name)
    {
        if (SavedControls == null || SavedControls.GetKeyCount() == 0)
        {
            LoadSettings();
        }

        if (SavedControls == null || SavedControls.GetKeyCount() == 0)
        {
            UnityEngine.Debug.LogError("Error : No keys in settings");
            return "ERROR";
        }

        if (!SavedControls.ContainsKey(name))
        {
            UnityEngine.Debug.LogError("Error : Key '" + name + "' does not exist !");
            return "ERROR";
        }

        return SavedControls.NameToKey<string>(name);
    }


    #region GameplayFeatures

    /// <summary>
    /// <para>Return the currently selected Gameplay Features.</para>
    /// </summary>
    /// <returns>A new GameplayFeatures built from the current saved settings.</returns>
    public static GameplayFeatures LoadGameplayFeatures()
    {
        return new GameplayFeatures(SavedGameplayFeatures);
    }

    /// <summary>
    /// <para>Applies and saves the gameplay features.</para>
    /// </summary>
    /// <param name="gameplayFeatures">The selected gameplay features to save.</param>
    public static void ApplyGameplayFeatures(GameplayFeatures gameplayFeatures)
    {
        // A copy is stored so later changes to the caller's object do not change the saved
        // settings before the next apply.
        SavedGameplayFeatures = new GameplayFeatures(gameplayFeatures);
        ApplySettings();
    }
    #endregion
    #region Graphics

    /// <summary>
    /// <para>Return the currently selected graphic settings.</para>
    /// </summary>
    /// <returns>A new GraphicSettings built from the current saved settings.</returns>
    public static GraphicSettings LoadGraphics()
    {
        return new GraphicSettings(SavedGraphics);
    }

    /// <summary>
    /// <para>Applies and saves the new graphic settings. Then apply these new settings.</para>
    /// </summary>
    /// <param name="graphicSettings">The new settings to save.</param>
    public static void ApplyGraphics(GraphicSettings graphicSettings)
    {
        SavedGraphics = new GraphicSettings(graphicSettings);
        ApplySettings();
        // The graphics are written to file before being pushed to the engine.
        ChangeGraphicSettings();
    }
    #endregion
    #region Controls

    /// <summary>
    /// <para>Return the currently selected controls.</para>
    /// </summary>
    /// <returns>The Controls currently set.</returns>
    public static Controls LoadControls()
    {
        return new Controls(SavedControls);
    }
    
    /// <summary>
    /// <para>Applies and saves the new controls.</para>
    /// </summary>
    /// <param name="controls">The new controls to save.</param>
    public static void ApplyControls(Controls controls)
    {        
        SavedControls = new Controls(controls);
        ApplySettings();
    }
    #endregion

    #endregion
    #endregion

    #region Settings

    #region Private Members

    /// <summary>
    /// Resets every saved setting and the shared gamma, initiated and paused values; gamma defaults
    /// to 1.
    /// </summary>
    private static void LoadDefaultSettings()
    {            
        SavedControls = new Controls();
        SavedGraphics = new GraphicSettings();
        SavedGameplayFeatures = new GameplayFeatures();
        gamma = 1;
        initiated = false;
        paused = false;
    }
    #endregion

    #region Public Functions

    /// <summary>
    /// <para>Save the settings contained in the local variables of GameSettings.</para>
    /// </summary>
    public static void ApplySettings()
    {
        // Makes sure all three setting objects exist before they are written out.
        if (!hasLoaded)
        {
            LoadSettings();
        }

        initiated = true;
        // The file is overwritten each time; its line order is what LoadSettings expects.
        StreamWriter sw = new StreamWriter(UnityEngine.Application.dataPath + "/Settings.ini");

        int keyCount = SavedControls.GetKeyCount();
        // Fifteen fixed setting lines come first, followed by one "Key 'name'=key" line per
        // control.
        string[] toWrite = new string[keyCount + 15];
        string[] keyNames = SavedControls.GetKeyNames();

        toWrite[0] = "Gamma=" + gamma;
        toWrite[1] = "Difficulty=" + SavedGameplayFeatures.difficulty;
        toWrite[2] = "Enable Hints=" + (SavedGameplayFeatures.enableHints ? "true" : "false");
        toWrite[3] = "Enable Subtitles=" + (SavedGameplayFeatures.enableSubtitles ? "true" : "false");
        toWrite[4] = "Full Screen Mode=" + (SavedGraphics.isFullScreen ? "true" : "false");
        toWrite[5] = "Resolution X=" + SavedGraphics.resolutionX;
        toWrite[6] = "Resolution Y=" + SavedGraphics.resolutionY;
        toWrite[7] = "Global Quality Level=" + SavedGraphics.globalQuality;
        toWrite[8] = "Texture Limit=" + SavedGraphics.textureLimit;
        toWrite[9] = "VSync=" + (SavedGraphics.useVSync ? "true" : "false");
        toWrite[10] = "Antialiasing=" + SavedGraphics.antiAliasing;
        toWrite[11] = "Anisotropic Filtering=" + SavedGraphics.anisotropicFiltering;
        toWrite[12] = "Anisotropic Level=" + SavedGraphics.anisotropicLevel;
        toWrite[13] = "Mouse Sensitivity=" + SavedControls.mouseSensitivity;
        toWrite[14] = "Inverse Mouse Y=" + (SavedControls.inverseMouseY ? "true" : "false");

        for (int i = 0; i < keyCount; ++i)
        {
            toWrite[i + 15] = "Key '" + keyNames[i] + "'=" + SavedControls.NameToKey<string>(keyNames[i]);           
        }

        for (int i = 0; i < keyCount + 15; ++i)
        {
            sw.WriteLine(toWrite[i]);
        }

        sw.Close();
    }

    /// <summary>
    /// <para>Loads settings from the file "Settings.ini".</para>
    /// </summary>
    public static void LoadSettings()
    {
        // Defaults are set first so that every early return below still leaves all three setting
        // objects non-null.
        LoadDefaultSettings();

        // With no file the defaults are applied to the engine but not written; initiated stays
        // false.
        if (!File.Exists(UnityEngine.Application.dataPath + "/Settings.ini"))
        {
            ChangeGraphicSettings();
            return;
        }

        initiated = true;
        int keyCount = SavedControls.GetKeyCount();
        StreamReader sr = new StreamReader(UnityEngine.Application.dataPath + "/Settings.ini");
        string toRead;
        string[] stringSettings = new string[keyCount + 15];
        int iterator = 0;
        // The file is read in order: lines 0 to 14 are fixed settings in the order ApplySettings
        // writes them, every later line is one key binding. An empty line ends reading early.
        // Lines past the last binding are only counted, so the count check below rejects them.
        while ((toRead = sr.ReadLine()) != null)
        {
            if (toRead == string.Empty)
                break;

            // Only the fixed settings are reduced to the text after the last '=' here; key lines
            // are kept whole because the control name between the quotes is needed later.
            if (iterator <= 14)
            {
                int equal = toRead.LastIndexOf("=");

                if (equal == -1)
                {
                    UnityEngine.Debug.LogError("Settings file is corrupted. Loading default settings...");
                    sr.Close();
                    LoadDefaultSettings();
                    return;
                }

                stringSettings[iterator] = toRead.Substring(equal + 1, toRead.Length - equal - 1);
            }
            else if (iterator < stringSettings.Length)
            {
                stringSettings[iterator] = toRead;
            }
            iterator++;
        }
        sr.Close();

        // The line count must match exactly: with the ten default controls that is 25 lines. A
        // file with more or fewer lines is thrown away and every setting, not just the keys, falls
        // back to defaults.
        if (iterator != keyCount + 15)
        {
            LoadDefaultSettings();
            return;
        }

        for (int i = 0; i < keyCount; ++i)
        {
            string tmpLine = stringSettings[i + 15];
            int equal = tmpLine.LastIndexOf("=");

            if (equal == -1)
            {
                UnityEngine.Debug.LogError("Settings file is corrupted. Loading default settings...");
                LoadDefaultSettings();
                return;
            }

            int firstQuote = tmpLine.IndexOf("'");

            // The text after the last '=' is parsed as a key; an unknown name gives null and the
            // whole file is rejected.
            Key k = Key.StringToKey(tmpLine.Substring(equal + 1, tmpLine.Length - equal - 1));
            if (k == null)
            {
                UnityEngine.Debug.LogError("Settings file is corrupted. Loading default settings...");
                LoadDefaultSettings();
                return;
            }
            // For a line such as "Key 'Jump'=Space", firstQuote is 4 and equal is 10, so the name
            // runs from 5 for 10 - 4 - 2 = 4 characters, giving "Jump". This relies on a quote
            // sitting just before the '='.
            SavedControls.BindKey(tmpLine.Substring(firstQuote + 1, equal - firstQuote - 2), k);
        }



        // Each numeric setting starts from an out-of-range value and is only taken when it parses
        // inside its range; otherwise the default set by LoadDefaultSettings stays. TryParse
        // writes 0 on failure, so the ranges are what keep that 0 out where 0 is not allowed.
        float tmpFloat = -1;
        float.TryParse(stringSettings[0], out tmpFloat);
        if (tmpFloat >= 0.5f && tmpFloat <= 2f)
            gamma = tmpFloat;


        
        int tmpInt = -1;
        int.TryParse(stringSettings[1], out tmpInt);
        // Difficulty is accepted only in 0 to 4.
        if (tmpInt > -1 && tmpInt < 5)
            SavedGameplayFeatures.difficulty = tmpInt;

        // These bool parses write straight into the fields, so text that is not "true" or "false"
        // turns the setting off rather than keeping the default.
        bool.TryParse(stringSettings[2], out SavedGameplayFeatures.enableHints);
        bool.TryParse(stringSettings[3], out SavedGameplayFeatures.enableSubtitles);
        bool.TryParse(stringSettings[4], out SavedGraphics.isFullScreen);
        int resX = 0;
        int resY = 0;
        int.TryParse(stringSettings[5], out resX);
        int.TryParse(stringSettings[6], out resY);

        // A saved resolution is only kept when the current screen lists exactly that width and
        // height; otherwise the default, the last listed resolution, stays.
        foreach (Resolution res in Screen.resolutions)
        {
            if (res.width == resX && res.height == resY)
            {
                SavedGraphics.resolutionX = resX;
                SavedGraphics.resolutionY = resY;
                break;
            }
        }

        tmpInt = -1;
        int.TryParse(stringSettings[7], out tmpInt);
        // Quality level must index one of the project's named quality levels.
        if (QualitySettings.names.Length > tmpInt && tmpInt > -1)
            SavedGraphics.globalQuality = tmpInt;

        tmpInt = -1;
        int.TryParse(stringSettings[8], out tmpInt);
        if ( tmpInt > -1 && tmpInt < 5)
            SavedGraphics.textureLimit = tmpInt;

        bool.TryParse(stringSettings[9], out SavedGraphics.useVSync);

        tmpInt = -1;
        int.TryParse(stringSettings[10], out tmpInt);
        // Only the antialiasing sample counts 0, 2, 4 and 8 are accepted.
        if (tmpInt == 0 || tmpInt == 2 || tmpInt == 4 || tmpInt == 8)
            SavedGraphics.antiAliasing = tmpInt;

        tmpInt = -1;
        int.TryParse(stringSettings[11], out tmpInt);
        // 0, 1 and 2 map to Disable, Enable and ForceEnable in ChangeGraphicSettings.
        if ( tmpInt > -1 && tmpInt < 3)
            SavedGraphics.anisotropicFiltering = tmpInt;

        tmpInt = -1;
        int.TryParse(stringSettings[12], out tmpInt);
        if (tmpInt > -1 && tmpInt < 10)
            SavedGraphics.anisotropicLevel = tmpInt;

        tmpFloat = -1;
        float.TryParse(stringSettings[13], out tmpFloat);
        // Mouse sensitivity is accepted only from 1 to 9.
        if (tmpFloat >= 1 && tmpFloat <= 9)
            SavedControls.mouseSensitivity = tmpFloat;

        bool.TryParse(stringSettings[14], out SavedControls.inverseMouseY);

        // Settings read from file are pushed to the engine at once so the screen matches them.
        ChangeGraphicSettings();
    }

    private static void ChangeGraphicSettings()
    {
        // Loading ends by calling this method again, so the graphics are applied after the reload.
        if (SavedGraphics == null)
        {
            LoadSettings();
        }

        QualitySettings.SetQualityLevel(SavedGraphics.globalQuality);
        Screen.SetResolution(SavedGraphics.resolutionX, SavedGraphics.resolutionY, SavedGraphics.isFullScreen);
        QualitySettings.vSyncCount = (SavedGraphics.useVSync) ? 1 : 0;
        QualitySettings.antiAliasing = SavedGraphics.antiAliasing;

        switch(SavedGraphics.anisotropicFiltering)
        {
            case 1:
                QualitySettings.anisotropicFiltering = AnisotropicFiltering.Enable;
                break;
            case 2:
                QualitySettings.anisotropicFiltering = AnisotropicFiltering.ForceEnable;
                break;
            default:
                QualitySettings.anisotropicFiltering = AnisotropicFiltering.Disable;
                break;
        }

        // The same value is used for both the lower and upper anisotropic limit, pinning it to one
        // level.
        Texture.SetGlobalAnisotropicFilteringLimits(SavedGraphics.anisotropicLevel, SavedGraphics.anisotropicLevel);
        QualitySettings.masterTextureLimit = SavedGraphics.textureLimit;
    }
    #endregion
    #endregion

    #region Features

    public static float gamma;
    public static bool paused = false;
    public static bool initiated = false;


    public class GameplayFeatures
    {
        public bool enableHints;
        public bool enableSubtitles;
        public int difficulty;

        public GameplayFeatures()
        {
            enableHints = true;
            enableSubtitles = true;
            difficulty = 1;
        }

        public GameplayFeatures(GameplayFeatures ToCopy)
        {
            if (ToCopy == null)
            {
                enableHints = true;
                enableSubtitles = true;
                difficulty = 1;
            }           
            else
            {
                enableHints = ToCopy.enableHints;
                enableSubtitles = ToCopy.enableSubtitles;
                difficulty = ToCopy.difficulty;
            }                
        }
    }

    public class GraphicSettings
    {
        public bool isFullScreen;
        public int resolutionX;
        public int resolutionY;
        public int globalQuality;
        public bool useVSync;
        public int antiAliasing;
        public int anisotropicFiltering;
        public int anisotropicLevel;
        public int textureLimit;

        public GraphicSettings()
        {
            isFullScreen = true;

            // Takes the last entry of Screen.resolutions as the best one; this needs at least one
            // listed resolution.
            Resolution bestResolution = Screen.resolutions[Screen.resolutions.Length - 1];
            resolutionX = bestResolution.width;
            resolutionY = bestResolution.height;
            globalQuality = 5;
            useVSync = true;
            antiAliasing = 2;
            anisotropicFiltering = 2;
            anisotropicLevel = 9;
            textureLimit = 0;
        }

        public GraphicSettings(GraphicSettings ToCopy)
        {
            if (ToCopy == null)
            {
                isFullScreen = true;

                Resolution bestResolution = Screen.resolutions[Screen.resolutions.Length - 1];
                resolutionX = bestResolution.width;
                resolutionY = bestResolution.height;
                globalQuality = 5;
                useVSync = true;
                antiAliasing = 2;
                anisotropicFiltering = 2;
                anisotropicLevel = 9;
                textureLimit = 0;
            }          
            else
            {
                isFullScreen = ToCopy.isFullScreen;
                resolutionX = ToCopy.resolutionX;
                resolutionY = ToCopy.resolutionY;
                globalQuality = ToCopy.globalQuality;
                useVSync = ToCopy.useVSync;
                antiAliasing = ToCopy.antiAliasing;
                anisotropicFiltering = ToCopy.anisotropicFiltering;
                anisotropicLevel = ToCopy.anisotropicLevel;
                textureLimit = ToCopy.textureLimit;
            }
        }
    }
    #endregion

    #region Keys
    /// <summary>
    /// A binding is a keyboard key, a mouse button, or one direction of the mouse wheel.
    /// </summary>
    internal sealed class Key
    {
        private enum KeyType{
            Keyboard,
            MouseButton,
            MouseWheel
        }

        // Private Variables
        private KeyType type;
        private KeyCode keyCode;
        private bool mouseWheelDirection;

        // Constructors
        internal Key(KeyCode k)
        {
            keyCode = k;
            mouseWheelDirection = false;
            string keyName = k.ToString();

            // KeyCode names shorter than six characters, such as "W", keep the default type, which
            // is Keyboard.
            if (keyName.Length < 6)
                return;

            // KeyCode names beginning with "Mouse", such as Mouse0, are treated as mouse buttons.
            if (keyName.Substring(0, 5) == "Mouse")
            {
                type = KeyType.MouseButton;
            }
            else
            {
                type = KeyType.Keyboard;
            }
        }

        internal Key(float wheel)
        {
            type = KeyType.MouseWheel;
            // Any positive value means wheel up; zero or negative means wheel down.
            mouseWheelDirection = (wheel > 0);
            keyCode = KeyCode.None;
        }

        // Getters/Setters
        internal string keyType
        {
            get
            {
                return type.ToString();
            }
        }

        // Functions
        internal string ToString()
        {
            if (type == KeyType.Keyboard || type == KeyType.MouseButton)
                return keyCode.ToString();

            // These two strings are the same text StringToKey reads back and GetKey compares
            // against.
            return (mouseWheelDirection ? "Mouse Wheel Up" : "Mouse Wheel Down");
        }

        internal static Key StringToKey(string k)
        {
            try
            {
                if (k == "Mouse Wheel Up")
                {
                    return new Key(1.0f);
                }
                else if (k == "Mouse Wheel Down")
                {
                    return new Key(-1.0f);
                }

                // Names that match no KeyCode throw ArgumentException, which is turned into null.
                return new Key((KeyCode)Enum.Parse(typeof(KeyCode), k));
            }
            catch (ArgumentException)
            {
                return null;
            }
        }
    }

    /// <summary>
    /// <para>Dictionary that binds an Input with a Key.</para>
    /// <para>Essentially a Dictionary of string, keyCodes that can be initiated from a file and saved.</para>
    /// </summary>
    public class Controls
    {
        #region Public Members

        public float mouseSensitivity;
        public bool inverseMouseY;

        #endregion

        #region Private Members
        private Dictionary<string, Key> Keys;
        #endregion

        #region Constructors
        /// <summary>
        /// <para>Default Constructor.</para>
        /// <para>Creates a control preset with all the basics keybinds.</para>
        /// </summary>
        public Controls()
        {
            mouseSensitivity = 3;
            inverseMouseY = false;
            Keys = DefaultKeys();
        }

        /// <summary>
        /// <para>Copy constructor.</para>
        /// </summary>
        /// <param name="ToCopy">The ToCopy to copy.</param>
        public Controls(Controls ToCopy)
        {
            if (ToCopy == null)
            {
                mouseSensitivity = 3;
                inverseMouseY = false;
                Keys = DefaultKeys();
            }               
            else
            {
                mouseSensitivity = ToCopy.mouseSensitivity;
                inverseMouseY = ToCopy.inverseMouseY;
                // Starts from the default controls and copies only those names over, so extra
                // names in the source are dropped and the key list always stays the default set.
                Keys = DefaultKeys();

                if (Keys.Count > 0)
                {
                    string[] keyNames = new string[Keys.Count];
                    Keys.Keys.CopyTo(keyNames, 0);

                    foreach (string keyName in keyNames)
                    {
                        // The source object is looked up by name; a name it lacks logs an error
                        // and stores null.
                        Keys[keyName] = ToCopy.NameToKey<Key>(keyName);
                    }
                }
            }                
        }

        private Dictionary<string, Key> DefaultKeys()
        {
            Dictionary<string, Key> res = new Dictionary<string, Key>();

            res.Add("Move Forward", new Key(KeyCode.W));
            res.Add("Move Backward", new Key(KeyCode.S));
            res.Add("Move Left", new Key(KeyCode.A));
            res.Add("Move Right", new Key(KeyCode.D));
            res.Add("Jump", new Key(KeyCode.Space));
            res.Add("Run", new Key(KeyCode.LeftShift));
            res.Add("Take/Drop Weapon", new Key(KeyCode.G));
            res.Add("Shoot", new Key(KeyCode.Mouse0));
            res.Add("Next Weapon", new Key(1.0f));
            res.Add("Previous Weapon", new Key(-1.0f));

            return res;
        }
        #endregion

        #region Accessors
        /// <summary>
        /// <para>Indicates wether or not the control contains the given key.</para>
        /// </summary>
        public bool ContainsKey(string name)
        {
            if (Keys == null || Keys.Count == 0)
            {
                GameSettings.LoadSettings();
            }

            return Keys.ContainsKey(name);
        }

        /// <summary>
        /// <para>Returns the size of the collection.</para>
        /// </summary>
        public int GetKeyCount()
        {
            if (Keys == null)
            {
                GameSettings.LoadSettings();
            }

            return Keys.Count;
        }

        /// <summary>
        /// <para>Returns all the control names.</para>
        /// </summary>
        public string[] GetKeyNames()
        {
            if (Keys == null || Keys.Count == 0)
            {
                GameSettings.LoadSettings();
            }

            if (Keys.Count == 0)
            {
                UnityEngine.Debug.LogError("Error : No keys in settings");
                return null;
            }

            string[] keyNames = new string[Keys.Count];

            Keys.Keys.CopyTo(keyNames, 0);

            return keyNames;
        }

        /// <summary>
        /// <para>Returns the type of the Input corresponding to the given Key.</para>
        /// </summary>
        public string GetKeyType(string name)
        {
            return Keys[name].keyType;
        }

        /// <summary>
        /// <para>Returns the raw Key object corresponding to the given Input.</para>
        /// </summary>
        internal Key GetRawKey(string name)
        {
            return Keys[name];
        }

        /// <summary>
        /// <para>Transforms an Input into a usable key.</para>
        /// <para>String : Returns the name of the binded KeyCode</para>
        /// <para>KeyCode : Returns the KeyCode binded</para>
        /// </summary>
        public T NameToKey<T>(string name)
        {
            Type myType = typeof(T);

            if (Keys == null || Keys.Count == 0)
            {
                GameSettings.LoadSettings();
            }

            if (Keys.Count == 0)
            {
                UnityEngine.Debug.LogError("Error : No keys in settings");
                // On failure a KeyCode request gets KeyCode.None and every other type gets its
                // default.
                if (myType.ToString() == "UnityEngine.KeyCode")
                    return (T)Convert.ChangeType(KeyCode.None, myType);
                else
                    return default(T);
            }

            if (!Keys.ContainsKey(name))
            {
                UnityEngine.Debug.LogError("Error : Key '" + name + "' does not exist !");
                if (myType.ToString() == "UnityEngine.KeyCode")
                    return (T)Convert.ChangeType(KeyCode.None, myType);
                else
                    return default(T);
            }

            // Type names are compared as text; "GameSettings+Key" is how the nested Key class is
            // named at runtime.
            if (myType.ToString() == "GameSettings+Key")
                return (T)Convert.ChangeType(Keys[name], myType);

            if (myType.ToString() == "System.String")
                return (T)Convert.ChangeType(Keys[name].ToString(), myType);

            if (myType.ToString() == "UnityEngine.KeyCode")
            {
                try
                {
                    // Wheel bindings have no KeyCode name, so parsing fails and KeyCode.None comes
                    // back.
                    KeyCode res = (KeyCode)Enum.Parse(myType, Keys[name].ToString());
                    return (T)Convert.ChangeType(res, myType);
                }
                catch (ArgumentException)
                {
                    return (T)Convert.ChangeType(KeyCode.None, myType);
                }
            }

            return default(T);
        }
        #endregion

        #region Functions
        /// <summary>
        /// <para>Sets value of the control "name" to the given KeyCode.</para>
        /// </summary>
        public void BindKey(string name, KeyCode key)
        {
            if (Keys == null || Keys.Count == 0)
            {
                GameSettings.LoadSettings();
            }

            if (Keys.Count == 0)
            {
                UnityEngine.Debug.LogError("Error : No keys in settings");
                return;
            }

            // Assigning by name adds a new control when the name is unknown, and that extra line
            // is then saved to file.
            Keys[name] = new Key(key);
        }

        /// <summary>
        /// <para>Sets value of the control "name" to the given Mouse Wheel direction.</para>
        /// </summary>
        public void BindKey(string name, float wheel)
        {
            if (Keys == null || Keys.Count == 0)
            {
                GameSettings.LoadSettings();
            }

            if (Keys.Count == 0)
            {
                UnityEngine.Debug.LogError("Error : No keys in settings");
                return;
            }

            Keys[name] = new Key(wheel);
        }

        /// <summary>
        /// <para>Sets value of the control "name" to the given Key.</para>
        /// </summary>
        internal void BindKey(string name, Key key)
        {
            if (Keys == null || Keys.Count == 0)
            {
                GameSettings.LoadSettings();
            }

            if (Keys.Count == 0)
            {
                UnityEngine.Debug.LogError("Error : No keys in settings");
                return;
            }

            Keys[name] = key;
        }
        #endregion
    }
    #endregion
}
