/*
 * Writes and reads saved games as folders under the persistent data path's Saves directory. Save
 * packs the game into a LoadSaveContainer on the calling thread and hands it to a background
 * thread, which serializes it to the folder's world file. Save then writes a summary file, an
 * optional custom banner PNG and a cover screenshot beside it. Load picks a folder by name or by
 * newest write time and deserializes world through a binder that limits which types may be
 * created. PackageSave and OpenSave move a folder to and from a zip file, and OpenSave loads it
 * straight away. Init caches the data path; Save, Load, GetSavePaths, PackageSave and OpenSave
 * call it themselves.
 */
using UnityEngine;
using System.IO;

using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Assets.Code;
using I2.Loc;
using UnityEngine.Events;

public class LoadSave
{
    /// <summary>
    /// Folder name used for autosaves, so every autosave writes into the same folder.
    /// </summary>
    public const string autosaveBaseId = "autosave";
    [System.Serializable]
    public class WorldSummaryData
    {
        public ResourceAmount Resources;

        public int Population;

        /// <summary>
        /// Stored as UTC; MakeSaveSummary converts it to local time for display.
        /// </summary>
        public System.DateTime Date;

        public string CityName;

        public int Year;
    }

    public delegate void OnLoadFinished();

    /// <summary>
    /// True while Load runs, and reset even when loading throws.
    /// </summary>
    public static bool Loading;

    /// <summary>
    /// Begins with a slash so it can be appended straight to a save folder path.
    /// </summary>
    public const string customBannerFilename = "/custombanner.png";

    /// <summary>
    /// Carries the packed container and the target file path to the background writer thread as one
    /// object.
    /// </summary>
    private class OutData
    {
        public string Path;
        public LoadSaveContainer LoadSaveContainer;
    }

    public static string CachedPersistentDataPath;

    public static OnLoadFinished onLoadFinished;

    /// <summary>
    /// Set to the folder passed to LoadAtPath, even when that folder holds no world file.
    /// </summary>
    public static string LastLoadDirectory;

    static System.Threading.ParameterizedThreadStart fw;

    /// <summary>
    /// A save may come from someone else (OpenSave), so only what saves are made of may be created
    /// from one: the game's and the engine's own types, plain values and lists of them.
    /// </summary>
    class SaveDataBinder : SerializationBinder
    {
        public override System.Type BindToType(string assemblyName, string typeName)
        {
            // Joining the type and assembly names gives an assembly-qualified name; a name that
            // cannot be resolved gives null and the save is rejected.
            System.Type type = System.Type.GetType(typeName + ", " + assemblyName);
            if (type == null || !IsSaveType(type))
                throw new SerializationException("Unexpected type in save file: " + typeName);
            return type;
        }

        /// <summary>
        /// Arrays are checked by element type, and generics by both their definition and their
        /// arguments. List&lt;int&gt; passes because List&lt;&gt; and int both pass.
        /// Dictionary&lt;string,int&gt; fails because its definition is in neither the game's
        /// assembly nor the engine's assembly, and it is not in the allowed list.
        /// </summary>
        static bool IsSaveType(System.Type type)
        {
            if (type.IsArray)
                return IsSaveType(type.GetElementType());
            if (type.IsConstructedGenericType)
                return System.Array.TrueForAll(type.GetGenericArguments(), IsSaveType) && IsSaveType(type.GetGenericTypeDefinition());
            return type == typeof(List<>) || type.Assembly == typeof(LoadSave).Assembly || type.Assembly == typeof(Vector3).Assembly
                || type.IsPrimitive || type == typeof(string) || type == typeof(object) || type == typeof(System.Guid) || type == typeof(System.DateTime);
        }
    }
    
    public static void Init() {
        CachedPersistentDataPath = Application.persistentDataPath;
    }

    public static string GetSaveDir()
    {
        return CachedPersistentDataPath + "/Saves";
    }

    private static string GetErrorLog() {
        return CachedPersistentDataPath + "/errorlog.txt";
    }

    public static string MakeSaveSummary(string path, string note) {
        LoadSave.WorldSummaryData summaryData = LoadSave.LoadWorldSummaryData(path);
        string v = string.Empty;
        if (IntegrationManager.inst != null) {
            v = string.Format(ScriptLocalization.Version, Application.version + IntegrationManager.inst.GetVersion());
        }
        // Produces the note, a separator line, the version text (empty without an
        // IntegrationManager), city name, year and population, then the save time and date, each
        // on its own line.
        string str = string.Format("{1}{0}==============================={0}{7}{0}{2}{0}{3}{0}{4}{0}{5}{0}{6}{0}",
                        new object[] { System.Environment.NewLine, note,
                                       summaryData.CityName,
                                       summaryData.Year,
                                       summaryData.Population,
                                       summaryData.Date.ToLocalTime().ToShortTimeString(),
                                       summaryData.Date.ToLocalTime().ToShortDateString(),
                                       v
                        });
        return str;
    }

