/*
 * Plays songs end to end through EngineHost against the ServerStandIn server, and checks score,
 * stars, XP and coins both on the server's device record and in PlayerInfo. Each test logs a
 * device in and walks the menus to a song with PickSong; Song may then swap in a generated MIDI
 * file. The test builds the Game scene by hand with Scene and plays it with Tap and PlayAll, which
 * put touches at the notes' screen positions once a group reaches the line. Static game state
 * outlives a test, so the constructor resets it. Silent and Address redirect the game's server
 * address to show how commits behave when no answer comes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using ServerStandIn;
using UnityEngine;
using Xunit;

public class PlayTests : GameTest
{
    /// <summary>
    /// Scene, song, difficulty and popup are all static, and without this reset they would carry
    /// over from the previous test.
    /// </summary>
    public PlayTests()
    {
        // As a fresh launch has them.
        LayoutController.PreviousScene = LayoutController.CurrentScene = SceneState.StartUp;
        PlayTimeData.MP3FilePathToPlay = string.Empty;
        PlayTimeData.DifficultyLevel = DifficultyLevel.Medium;
        PlayTimeData.CurrentSong = new SongNode(Language.GetSentence(Sentence.Welcome), string.Empty);
        // Clearing the popup name keeps waits on it from matching a popup left by another test.
        global::Popup.Name = null;
    }

    static void Address(string address)
    {
        // Sets the private static base URL of WWWNetworking through reflection, so later requests
        // go to the given address.
        typeof(WWWNetworking).GetField("BaseURL", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, address);
    }

    /// <summary>
    /// The server's record of the seeded device, read to see what the game committed.
    /// </summary>
    Player Sara { get { return Server.Devices["seed-device-sara"]; } }

    // A server that takes the connection and never answers, as the game's address.
    static TcpListener Silent()
    {
        // Port 0 lets the system pick the port, which is read back for the URL. The caller stops
        // the listener when done.
        TcpListener silent = new TcpListener(IPAddress.Loopback, 0);
        silent.Start();
        Address("http://127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port + "/v1/");
        return silent;
    }

    // Sara logged in, the song book loaded and the song picked as the song book's popups leave it.
    void PickSong(int id, DifficultyLevel level)
    {
        // Set before StartUp so the login uses Sara's seeded device.
        EngineHost.DeviceId = "seed-device-sara";
        StartUp();
        LoadManager loader = MonoBehaviourSingleton<LoadManager>.Instance;
        loader.LoadSongBookContent();
        // The song book must be loaded before SearchSongByID can find the song.
        Assert.True(Run(() => loader.IsLoaded_SongBook));
        LayoutController.LoadNewScene(SceneState.MainMenu);
        LayoutController.PreviousScene = SceneState.MainMenu;
        LayoutController.LoadNewScene(SceneState.SongMenu);
        PlayTimeData.SongID = id;
        PlayTimeData.CurrentSong = MonoBehaviourSingleton<Contents>.Instance.SearchSongByID(id);
        PlayTimeData.DifficultyLevel = level;
        // The MIDI comes from the files beside the test assembly, and Song can replace this path
        // afterwards.
        PlayTimeData.MidiFilePathToPlay = Path.Combine(AppContext.BaseDirectory, "files", "song" + id + ".mid");
        // Only song 2 gets a backing track; an empty path means none.
        PlayTimeData.MP3FilePathToPlay = id == 2 ? Path.Combine(AppContext.BaseDirectory, "files", "song2.mp3") : string.Empty;
    }

    // The Game (or Tutorial) scene's objects and the prefabs and popups they load.
    internal static MidiPlayer Scene()
    {
        EngineHost.Build<NotePlayer>(EngineHost.CreatePrefab("Prefabs/NotePlayer"));
        EngineHost.CreatePrefab("Prefabs/NotePlayerGroup").AddComponent<NotePlayerGroup>();
        EngineHost.CreatePrefab("Prefabs/BackgroundElement").AddComponent<SpriteRenderer>();
        GameObject light = EngineHost.CreatePrefab("Prefabs/NoteLight");
        light.AddComponent<SpriteRenderer>();
        light.AddComponent<NoteLight>();
        GameObject destroy = EngineHost.CreatePrefab("Prefabs/NoteDestroy");
        destroy.AddComponent<SpriteRenderer>();
        destroy.AddComponent<SpriteAnim>().sprites = new Sprite[4];
        // Resetting both pools drops objects left by a previous test's scene that would otherwise
        // be handed out again.
        TObjectPool<NotePlayer>.Instance.Reset();
        TObjectPool<NotePlayerGroup>.Instance.Reset();
        // Gives the result screen's difficulty node its three stars, which
        // Stars(ResultScreenPopup) later counts.
        Stars(Popup<ResultScreenPopup>("ResultScreen_rtl").difficulty);
        DifficultyBoard board = Popup<DifficultyPopup>("Difficulty").difficultyBoard;
        // Fills the difficulty popup's board with three nodes, each given three stars.
        for (int i = 0; i < 3; i++)
            Stars(board.nodes[i] = EngineHost.Build<DifficultyNode>(new GameObject("Node")));
        Popup<PauseMenu>("PauseMenu");
        Popup<TryToSubmitPopup>("TryToSubmitPopup");
        Popup<LoadingPopup>("Loading");
        Popup<ErrorPopUp>("ErrorPopup");

        EngineHost.Build<Camera>(new GameObject("Main Camera"));
        EngineHost.Build<TempoUtility>(new GameObject("TempoUtility"));
        GameObject go = new GameObject("MidiPlayer");
        // The MidiPlayer object stays inactive until its Blackhole child and the player component
        // are both in place, and only then is activated.
        go.SetActive(false);
        new GameObject("Blackhole").transform.SetParent(go.transform, false);
        MidiPlayer player = EngineHost.Build<MidiPlayer>(go);
        go.SetActive(true);
        PlayTimeHint hint = EngineHost.Build<PlayTimeHint>(new GameObject("PlayTimeHint"));
        RectTransform pause = hint.pauseBtn.AddComponent<RectTransform>();
        pause.position = new Vector3(1240, 680, 0);
        pause.sizeDelta = new Vector2(60, 60);
        GameObject bar = new GameObject("GameProgressBar");
        // Creates the progress bar's Image and head children before the GameProgressBar is added.
        foreach (string part in new[] { "Image", "head" })
            new GameObject(part).AddComponent<RectTransform>().SetParent(bar.transform, false);
        bar.AddComponent<GameProgressBar>();
        EngineHost.Build<GameBackground>(new GameObject("GameBackground"));
        return player;
    }

    static void Stars(DifficultyNode node)
    {
        for (int i = 0; i < 3; i++)
        {
            // Each star sits under the node's transform with a scaling and a translate animation.
            node.stars[i] = new GameObject("Star");
            node.stars[i].transform.SetParent(node.transform, false);
            node.stars[i].AddComponent<ScalingAnim>();
            node.stars[i].AddComponent<TranslateAnim>();
        }
    }

    static List<NotePlayer> Notes(NotePlayerGroup group)
    {
        List<NotePlayer> notes = new List<NotePlayer>();
        // Only children whose sprite renderer is still enabled count as unplayed notes.
        for (int i = 0; i < group.transform.childCount; i++)
            if (group.transform.GetChild(i).GetComponent<NotePlayer>().spriteRenderer.enabled)
                notes.Add(group.transform.GetChild(i).GetComponent<NotePlayer>());
        return notes;
    }

    // A finger on each of the first group's unplayed notes (or the first `count`) for one frame.
    static void Tap(MidiPlayer player, int count = 9)
    {
        // Each note's world position goes through the main camera to a screen point, giving one
        // Began touch per note. The default count of 9 covers every group these songs hold.
        EngineHost.SetTouches(Notes(player.FirstNotePlayerGroup).Take(count)
            .Select(n => new Touch { phase = TouchPhase.Began, position = Camera.main.WorldToScreenPoint(n.transform.position) }).ToArray());
        EngineHost.Frame();
        // Clearing the touches after one frame makes each tap begin only once.
        EngineHost.SetTouches();
    }

    static bool Below(MidiPlayer player, float y)
    {
        // Returns false while there is no group, so a wait on it holds until one exists.
        return player.FirstNotePlayerGroup != null && player.FirstNotePlayerGroup.transform.position.y <= y;
    }

    // Touches every group as it reaches the line, until the song ends.
    internal static void PlayAll(MidiPlayer player)
    {
        // Allows at most 100 taps. Each round waits for the game to finish, or for the first group
        // to reach the line with touches allowed. The loop stops once the game has finished or a
        // wait fails.
        for (int i = 0; i < 100 && Run(() => player.GameFinished || Below(player, Constants.GameLineYPosition) && player.AllowTouch) && !player.GameFinished; i++)
            Tap(player);
    }

    internal static ResultScreenPopup Result()
    {
        // Waits for the result popup by name, then runs one frame before reading its component.
        Assert.True(Run(() => global::Popup.Name == "ResultScreen_rtl"));
        EngineHost.Frame();
        return global::Popup.CurrentPopup.GetComponent<ResultScreenPopup>();
    }

    static int Stars(ResultScreenPopup result)
    {
        // Counts the active objects among the result's three stars.
        return Enumerable.Range(0, 3).Count(i => result.difficulty.GetStar(i).activeSelf);
    }

    [Fact]
    public void SongPlayedOnEveryNoteCommitsStarsScoreXpAndCoins()
    {
        PickSong(1, DifficultyLevel.Hard);
        MidiPlayer player = Scene();
        PlayAll(player);
        ResultScreenPopup result = Result();
        // Any error the engine host recorded fails the test, with all of the errors in the
        // message.
        Assert.True(EngineHost.Errors.Count == 0, string.Join("\n", EngineHost.Errors));
        // 12 groups, the chord of three on Hard: 8 x 2 and 6 at x1, then 3 x 4 at x2; 34 of 38 is over 0.8.
        Assert.Equal("34", result.score.text);
        Assert.Equal(3, Stars(result));
        // ScoreSystem's star count agrees with what the result screen shows.
        Assert.Equal(ScoreSystem.Stars, Stars(result));
        // The server stored three stars at index 2 of song 1's record.
        Assert.Equal(3, Sara.Songs[1].Stars[2]);
        // 120 XP for three new stars and 2 for the x2 tier; 5 coins a star.
        Assert.Equal(700 + 122, Sara.Xp);
        // 500 coins plus 5 for each of three stars makes 515, on the server and in PlayerInfo
        // alike.
        Assert.Equal(515, Sara.Gold);
        Assert.Equal(515, PlayerInfo.Gold);
        // The client's XP matches the server's 700 + 122.
        Assert.Equal(822, PlayerInfo.Xp);
    }

    [Fact]
    public void SongLeftUntouchedOfflineEndsAtOnceWithOneStarAndMisses()
    {
        PickSong(2, DifficultyLevel.Medium);
        // Goes offline before the scene is built, so the finished song is never committed.
        PlayerInfo.SetOffline();
        MidiPlayer player = Scene();
        // With no touches every note falls past the bottom, and the game finishes without a tap.
        Assert.True(Run(() => player.GameFinished));
        Assert.Equal("ResultScreen_rtl", global::Popup.Name);
        ResultScreenPopup result = Result();
        Assert.Equal(1, Stars(result));
        Assert.Equal("1", result.score.text);
        // 9 single notes and 3 chords held to 2 notes on Medium, all fallen past the bottom.
        Assert.Equal(0, ScoreSystem.TotalCorrectPlayedCount);
        // 9 + 3 x 2 = 15 missed notes.
        Assert.Equal(15, ScoreSystem.TotalMissedPlayedCount);
        // Nothing reached the server: no play was counted and XP is still 700.
        Assert.Equal(0, Sara.Songs[2].Plays);
        Assert.Equal(700, Sara.Xp);
        // Nothing waits for the server offline; played again, the backing track is scheduled anew.
        EngineHost.Frames(31 * 60);
        Assert.Equal("ResultScreen_rtl", global::Popup.Name);
        // Reset replays the song, and a frame later the backing track is playing again.
        player.Reset();
        EngineHost.Frame();
        Assert.True(player.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void EarlyLateAndPartChordTouchesAndTheNoteLightPool()
    {
        PickSong(1, DifficultyLevel.Hard);
        MidiPlayer player = Scene();
        // The hint is where early and late taps show their advice.
        PlayTimeHint hint = ScoreSystem.GamePlayTimeHint;
        // Tapping while the first group is still down to y = 6 brings the play-slower hint.
        Assert.True(Run(() => Below(player, 6f)));
        Tap(player);
        Assert.Equal(NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.PlaySlower)), hint.label.text);
        // Tapping the next group at y = 2.1 brings the play-faster hint.
        Assert.True(Run(() => Below(player, 2.1f)));
        Tap(player);
        Assert.Equal(NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.PlayFaster)), hint.label.text);
        // Both taps count as misses and score nothing.
        Assert.Equal(0, ScoreSystem.Score);
        Assert.Equal(2, ScoreSystem.TotalMissedPlayedCount);

        Assert.True(Run(() => Below(player, Constants.GameLineYPosition)));
        EngineHost.Frame();
        // The first note's light is taken before the tap plays it.
        NoteLight light = Notes(player.FirstNotePlayerGroup)[0].Light;
        Tap(player);
        // The light must turn off within a limit of 40.
        Assert.True(Run(() => !light.Enabled, 40));
        // Five more single groups are played at the line, making six played after the two misses.
        for (int i = 0; i < 5; i++)
        {
            Assert.True(Run(() => Below(player, Constants.GameLineYPosition)));
            Tap(player);
        }
        // The chord's three notes: one touch plays one note and adds no score until the others follow.
        Assert.True(Run(() => Below(player, Constants.GameLineYPosition)));
        NotePlayerGroup chord = player.FirstNotePlayerGroup;
        Tap(player, 1);
        Assert.Same(chord, player.FirstNotePlayerGroup);
        // Six single notes at 2 points each make 12, and the chord's first note adds nothing yet.
        Assert.Equal(12, ScoreSystem.Score);
        // The default count taps the chord's other two notes. All three notes at 2 points add 6,
        // making 18.
        Tap(player);
        Assert.NotSame(chord, player.FirstNotePlayerGroup);
        Assert.Equal(18, ScoreSystem.Score);
        PlayAll(player);
        // The light taken earlier is back in the player's pool, and the pool holds between one and
        // five lights.
        Assert.Contains(light, player.LightList);
        Assert.InRange(player.LightList.Count, 1, 5);
        Assert.True(EngineHost.Errors.Count == 0, string.Join("\n", EngineHost.Errors));
    }

    // The song to play: `count` groups a half beat apart, each of the notes given raised by i % 12.
    static void Song(int count, params int[] notes)
    {
        List<byte> track = new List<byte>();
        // Only the first note of each group after the first carries the two-byte half-beat delta.
        // The other notes follow at delta 0, so they sound together, each as a full note-on with
        // velocity 100.
        for (int i = 0; i < count; i++)
            for (int n = 0; n < notes.Length; n++)
                track.AddRange(i > 0 && n == 0 ? new byte[] { 0x81, 0x70, 0x90, (byte)(notes[n] + i % 12), 100 } : new byte[] { 0, 0x90, (byte)(notes[n] + i % 12), 100 });
        track.AddRange(new byte[] { 0, 0xFF, 0x2F, 0 });
        // Builds a single-track header and chunk. The track's length fills only the low two bytes
        // of its length field, so the track must stay under 65536 bytes.
        byte[] head = { 0x4D, 0x54, 0x68, 0x64, 0, 0, 0, 6, 0, 0, 0, 1, 0x01, 0xE0, 0x4D, 0x54, 0x72, 0x6B, 0, 0, (byte)(track.Count >> 8), (byte)track.Count };
        // Written as long.mid in persistent data, replacing the path PickSong set, so Song must
        // follow PickSong.
        PlayTimeData.MidiFilePathToPlay = Path.Combine(Application.persistentDataPath, "long.mid");
        File.WriteAllBytes(PlayTimeData.MidiFilePathToPlay, head.Concat(track).ToArray());
    }

    [Fact]
    public void ComboTiersRaiseTheMultiplierAndEachTierGivesXp()
    {
        PickSong(1, DifficultyLevel.Easy);
        // Seventy single notes replace song 1, played on Easy.
        Song(70, 60);
        MidiPlayer player = Scene();
        PlayAll(player);
        Result();
        // x1 for 9 notes, x2 for 15, x3 for 15, x4 for 30, x5 from the 70th: 2 points a note.
        Assert.Equal(18 + 60 + 90 + 240 + 10, ScoreSystem.Score);
        // 2 + 5 + 10 + 20 XP for the tiers and 10 for the new record; Easy already had three stars.
        Assert.Equal(700 + 47, Sara.Xp);
        // No new stars means no coins, so gold stays at 500.
        Assert.Equal(500, Sara.Gold);
    }

    [Fact]
    public void GroupTakenAgainFromThePoolHoldsOnlyItsOwnNotes()
    {
        PickSong(1, DifficultyLevel.Medium);
        // Fourteen groups of two notes, 60 and 64, each raised by i % 12.
        Song(14, 60, 64);
        MidiPlayer player = Scene();
        for (int i = 0; i < 14; i++)
        {
            Assert.True(Run(() => Below(player, Constants.GameLineYPosition) && player.AllowTouch));
            // A group taken again from the pool holds exactly its own two notes, with none left
            // over from an earlier use.
            Assert.Equal(2, player.FirstNotePlayerGroup.transform.childCount);
            Tap(player);
        }
    }

    [Fact]
    public void PauseStopsTheNotesAndTheMenuResumesRestartsAndExits()
    {
        PickSong(1, DifficultyLevel.Hard);
        MidiPlayer player = Scene();
        // Pauses once the first group has come down to y = 9.
        Assert.True(Run(() => Below(player, 9f)));
        ScoreSystem.GamePlayTimeHint.OnPauseButtonClick();
        float y = player.FirstNotePlayerGroup.transform.position.y;
        int ticks = TempoUtility.Instance.TicksCount;
        // During 120 paused frames neither the notes nor the tempo ticks move.
        EngineHost.Frames(120);
        Assert.Equal("PauseMenu", global::Popup.Name);
        Assert.Equal(y, player.FirstNotePlayerGroup.transform.position.y);
        Assert.Equal(ticks, TempoUtility.Instance.TicksCount);
        // Resume goes on a second later, and the ticks run at 120 BPM x 480 PPQ: 480 in half a second.
        global::Popup.CurrentPopup.GetComponent<PauseMenu>().OnResume();
        // Fifty frames after resume still fall inside the one-second wait, so nothing has moved;
        // within 20 more frames the notes fall.
        EngineHost.Frames(50);
        Assert.Equal(y, player.FirstNotePlayerGroup.transform.position.y);
        Assert.True(Run(() => player.FirstNotePlayerGroup.transform.position.y < y, 20));
        ticks = TempoUtility.Instance.TicksCount;
        // Thirty frames are half a second, which should give 480 ticks with 10 either way allowed.
        EngineHost.Frames(30);
        Assert.InRange(TempoUtility.Instance.TicksCount - ticks, 470, 490);

        ScoreSystem.GamePlayTimeHint.OnPauseButtonClick();
        EngineHost.Frame();
        // Restart goes through the difficulty popup, and picking Easy loads the Game scene again
        // with that difficulty.
        global::Popup.CurrentPopup.GetComponent<PauseMenu>().OnRestart();
        Assert.Equal("Difficulty", global::Popup.Name);
        global::Popup.CurrentPopup.GetComponent<DifficultyPopup>().OnClick((int)DifficultyLevel.Easy);
        Assert.True(Run(() => EngineHost.LoadedScene == "Game"));
        Assert.Equal(DifficultyLevel.Easy, PlayTimeData.DifficultyLevel);

        // The reloaded scene's objects are built again by hand.
        player = Scene();
        EngineHost.Frame();
        ScoreSystem.GamePlayTimeHint.OnPauseButtonClick();
        EngineHost.Frame();
        // Exit to menu loads the song book.
        global::Popup.CurrentPopup.GetComponent<PauseMenu>().OnExitToMenu();
        Assert.True(Run(() => EngineHost.LoadedScene == "SongBook"));
        Assert.True(EngineHost.Errors.Count == 0, string.Join("\n", EngineHost.Errors));
    }

    [Fact]
    public void CommitWithNoAnswerOffersToSubmitAgainAfterThirtySeconds()
    {
        PickSong(1, DifficultyLevel.Hard);
        MidiPlayer player = Scene();
        // The server address now points at a listener that never answers, so the commit at the end
        // of the song waits.
        TcpListener silent = Silent();
        PlayAll(player);
        Assert.True(player.GameFinished);
        // There is no offer to submit again after 29 seconds, but it appears within the next 120
        // frames, by 30 seconds.
        EngineHost.Frames(29 * 60);
        Assert.NotEqual("TryToSubmitPopup", global::Popup.Name);
        Assert.True(Run(() => global::Popup.Name == "TryToSubmitPopup", 120));
        // Puts the real address back, so trying again reaches the server and the result shows with
        // the stars committed.
        Address(Constants.FinalAddress);
        global::Popup.CurrentPopup.GetComponent<TryToSubmitPopup>().OnTryAgain();
        Assert.Equal(3, Stars(Result()));
        Assert.Equal(3, Sara.Songs[1].Stars[2]);
        silent.Stop();
    }

    [Fact]
    public void AnswerAfterLeavingTheFinishedSongShowsNothing()
    {
        PickSong(1, DifficultyLevel.Hard);
        MidiPlayer player = Scene();
        TcpListener silent = Silent();
        PlayAll(player);
        ScoreSystem.GamePlayTimeHint.OnPauseButtonClick();
        // Leaves for the song book while the commit is still waiting.
        global::Popup.CurrentPopup.GetComponent<PauseMenu>().OnExitToMenu();
        Assert.True(Run(() => EngineHost.LoadedScene == "SongBook"));
        Address(Constants.FinalAddress);
        // Stopping the silent listener ends the waiting connection.
        silent.Stop();
        // The commit fails once the song is left: its cleared score is not sent again, nor shown over the song book.
        Assert.False(Run(() => global::Popup.Name != "Loading", 600));
        Assert.Equal(4, Sara.Songs[1].Plays);
    }

    [Fact]
    public void TutorialPlayedThroughSetsStepThree()
    {
        Popup<NicknamePopup>("NickName");
        StartUp();
        // Step 1 sends the game to the Tutorial scene.
        MonoBehaviourSingleton<LoadManager>.Instance.CheckUserStep(1);
        Assert.True(Run(() => EngineHost.LoadedScene == "Tutorial"));
        MidiPlayer player = Scene();
        // The Tutorial object is added after the scene, with a fade on its message.
        Tutorial tutorial = EngineHost.Build<Tutorial>(new GameObject("Tutorial"));
        tutorial.message.gameObject.AddComponent<FadeAnim>();
        Popup<AchievementReachedPopup>("AchievementReachedPopup");
        PlayAll(player);
        // The three stars reach the first star achievement, shown before the result.
        Assert.True(Run(() => global::Popup.Name == "AchievementReachedPopup"));
        EngineHost.Frame();
        // Clicking Next on the achievement lets the result screen follow.
        global::Popup.CurrentPopup.GetComponent<AchievementReachedPopup>().achievmentObject.OnNextClick();
        ResultScreenPopup result = Result();
        // After the tutorial, the result's new-song button reads Continue.
        Assert.Equal(NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.Continue)), result.NewSong.text);
        Assert.Equal(3, Stars(result));
        // The device this test runs on, not Sara's, reaches step 3.
        Assert.Equal(3, Server.Devices[SystemInfo.deviceUniqueIdentifier].Step);
        // 40 a star and 10 for the tutorial, 2 for the x2 tier.
        Assert.Equal(132, Server.Devices[SystemInfo.deviceUniqueIdentifier].Xp);
        // Played again: committed and shown again, with the note sounds loaded anew in place of the old.
        Func<int> notes = () => MonoBehaviourSingleton<SoundManager>.Instance.GetComponents<AudioSource>().Count(a => a.clip.name.Contains("Notes/"));
        int sources = notes();
        player.Reset();
        // Clearing the popup name makes Result wait for the replay's own result screen.
        global::Popup.Name = null;
        PlayAll(player);
        Result();
        // A second full play adds the same 132, making 264.
        Assert.Equal(264, Server.Devices[SystemInfo.deviceUniqueIdentifier].Xp);
        // The count of note sources is unchanged, so the reloaded sounds replace the old ones.
        Assert.Equal(sources, notes());
        Assert.True(EngineHost.Errors.Count == 0, string.Join("\n", EngineHost.Errors));
    }
}
