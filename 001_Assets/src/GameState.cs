/*
 * Runs the game's top-level loop as a singleton MonoBehaviour, reached through GameState.inst.
 * Start shuts down both modes and makes sure the custom banner folder exists. The first Update
 * either loads the newest save into playing mode or generates a world and opens the main menu.
 * Every frame after that passes unscaled time to the current mode, and SetNewMode switches modes
 * and adjusts the VR eye scale. In the editor, the arrow keys cycle the localization language.
 */
using UnityEngine;
using System.Collections.Generic;
using Ionic.Zip;
using System.IO;
using System;
using System.Diagnostics;
using DG.Tweening;
using UnityEngine.EventSystems;
using TMPro;
using UnityEngine.UI;
using UnityEngine.XR;
using I2.Loc;
using System.Linq;

public partial class GameState : MonoBehaviour
{
    public PlayingMode playingMode;
    public MainMenuMode mainMenuMode;
    public VRMenuMode VRMenuMode;
    internal GameMode CurrMode;
    public World world;
    public static GameState inst;

    public List<Building> internalPrefabs = new List<Building>();

    float playScale;

    public bool AlphaNumericHotkeysEnabled = true;

    List<string> languages;
    int languageIndex;

    bool firstUpdate = true;

    /// <summary>
    /// Linear search that returns the first prefab whose UniqueName matches; when none matches it
    /// logs a warning and returns null, so callers must handle null.
    /// </summary>
    public Building GetPlaceableByUniqueName(string uniqueName)
    {
        for (int i = 0; i < internalPrefabs.Count; i++)
        {
            if(internalPrefabs[i].UniqueName == uniqueName)
            {
                return internalPrefabs[i];
            }
        }
        UnityEngine.Debug.LogWarning("GetPlaceableByTag() couldn't find unique name: " + uniqueName + ", this is probably an error");
        return null;
    }

    void Awake()
    {
        // Sets the static instance in Awake, so code that runs in Start or later can reach it
        // through GameState.inst.
        GameState.inst = this;
    }

    // Use this for initialization
    void Start()
    {
        // Both modes are shut down before either is entered, and CurrMode stays null until the
        // first Update picks one.
        playingMode.Shutdown();
        mainMenuMode.Shutdown();
        try
        {
            //Check for/create custom banner directory
            if (!Directory.Exists(Application.persistentDataPath + Player.BannerPath))
            {
                Directory.CreateDirectory(Application.persistentDataPath + Player.BannerPath);
                File.WriteAllBytes(Application.persistentDataPath + Player.BannerPath + "banner_reference.png", Player.inst.referenceBanner.EncodeToPNG());
            }
        }
        catch (Exception e)
        {
            UnityEngine.Debug.LogError("Failed to create the custom banner directory: " + Application.dataPath + Player.BannerPath);
            throw e;
        }
    }


    /// <summary>
    /// Copies a sibling "Kingdoms" folder into persistentDataPath once; the copylock file in that
    /// folder blocks any later copy.
    /// </summary>
    public void MacCopyData()
    {
        string dir = Application.persistentDataPath;
        string alt = Path.Combine(Path.GetDirectoryName(dir), "Kingdoms");
        if (Directory.Exists(alt))
        {
            string syncFile = Path.Combine(alt, "copylock");
            if (File.Exists(syncFile))
            {
                // data has already been copied once
                return;
            }

            CopyFolderContents(alt, dir);

            // mark files as having been copied.
            File.CreateText(syncFile).Close();
        }
    }

    /// <summary>
    /// Recursively copies files and subfolders, returning false on any exception or failed
    /// subfolder; a missing source returns true and copies nothing.
    /// </summary>
    private bool CopyFolderContents(string sourcePath, string destinationPath)
    {
        try
        {
            if (Directory.Exists(sourcePath))
            {
                if (!Directory.Exists(destinationPath))
                {
                    Directory.CreateDirectory(destinationPath);
                }

                foreach (string files in Directory.GetFiles(sourcePath))
                {
                    FileInfo fileInfo = new FileInfo(files);
                    DateTime sourceTime = fileInfo.LastWriteTimeUtc;
                    string target = Path.Combine(destinationPath, fileInfo.Name);
                    // A target written later than its source is kept; equal timestamps are
                    // overwritten.
                    if(File.Exists(target) && sourceTime < new FileInfo(target).LastWriteTimeUtc)
                    {
                        // dont copy a file if it has been written to more recently than the copy source.
                        continue;
                    }
                    fileInfo.CopyTo(target, true);
                }

                foreach (string folders in Directory.GetDirectories(sourcePath))
                {
                    DirectoryInfo directoryInfo = new DirectoryInfo(folders);
                    // Stops at the first failing subfolder, and files already copied stay in
                    // place.
                    if (!CopyFolderContents(folders, Path.Combine(destinationPath, directoryInfo.Name)))
                    {
                        return false;
                    }
                }
            }

            return true;
        }
        catch (Exception)
        {
            return false;
        }

    }