    public static string PackageSave(string savePath, string note) {
        Init();

        string str = MakeSaveSummary(savePath, note);

        // The note stays in the save folder only long enough to be zipped with it and is then
        // deleted; the package file itself is left in the folder.
        var fsSummary = new FileStream(savePath + "/note.txt", FileMode.Create);
        var sw = new StreamWriter(fsSummary);
        sw.WriteLine(str);
        sw.Close();
        using (Ionic.Zip.ZipFile zip = new Ionic.Zip.ZipFile()) {
            zip.AddDirectory(savePath);
            zip.Save(savePath+"/package.kcs");
        }
        File.Delete(savePath+"/note.txt");
        // The whole package is read back and returned as Base64 text.
        FileStream fs = new FileStream(savePath + "/package.kcs", FileMode.Open);
        byte[] bytes = new byte[fs.Length];
        fs.Read(bytes, 0, (int)fs.Length);
        fs.Close();
        return System.Convert.ToBase64String(bytes);
    }

    public static void OpenSave(string zipfilePath) {
        Init();
        using (Ionic.Zip.ZipFile zip = new Ionic.Zip.ZipFile(zipfilePath)) {
            // Existing files in the quickload folder are overwritten, so each opened package
            // replaces the one before.
            zip.ExtractAll(GetSaveDir()+"/quickload", Ionic.Zip.ExtractExistingFileAction.OverwriteSilently);
        }
        LoadAtPath(GetSaveDir()+"/quickload","world");
        // A load that throws skips this mode switch.
        GameState.inst.SetNewMode(GameState.inst.playingMode);
    }

    public static void AppendToLocalErrorLog(string str) {
        // Appends a blank line, a header with the current time and date, the text, and two blank
        // lines.
        StreamWriter errorlog = new StreamWriter(GetErrorLog(), append: true);
        errorlog.WriteLine(string.Empty);
        errorlog.WriteLine("====================[" + System.DateTime.Now.ToShortTimeString() + " "
                + System.DateTime.Now.ToShortDateString() + "]====================");
        errorlog.WriteLine(str);
        errorlog.WriteLine(string.Empty);
        errorlog.WriteLine(string.Empty);
        errorlog.Close();
        errorlog.Dispose();

    }

    private static void ErrorToKingdomLog(System.Exception e) {
        AppendToLocalErrorLog("Problem during save" + System.Environment.NewLine
            + e.Message + System.Environment.NewLine
            + e.StackTrace);
        // Also posts a warning to the in-game log that names the error log file.
        KingdomLog.TryLog("saveerror", string.Format(ScriptLocalization.LogLoadSaveProblem, GetErrorLog()), KingdomLog.LogStatus.Warning);
    }

    public static void AutoSave()
    {
        Save(GetSaveDir() + "/" + autosaveBaseId);
    }

    public static void Save(string pathOverride = "", UnityAction onCompleteCallback = null)
    {
        Init();
        Directory.CreateDirectory(GetSaveDir());
        System.Guid guid = System.Guid.NewGuid();
        // An empty override gives a new folder named by a fresh GUID, so each manual save gets its
        // own folder.
        string path = pathOverride != string.Empty ? pathOverride : GetSaveDir() + '/' + guid;
        Directory.CreateDirectory(path);

        try
        {
            var th = new System.Threading.Thread(OutToFile);
            // Packing runs on the calling thread before the writer thread starts, so only
            // serialization and file writing happen in the background.
            LoadSaveContainer c = new LoadSaveContainer().Pack(null);
            th.Start(new OutData { LoadSaveContainer = c, Path = path + "/world" });
        }
        catch (System.Exception e)
        {
            ErrorToKingdomLog(e);
            throw;
        }
        finally {
            // Sits in finally, so the summary file is written even when packing throws, while the
            // world file may still be in progress on the other thread.
            SaveWorldSummaryData(path);
        }

        // Banner and screenshot failures are only logged, so they never stop the save.
        try {
            if (Player.inst.usingCustomBanner)
            {
                File.WriteAllBytes(path + customBannerFilename, Player.inst.customBannerTexture2D.EncodeToPNG());
            }
        }
        catch (System.Exception e)
        {
            Debug.LogError(e.Message);
        }

        try {
            World.inst.TakeScreenshot(path + "/cover", onCompleteCallback);
        }
        catch (System.Exception e)
        {
            Debug.LogError(e.Message);
        }
    }

    /// <summary>
    /// Runs on the background thread. Failures go only to the local error log and are not rethrown,
    /// so Save never sees them.
    /// </summary>
    private static void OutToFile(object data)
    {
        var outData = (OutData)data;
        var bf = new BinaryFormatter();
        Stream stream = null;
        try
        {
            stream = new FileStream(outData.Path, FileMode.Create, FileAccess.Write);
            bf.Serialize(stream, outData.LoadSaveContainer);
            return;
        }
        catch (System.Exception e)
        {
            AppendToLocalErrorLog("Problem during save" + System.Environment.NewLine
                + e.Message + System.Environment.NewLine
                + e.StackTrace);
            return;
        }
        finally
        {
            if (stream != null) {
                stream.Close();
                stream.Dispose();
            }
        }
    }

