/*
 * Keeps one Google Play Games saved-game file in step with the game's JSON profile. A load waits
 * for sign-in, opens the file with manual conflict resolution, keeps the copy whose Stats rank
 * higher, then reads the bytes into CurrentProfile; coroutines resume when the Loaded flag turns
 * true. Saves are queued as SaveTask objects and run one at a time. Each run opens the file if
 * needed, writes only when the new stats rank above the cached ones, and otherwise hands the cloud
 * profile back through OnCloudConflictResolved. A save asked for before sign-in goes through
 * LoadThenSave, so the first such save also starts the load.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;

using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;

using Parameters = MelriLor.Core.Parameters;

public class CloudSaveManager_Android : CloudSaveManager 
{
    /// <summary>
    /// Options for ShowSelectSavedGameUI: list at most one saved game, offer no entry for creating
    /// a new save, and allow deleting.
    /// </summary>
    private static readonly uint MaxDisplayedSavedGames = 1;
    private static readonly bool AllowCreateSavedGames = false;
    private static readonly bool AllowDeleteSavedGames = true;                   
    /// <summary>
    /// Load and SaveInternal always open this name through GetFilename; the UI path opens whatever
    /// file the player picks instead.
    /// </summary>
    private static readonly string Filename = "DoomsdayClickerSaveFile";

    /// <summary>
    /// Returns the cloud JSON only when the current file parsed with all three stats (SetData
    /// leaves Profile null otherwise); in every other case it falls back to the base profile.
    /// </summary>
    public override string Profile
    {
        get 
        {
            if (CurrentProfile != null && !string.IsNullOrEmpty(CurrentProfile.Profile))
            {
                return CurrentProfile.Profile;
            }
            return base.Profile;
        }
    }

    /// <summary>
    /// CurrentProfile holds the open file's metadata plus the data last read or written, and is
    /// created only in UpdateProfileMetadata. ResolvedProfile holds a conflict winner until
    /// OnSavedGameOpenedInternal reports and clears it. Loaded is set false before each open and
    /// true once the open fails or the read completes.
    /// </summary>
    SavedGame CurrentProfile { get; set; }
    SavedGame ResolvedProfile { get; set; }
    bool Loaded { get; set; }

    /// <summary>
    /// Enabled turns true once Load sees the player signed in, and until then Save defers through
    /// LoadThenSave. LoadStarted lets only one deferred save start the load. ProfileTimestamp is
    /// the file's played time when first seen. SaveTasks is the save queue.
    /// </summary>
    bool Enabled { get; set; }
    bool LoadStarted { get; set; }
    TimeSpan? ProfileTimestamp { get; set; }
    List<SaveTask> SaveTasks { get; set; }

    /// <summary>
    /// Resets the flags and the queue, so nothing counts as loaded or enabled until Load succeeds.
    /// </summary>
    public override void Initialise(CloudSaveManagerInstancer instancer)
    {
        Enabled = false;
        Loaded = false;
        SaveTasks = new List<SaveTask>();
    }


    #region UI
  
    public override void ShowUI()
    {
        ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
        StartCoroutine(ShowUIInternal(savedGameClient));
    }

    IEnumerator ShowUIInternal(ISavedGameClient savedGameClient)
    {
        LogCloudString("CloudSaveManager.ShowUIInternal launching saved game UI");

        bool operationComplete = false;
        // The callback marks the dialog closed for every status, but only a chosen game leads to a
        // load.
        savedGameClient.ShowSelectSavedGameUI(GetTitle(), MaxDisplayedSavedGames, AllowCreateSavedGames, AllowDeleteSavedGames, (status, metadata) =>
        {
            operationComplete = true;

            if (status == SelectUIStatus.SavedGameSelected)
            {
                LogCloudString(string.Format("CloudSaveManager.ShowUIInternal current profile: {0} {1}, selected game: {2}", 
                    (CurrentProfile == null ? "null" : CurrentProfile.Metadata.Description),
                    (CurrentProfile == null ? "null" : CurrentProfile.Metadata.Filename), 
                    metadata.Filename));

                LogCloudString("CloudSaveManager.ShowUIInternal loading from file: " + metadata.Description);
                // Points CurrentProfile at the chosen file's metadata before opening it;
                // ProfileTimestamp keeps its first captured value.
                UpdateProfileMetadata(metadata);
                StartCoroutine(LoadGameFromUI(savedGameClient, metadata));
            }
        });

        yield return new WaitUntil(() => operationComplete);
    }

    IEnumerator LoadGameFromUI(ISavedGameClient savedGameClient, ISavedGameMetadata metadata)
    {
        // Cleared so the wait below lasts until this open finishes in OnSavedGameOpened or
        // OnSavedGameOpenedInternal.
        Loaded = false;
        savedGameClient.OpenWithManualConflictResolution(metadata.Filename, DataSource.ReadCacheOrNetwork,
            true, ResolveConflict, OnSavedGameOpened);

        yield return new WaitUntil(() => Loaded);

        LogCloudString("CloudSaveManager.ShowUIInternal firing OnCloudConflictResolved");
        if (OnCloudConflictResolved != null)
        {
            // Reports the JSON just read into CurrentProfile, so the caller can adopt the chosen
            // save.
            OnCloudConflictResolved(CurrentProfile.Profile);
        }
    }

    /// <summary>
    /// Uses the localized dialog title when a LocalizationManager exists, and the fixed name
    /// otherwise.
    /// </summary>
    string GetTitle()
    {
        LocalizationManager localizationManager = LocalizationManager.Instance;
        if (localizationManager != null)
        {
            return localizationManager.GetLocalizedText("CloudSave_SaveDialogTitle", "Doomsday Clicker");
        }
        return "Doomsday Clicker";
    }

    #endregion


    #region SavedGame

    /// <summary>
    /// Pairs a file's metadata with its parsed JSON; Profile and Stats are both set or both null.
    /// </summary>
    class SavedGame
    {
        public SavedGame(ISavedGameMetadata metadata, byte[] data) 
        {
            Metadata = metadata;
            Profile = null;
            Stats = null;
            SetData(data);
        }

        public ISavedGameMetadata Metadata { get; set; }
        public string Profile { get; private set; }
        public Stats Stats { get; private set; }
        public bool Open { get; set; }

        /// <summary>
        /// Clears the old values first, so null, empty or incomplete data leaves the copy without
        /// stats. For example, JSON that has LifeTimeEarnings and
        /// InvestorData.LifeTimeInvestorsEarned but no InvestorsGainedOnRestart gives a count of 2,
        /// and Profile and Stats stay null.
        /// </summary>
        public void SetData(byte[] data)
        {
            Profile = null;
            Stats = null;

            if (data != null)
            {
                // Decoded as UTF-8, the same encoding SaveInternal uses to write the profile.
                string json = System.Text.Encoding.UTF8.GetString(data);
                if (!string.IsNullOrEmpty(json))
                {
                    Dictionary<string, object> parsedData = MiniJsonEL.Json.Deserialize(json) as Dictionary<string, object>;

                    object temp = null;
                    double lifeTimeEarnings = 0, investorLifeTimeEarned = 0, investorsGainedOnPrestige = 0;
                    int count = 0;

                    if (parsedData.TryGetValue("LifeTimeEarnings", out temp))
                    {
                        lifeTimeEarnings = JSONTools.ReadDouble(temp);
                        ++count;
                    }

                    if (parsedData.TryGetValue("InvestorData", out temp))
                    {
                        Dictionary<string, object> investorData = temp as Dictionary<string, object>;

                        if (investorData.TryGetValue("LifeTimeInvestorsEarned", out temp))
                        {
                            investorLifeTimeEarned = JSONTools.ReadDouble(temp);
                            ++count;
                        }

                        if (investorData.TryGetValue("InvestorsGainedOnRestart", out temp))
                        {
                            investorsGainedOnPrestige = JSONTools.ReadDouble(temp);
                            ++count;
                        }
                    }

                    // All three values must be present (count 3) before the JSON is kept as a
                    // usable profile.
                    if (count == 3)
                    {
                        Profile = json;
                        Stats = new Stats(lifeTimeEarnings, investorLifeTimeEarned, investorsGainedOnPrestige);
                        Debug.Log(Stats);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Runs the saves that were asked for before Enabled.
    /// </summary>
    IEnumerator LoadThenSave(string profile, Stats stats, string description)
    {
        // Only the first save before sign-in loads; later ones wait for that load.
        if (LoadStarted)
        {
            yield return new WaitUntil(() => Enabled && Loaded);
        }
        else
        {
            LoadStarted = true;
            yield return Load();
        }
        // Save checks Enabled again, and since it is now true the request is queued; while Enabled
        // is still false, Save would start yet another LoadThenSave.
        if (Enabled)
        {
            Save(profile, stats, description);
        }
    }

    /// <summary>
    /// Waits with no time limit for sign-in, then opens the fixed file, asking for both copies'
    /// data on a conflict so ResolveConflict can parse them, and finishes when Loaded turns true.
    /// </summary>
    public override IEnumerator Load()
    {
        Debug.Log("CloudSaveManager.Load authenticated: " + PlayGamesPlatform.Instance.IsAuthenticated());
        yield return new WaitUntil(() => PlayGamesPlatform.Instance.IsAuthenticated());

        if (PlayGamesPlatform.Instance.IsAuthenticated())
        {
            ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;

            Loaded = false;
            // Set before the open, so a Save made while this load runs is queued instead of
            // starting another LoadThenSave.
            Enabled = true;

            savedGameClient.OpenWithManualConflictResolution(GetFilename(), DataSource.ReadCacheOrNetwork, 
                true, ResolveConflict, OnSavedGameOpened);
            yield return new WaitUntil(() => Loaded);
        }
    }

    /// <summary>
    /// If both copies lack stats, or neither ranks above the other, the original copy is kept.
    /// Otherwise ResolvedProfile keeps the winner so its JSON can be reported once the file is
    /// open.
    /// </summary>
    void ResolveConflict(IConflictResolver resolver, ISavedGameMetadata original, byte[] originalData, ISavedGameMetadata unmerged, byte[] unmergedData)
    {
        SavedGame originalProfile = new SavedGame(original, originalData);
        SavedGame unmergedProfile = new SavedGame(unmerged, unmergedData);

        LogCloudString("CloudSaveManager.ResolveConflict original: " + originalProfile.Stats + ", unmerged: " + unmergedProfile.Stats);

        if (originalProfile.Stats == null && unmergedProfile.Stats == null)
        {
            resolver.ChooseMetadata(original);
        }
        else if ((originalProfile.Stats == null && unmergedProfile.Stats != null) ||     // Treat null as less than non-null
            originalProfile.Stats < unmergedProfile.Stats)
        {
            ResolvedProfile = unmergedProfile;
            resolver.ChooseMetadata(unmerged);
        }
        else if ((originalProfile.Stats != null && unmergedProfile.Stats == null) ||     // Treat null as less than non-null
            originalProfile.Stats > unmergedProfile.Stats)
        {
            ResolvedProfile = originalProfile;
            resolver.ChooseMetadata(original);
        }
        else
        {
            // Reached when both copies have Stats and neither operator holds; ResolvedProfile is
            // left as it was.
            resolver.ChooseMetadata(original);
        }
    }

    /// <summary>
    /// After a failed open, Loaded is set at once, so anyone waiting resumes with CurrentProfile
    /// unchanged. After a success, the data read is asynchronous and needs a coroutine.
    /// </summary>
    void OnSavedGameOpened(SavedGameRequestStatus status, ISavedGameMetadata metadata)
    {
        LogCloudString("CloudSaveManager.OnSavedGameOpened status: " + status);

        if (status == SavedGameRequestStatus.Success)
        {
            StartCoroutine(OnSavedGameOpenedInternal(status, metadata));
        }
        else
        {
            Loaded = true;
        }
    }

    IEnumerator OnSavedGameOpenedInternal(SavedGameRequestStatus status, ISavedGameMetadata metadata)
    {
        UpdateProfileMetadata(metadata);
        LogCloudString("CloudSaveManager.OnSavedGameOpened current profile: " + metadata.Description);

        bool dataRead = false;

        ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
        savedGameClient.ReadBinaryData(metadata, (s, data) =>
        {
            LogCloudString("CloudSaveManager.OnSavedGameDataRead status: " + s);
            // A failed read, or no CurrentProfile, leaves the cached Profile and Stats as they
            // were.
            if (CurrentProfile != null && s == SavedGameRequestStatus.Success)
            {
                CurrentProfile.SetData(data);
            }

            dataRead = true;
        });
        yield return new WaitUntil(() => dataRead);

        // Reports a conflict winner only if it parsed fully, then clears it so a later open does
        // not report it again.
        if (ResolvedProfile != null && !string.IsNullOrEmpty(ResolvedProfile.Profile))
        {
            LogCloudString("CloudSaveManager.OnSavedGameOpenedInternal firing OnCloudConflictResolved");
            if (OnCloudConflictResolved != null)
            {
                OnCloudConflictResolved(ResolvedProfile.Profile);
            }
            ResolvedProfile = null;
        }

        // Set last, so waiters see both the fresh data and any winner already reported.
        Loaded = true;
    }

    /// <summary>
    /// A null clears both values. Otherwise the existing SavedGame, with its parsed data, is kept
    /// and only its metadata is swapped. ProfileTimestamp is taken only from the first non-null
    /// metadata: for example, if the file showed 2h played when first opened, later commits that
    /// return new metadata still leave it at 2h.
    /// </summary>
    void UpdateProfileMetadata(ISavedGameMetadata metadata)
    {
        if (metadata == null)
        {
            CurrentProfile = null;
            ProfileTimestamp = null;
        }
        else
        {
            if (CurrentProfile == null)
            {
                CurrentProfile = new SavedGame(metadata, null);
            }
            CurrentProfile.Metadata = metadata;

            if (ProfileTimestamp == null)
            {
                ProfileTimestamp = CurrentProfile.Metadata.TotalTimePlayed;
            }
        }
    }

    #endregion


    #region Save

    /// <summary>
    /// One requested save; ExecuteNextTask lets only one task be in the Started state at a time.
    /// </summary>
    class SaveTask
    {
        public enum State
        {
            NotStarted = 0,
            Started = 1,
            Finished = 2,
        }

        public string Profile { get; set; }
        public Stats Stats { get; set; }
        public string Description { get; set; }
        public State CurrentState { get; set; }
    }

    public override void Save(string profile, Stats stats, string description)
    {
        if (!Enabled)
        {
            StartCoroutine(LoadThenSave(profile, stats, description));
            return;
        }

        // The predicate matches every task that is not Started, which covers both pending and
        // finished ones, so only the newest request waits behind a save in progress.
        SaveTasks.RemoveIf((s) => s.CurrentState != SaveTask.State.Started);

        SaveTask newTask = new SaveTask()
        {
            Profile = profile,
            Stats = stats,
            Description = description
        };

        SaveTasks.Add(newTask);

        ExecuteNextTask();
    }

    /// <summary>
    /// Does nothing while a task is Started, and otherwise starts the first NotStarted one. It is
    /// called after each new task and again when each task finishes, which chains the queue.
    /// </summary>
    void ExecuteNextTask()
    {
        for (int i = 0; i < SaveTasks.Count; ++i)
        {
            if (SaveTasks[i].CurrentState == SaveTask.State.Started)
            {
                LogCloudString("CloudSaveManager.ExecuteNextTask task in progress. Count: " + SaveTasks.Count);
                return;
            }
        }

        for (int i = 0; i < SaveTasks.Count; ++i)
        {
            if (SaveTasks[i].CurrentState == SaveTask.State.NotStarted)
            {
                LogCloudString("CloudSaveManager.ExecuteNextTask starting task. Count: " + SaveTasks.Count);
                StartCoroutine(SaveInternal(SaveTasks[i]));
                return;
            }
        }
    }

    IEnumerator SaveInternal(SaveTask task)
    {
        // Marked first, so calls to ExecuteNextTask made during the yields below cannot start a
        // second save.
        task.CurrentState = SaveTask.State.Started;
        LogCloudString(string.Format("CloudSaveManager.Save attempting to save with stats: {0}", task.Stats));

        ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;

        // Handle loading profile if required
        if (CurrentProfile == null || !CurrentProfile.Metadata.IsOpen)
        {
            Loaded = false;
            LogCloudString("CloudSaveManager.Save opening file");
            savedGameClient.OpenWithManualConflictResolution(GetFilename(), DataSource.ReadCacheOrNetwork, true,
                (IConflictResolver resolver, ISavedGameMetadata original, byte[] originalData, ISavedGameMetadata unmerged, byte[] unmergedData) =>
                {
                    ResolveConflict(resolver, original, originalData, unmerged, unmergedData);

                    // Drops the conflict winner when it has no stats or ranks below this task's
                    // stats, since this save is about to overwrite it and should not be reported.
                    if (ResolvedProfile != null)
                    {
                        if (ResolvedProfile.Stats == null || ResolvedProfile.Stats < task.Stats)
                        {
                            ResolvedProfile = null;
                        }
                    }
                },
                OnSavedGameOpened);
            yield return new WaitUntil(() => Loaded);
        }

        // Save profile
        if (CurrentProfile != null && CurrentProfile.Metadata.IsOpen)
        {
            LogCloudString(string.Format("CloudSaveManager.Save checking stats: current {0} > profile {1}", task.Stats, CurrentProfile.Stats));
            // Writes when the cloud copy has no usable stats or the task's stats rank above it;
            // equal stats write nothing and report nothing.
            if (CurrentProfile.Stats == null || task.Stats > CurrentProfile.Stats)
            {
                // Waits until the frame has finished rendering, so ReadPixels in GetScreenshot
                // captures a complete screen.
                yield return new WaitForEndOfFrame();

                SavedGameMetadataUpdate.Builder metadataBuilder = new SavedGameMetadataUpdate.Builder();
                // ProfileTimestamp is non-null here because CurrentProfile is only set in
                // UpdateProfileMetadata, which fills it. The played time is the first-seen time
                // plus whole seconds since the app started: 1h plus a realtimeSinceStartup of 90.7
                // gives 1h 1m 30s.
                metadataBuilder = metadataBuilder.WithUpdatedDescription(task.Description)
                .WithUpdatedPlayedTime(ProfileTimestamp.Value.Add(new TimeSpan(0, 0, (int)Time.realtimeSinceStartup)))
                .WithUpdatedPngCoverImage(GetScreenshot());

                bool dataWritten = false;
                SavedGameMetadataUpdate updatedMetadata = metadataBuilder.Build();
                byte[] binaryData = System.Text.Encoding.UTF8.GetBytes(task.Profile);
                LogCloudString(string.Format("CloudSaveManager.Save committing: {0} {1} SIZE: {2}", CurrentProfile.Metadata.Description,
                    (CurrentProfile.Metadata.IsOpen ? " (open)" : " (closed)"), binaryData.Length));
                savedGameClient.CommitUpdate(CurrentProfile.Metadata, updatedMetadata, binaryData,
                    (SavedGameRequestStatus status, ISavedGameMetadata game) =>
                    {
                        LogCloudString("CloudSaveManager.OnSavedGameWritten status: " + status);
                        if (status == SavedGameRequestStatus.Success)
                        {
                            UpdateProfileMetadata(game);
                            // Caches what was just written, so the next task compares against it.
                            CurrentProfile.SetData(binaryData);
                        }

                        dataWritten = true;
                    });
                yield return new WaitUntil(() => dataWritten);
            }
            else if (CurrentProfile.Stats != null && task.Stats < CurrentProfile.Stats)
            {
                LogCloudString("CloudSaveManager.Save firing OnCloudConflictResolved");
                if (OnCloudConflictResolved != null)
                {
                    OnCloudConflictResolved(CurrentProfile.Profile);
                }
            }
        }

        // Finished whether the task wrote, reported or failed to open, and the next queued task
        // then starts.
        task.CurrentState = SaveTask.State.Finished;
        ExecuteNextTask();
    }

    /// <summary>
    /// For example, a screen 1080 wide gives 1080 * 800 / 450 = 1920 rows, read from the
    /// bottom-left corner. The texture is destroyed once it has been encoded.
    /// </summary>
    byte[] GetScreenshot()
    {
        // The screen's full width at a 450 by 800 aspect.
        int width = Screen.width, height = Screen.width * 800 / 450;
        Texture2D screenShot = new Texture2D(width, height);
        screenShot.ReadPixels(new Rect(0, 0, width, height), 0, 0, false);
        byte[] png = screenShot.EncodeToPNG();
        Destroy(screenShot);
        return png;
    }

    string GetFilename()
    {
        return Filename;
    }

    #endregion
}