    public void SetNewMode(GameMode NewMode)
    {
        // Asking for the current mode does nothing, so Init never runs twice in a row; the old
        // mode is shut down before the new one initializes.
        if (NewMode != CurrMode)
        {
            if(CurrMode != null)
            {
                CurrMode.Shutdown();
            }
            CurrMode = NewMode;
            CurrMode.Init();
            if(VR.inVR)
            {
                UpdateVREyeScale();
            }
        }
    }

    /// <summary>
    /// playScale holds the in-game eye scale while the menu forces 20: entering the menu at scale 3
    /// stores 3, and returning to play restores 3; 0 means unset, so inGameStartScale is used.
    /// </summary>
    public void UpdateVREyeScale()
    {
        if(CurrMode == playingMode)
        {

            if (playScale == 0f)
            {
                playScale = VR.eyeSize.inGameStartScale;
            }
            VR.SetEyeScale(playScale);
        }
        else if (CurrMode == mainMenuMode)
        {
            playScale = VR.eyeSize.Scale;
            VR.SetEyeScale(20);
        }
    }

    internal bool DoAutoLoadFirstMap()
    {
        // Returns false, so Update takes the world-generation branch.
        return false;
    }

    internal bool DoAutoVR()
    {
        return false;
    }

    internal bool DoCredits()
    {
        return true;
    }

    internal bool DevOptionShowUIforAIs()
    {
        return false;
    }

    public void LoadDevOptions()
    {
    }

    void Update()
    {
        if (firstUpdate)
        {
            if (DoAutoLoadFirstMap())
            {
                List<string> saves = new List<string>();

                saves.AddRange(LoadSave.GetSavePaths());

                // Sorts newest first by the write time of each save's "world" file.
                saves.Sort((pathA, pathB) =>
                {
                    DateTime lastWriteA = System.IO.File.GetLastWriteTime(pathA + "/world");
                    DateTime lastWriteB = System.IO.File.GetLastWriteTime(pathB + "/world");

                    if (lastWriteA == lastWriteB) return 0;

                    if (lastWriteA < lastWriteB)
                        return 1;

                    return -1;
                });

                // With [autosave, slot1], i becomes 1 and slot1 loads; with only [autosave], i
                // stays 0.
                int i = 0;
                // Don't pick autosave if there is any other savefile available.
                if (saves.Count > 1 && saves[0].Contains("autosave"))
                    i++;

                // The substring starts at the last "/" and keeps that slash.
                LoadSave.Load(saves[i].Substring(saves[i].LastIndexOf("/")));
                SetNewMode(inst.playingMode);
            }
            else
            {
                world.Generate(0);
                SetNewMode(mainMenuMode);
            }
            
            firstUpdate = false;
        }

        // Uses Unity's object truth test, so a null or destroyed mode is skipped.
        if (CurrMode)
        {
            CurrMode.Update(Time.unscaledDeltaTime);
        }

        if (Application.isEditor)
        {
            if (languages == null)
            {
                // Fetched once, lazily, and only in the editor.
                languages = LocalizationManager.GetAllLanguages(true);
                languageIndex = 0;
            }

            int gotouid = 0;
            if (Input.GetKeyDown(KeyCode.LeftArrow))
            {
                gotouid = -1;
            }
            if (Input.GetKeyDown(KeyCode.RightArrow))
            {
                gotouid = 1;
            }

            if (gotouid != 0)
            {
                // Adding Count before the modulo keeps the index non-negative: with 5 languages at
                // index 0, Left gives (0 - 1 + 5) % 5 = 4.
                languageIndex += gotouid + languages.Count;
                languageIndex %= languages.Count;

                LocalizationManager.CurrentLanguage = languages[languageIndex];
                UnityEngine.Debug.Log(LocalizationManager.CurrentLanguage);
            }
        }
    }

    public void OnClickedOpenWebpage(string url)
    {
        // Hands the string to the operating system to open.
        Process.Start(url);
    }

    static System.Comparison<string> fo;

}