    public static void SaveWorldSummaryData(string path) {
        var summary = new WorldSummaryData {
            CityName = TownNameUI.inst.townName,
            Date = System.DateTime.UtcNow,
            Population = Player.inst.PlayerOwnerWorkersCount(),
            Resources = Player.inst.TotalPlayerResources(),
            Year = Player.inst.CurrYear
        };
        // Failures are written to both logs and rethrown to the caller.
        var bf = new BinaryFormatter();
        Stream stream = null;
        try
        {
            stream = new FileStream(path+"/summary", FileMode.Create, FileAccess.Write);
            bf.Serialize(stream, summary);
        }
        catch (System.Exception e)
        {
            ErrorToKingdomLog(e);
            throw;
        }
        finally
        {
            if (stream != null)
            {
                stream.Close();
                stream.Dispose();
            }
        }
    }

    public static WorldSummaryData LoadWorldSummaryData(string path) {
        WorldSummaryData summary = null;
        if (File.Exists(path + "/summary")) {
            var bf = new BinaryFormatter();
            // Summaries are read through the same limiting binder as world files.
            bf.Binder = new SaveDataBinder();
            Stream stream = null;
            try
            {
                stream = new FileStream(path + "/summary", FileMode.Open, FileAccess.Read, FileShare.Read);
                // A stream that holds another type gives null here and falls through to the
                // placeholder below.
                summary = bf.Deserialize(stream) as WorldSummaryData;
            }
            catch (System.Exception e)
            {
                ErrorToKingdomLog(e);
            }
            finally
            {
                if (stream != null)
                {
                    stream.Close();
                    stream.Dispose();
                }
            }
        }
        // Never returns null. A missing, unreadable or wrong-typed summary gives a placeholder
        // whose city name is a localized problem message and whose other fields keep their
        // defaults.
        if (summary == null) {
            summary = new WorldSummaryData {
                CityName = ScriptLocalization.LoadSaveProblemLoadingStats
            };
        }
            

        return summary;
    }

    public static void Load(string guid = "")
    {
        Init();
        try
        {
            Loading = true;

            string[] paths = GetSavePaths();
            if (paths.Length > 0)
            {
                System.DateTime date = System.DateTime.MinValue;
                string latest = string.Empty;
                foreach (string p in paths)
                {
                    // The piece taken starts at the last slash and keeps it, so the compared name
                    // begins with a slash.
                    string loadGuid = p.Substring(p.LastIndexOf("/", System.StringComparison.Ordinal));
                    if (loadGuid == guid)
                    {
                        TryLoadCustomBanner(p);
                        LoadAtPath(p, "world");
                        // Returning here still runs the finally block but skips the garbage
                        // collection and asset unloading at the end.
                        return;
                    }
                    var timestamp = Directory.GetLastWriteTime(p);
                    // When no name matches, the folder with the newest last-write time is loaded.
                    if (timestamp > date)
                    {
                        date = timestamp;
                        latest = p;
                    }
                }
                TryLoadCustomBanner(latest);
                LoadAtPath(latest, "world");
            }
        }
        finally
        {
            Loading = false;
            // Listeners are notified even when loading throws.
            if (onLoadFinished != null) {
                onLoadFinished();
            }
        }
        System.GC.Collect();
        Resources.UnloadUnusedAssets();
    }

    public static void TryLoadCustomBanner(string path)
    {
        string bannerpath = path + customBannerFilename;
        try
        {
            // A missing banner is skipped silently; a failure while loading it is logged and not
            // rethrown.
            if (File.Exists(bannerpath))
            {
                var tex = Util.LoadPNG(bannerpath);
                Player.inst.SetCustomBannerTexture(tex);
                Player.inst.usingCustomBanner = true;
            }
        }
        catch
        {
            Debug.LogError("Failed loading custom banner: " + bannerpath);
        }
    }

    public static void Delete(string path)
    {
        // Removes the folder and everything in it.
        Directory.Delete(path, true);
    }

    public static string[] GetSavePaths()
    {
        Init();
        // Creating the folder when it is absent means the first run gets an empty array rather
        // than an exception.
        if (!Directory.Exists(GetSaveDir()))
        {
            Directory.CreateDirectory(GetSaveDir());
        }
        return Directory.GetDirectories(GetSaveDir());
    }

    private static void LoadAtPath(string path, string filename)
    {
        LastLoadDirectory = path;
        path = path + "/" + filename;
        // A missing world file is ignored without an error.
        if (!File.Exists(path)) {
            return;
        }

        var bf = new BinaryFormatter();
        bf.Binder = new SaveDataBinder();
        var stream = new FileStream(path, FileMode.Open);
        try
        {
            var c = (LoadSaveContainer)bf.Deserialize(stream);
            c.Unpack(null);
        }
        catch (System.Exception)
        {
            // Shows the load error screen, then rethrows so the caller also sees the failure.
            GameState.inst.mainMenuMode.TransitionTo(MainMenuMode.State.LoadError);
            throw;
        }
        finally
        {
            if (stream != null)
            {
                stream.Close();
                stream.Dispose();
            }
        }
    }
}
