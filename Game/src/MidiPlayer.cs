/*
 * Runs one play session of a MIDI song. Awake loads the MIDI events (plus an MP3 melody in Harmony
 * mode), places the camera and the hit line, and converts note speed to the song's tempo. While
 * the session is enabled, each Update turns every event whose tick has been reached into a
 * NotePlayerGroup and adds it to a queue. The group at index 0 is highlighted, can slow or stop
 * the tempo in Challenge mode, and is played by touches in CheckTouch. When no events or groups
 * remain, EndGame scores the session and, unless offline, commits it to the server with a shared
 * retry counter. The network callbacks then converge on DeployServerInfo, which shows either an
 * achievement popup or the result screen.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;
using NBidi;

class MidiPlayer : MonoBehaviourInstance<MidiPlayer>
{

    #region inspector
    /// <summary>
    /// Initialize rescales this by the song tempo as BeatsPerMinute * NoteSpeed / 60, so the
    /// default 5 at 120 BPM becomes 10.
    /// </summary>
    [Range(1, 100)]
    public float NoteSpeed = 5;           // 노트 스피드
    /// <summary>
    /// In Challenge mode it is subtracted from the front group's y before comparing with
    /// StartSlowDown, so the tempo scale reaches zero when the group's y equals StopRange.
    /// </summary>
    [Range(1, 100)]
    public float StopRange = 1;
    /// <summary>
    /// SetStartSlowDown overwrites this at startup, choosing either the game line or 2.
    /// </summary>
    [Range(0, 10)]
    public float StartSlowDown = 8;       // 느려지기 시작하는 y값
    /// <summary>
    /// Initialize sets this to the spawn height; it divides the front group's distance in the
    /// Challenge tempo-scale formula.
    /// </summary>
    [Range(1, 100)]
    public float SlowDownDivision = 20;   // 슬로 다운 처리의 나누기 값
    [Range(1, 10)]
    public float NotePitchValue = 3.9f;   // 음악의 빠르기에 따라 다운되는 음의 증가량을 저장함.
    [Range(1, 10)]
    public float validInnerTouchRadius = 0.8f;
    [Range(1, 10)]
    public float validOuterTouchRadius = 1.3f;
    /// <summary>
    /// Newly instantiated pooled NoteLight and NoteDestroy objects are parented under these two
    /// groups.
    /// </summary>
    public GameObject noteLightGroup;
    public GameObject noteDestroyAnimGroup;
    #endregion
    #region private member
    MidiFile file;
    /// <summary>
    /// Pending MIDI events, consumed strictly from index 0 by Update; Reset refills the list from
    /// the file.
    /// </summary>
    List<MidiEvent> events = new List<MidiEvent>();
    /// <summary>
    /// On-screen groups in spawn order; index 0 is the group the player must play next, and it is
    /// removed when fully played, auto-played, or (in Harmony mode) once it falls below the screen
    /// bottom.
    /// </summary>
    List<NotePlayerGroup> notePlayerGroups = new List<NotePlayerGroup>();
    AudioSource melodySource;
    AudioClip melodyClip;
    NotePlayerGroup lastNotePlayerGroup;
    bool gameFinished=false;
    bool firstUpdate = true;
    float startTime = 0;
    /// <summary>
    /// Seconds a group needs to travel from the spawn height to the game line; Update uses it to
    /// schedule the melody.
    /// </summary>
    float harmonyStartDelay;
    /// <summary>
    /// Pause countdown; while the session is disabled and not finished, Update decrements it and
    /// resumes play when it reaches zero.
    /// </summary>
    float maxTimeToWait = 0;
    /// <summary>
    /// Gates the per-frame game loop in Update; cleared by Pause and EndGame.
    /// </summary>
    bool enable = false;
    /// <summary>
    /// Remaining commit attempts: SendCommitGame uses one per call, and OnFailedSetStep uses one
    /// per failed SetStep.
    /// </summary>
    int tryToCommit = Constants.CommitMaxTryCount;
    /// <summary>
    /// Seconds since the last accepted touch batch; Update adds deltaTime and CheckTouch resets it
    /// to zero.
    /// </summary>
    float passedTimeFromLastTouch;
    /// <summary>
    /// These two record the previous played group's note count and whether it was completed, so
    /// CheckTouch can drop a second touch batch that follows a chord within two frames.
    /// </summary>
    int LastPlayedGroupNoteCount = 0;
    bool LastGroupFullPlayed = false;
    /// <summary>
    /// Server reply kept from a successful normal commit so that DeployServerInfo can use it after
    /// the SetStep request finishes.
    /// </summary>
    JSONNode commitInfo;

    /// <summary>
    /// When true in Harmony mode and nothing is touched, the front group is played automatically as
    /// it reaches the game line.
    /// </summary>
    bool selfPlay = false;
    #endregion

    /// <summary>
    /// Seconds counted after the game ends while ExtraCountAllow is on; it is compared with
    /// Constants.EndGameRequestTimeOut.
    /// </summary>
    float gamefinishedExtra;
    bool extraCountAllow = false;

    public bool GameFinished { get { return gameFinished; } }
    public float ValidInnerTouchRadius { get { return validInnerTouchRadius; } }
    public float ValidOuterTouchRadius { get { return validOuterTouchRadius; } }
    /// <summary>
    /// Null when the queue is empty; Update calls CheckTouch only when the queue is non-empty, so
    /// the first read in CheckTouch finds a group.
    /// </summary>
    public NotePlayerGroup FirstNotePlayerGroup { get { return notePlayerGroups.Count > 0 ? notePlayerGroups[0] : null; } }

    /// <summary>
    /// Count of consecutive touches right of x 12.3 (TooFarRight) or left of x -1.5 (TooFarLeft);
    /// Update shows a message once either exceeds 3.
    /// </summary>
    public int TooFarRight;
    public int TooFarLeft;

    public bool AllowTouch = true;

    #region init
    public List<NoteLight> LightList = new List<NoteLight>();

    public List<SpriteAnim> DestroyAnimList = new List<SpriteAnim>();

    /// <summary>
    /// [lower, upper] y band around the game line, set in Initialize; the front group shines only
    /// while strictly inside it.
    /// </summary>
    public float[] RangeCenter = new float[2];


    /// <summary>
    /// When true, Challenge-mode tempo halts completely once the front group reaches StartSlowDown.
    /// </summary>
    public bool StopAtSlowDownStart = false;
    /// <summary>
    /// Treats the list as a rotating pool: only the head is checked, and if it is disabled it is
    /// re-enabled and moved to the tail; otherwise a new NoteLight is instantiated and appended.
    /// </summary>
    public NoteLight GetLight()
    {
        if ( LightList.Count > 0 && LightList[0].Enabled == false)
        {
            var pooled = LightList[0];
            LightList.RemoveAt(0);
            pooled.Enabled = true;
            LightList.Add(pooled); // 재할당
            return pooled;
        }
        else
        {
            var prefab = ResourcesManager.InstantiateFromPrefab("NoteLight");
            var note = prefab.GetComponent<NoteLight>();
            note.transform.parent = noteLightGroup.transform;
            LightList.Add(note);
            return note;
        }
    }

    /// <summary>
    /// Uses the same rotating scheme as GetLight; both a recycled anim and a new one are Reset
    /// before being returned.
    /// </summary>
    public SpriteAnim GetNoteDestroyAnim()
    {
        if( DestroyAnimList.Count > 0 && DestroyAnimList[0].Enabled == false)
        {
            var pooled = DestroyAnimList[0];
            pooled.Reset(); // 애니 초기화
            DestroyAnimList.RemoveAt(0);
            DestroyAnimList.Add(pooled); // 재할당
            return pooled;
        }
        else
        {
            var prefab = ResourcesManager.InstantiateFromPrefab("NoteDestroy");
            var note = prefab.GetComponent<SpriteAnim>();
            note.Reset();
            note.transform.parent = noteDestroyAnimGroup.transform;
            DestroyAnimList.Add(note);
            return note;
        }
    }
    /// <summary>
    /// Harmony mode always uses the game line. Otherwise, after StartUp the first call sets the
    /// game line and turns the stop on, and the next call turns it off and uses y = 2. Repeated
    /// calls therefore alternate between the two settings.
    /// </summary>
    public void SetStartSlowDown()
    {
        // 기본 설정
        if (PlayTimeData.PlayType == PlayType.Harmony)
        {
            StartSlowDown = Constants.GameLineYPosition;
        }
        else
        {
            if (LayoutController.PreviousScene == SceneState.StartUp
                && !StopAtSlowDownStart)
            {
                StartSlowDown = Constants.GameLineYPosition;
                StopAtSlowDownStart = true;
            }
            else
            {
                StopAtSlowDownStart = false;
                StartSlowDown = 2; // 원래 속도로
            }
        }
    }


    /// <summary>
    /// Restarts the song: it restores all events from the file, destroys the live groups, clears
    /// score, tempo and pools, and hides pooled lights and anims. It relies on Initialize having
    /// already set file and, in Harmony mode, melodySource.
    /// </summary>
    public void Reset()
    {
        int i = 0;
        events.Clear();
        // Re-copying from file brings back the events that Update has already consumed.
        events.AddRange(file.Events);

        for(i=0; i<notePlayerGroups.Count;i++ )
        {
            if( notePlayerGroups[i] != null)
            {
                notePlayerGroups[i].Clear();
                DestroyImmediate(notePlayerGroups[i].gameObject);
            }
        }
        notePlayerGroups.Clear();
        lastNotePlayerGroup = null;
        firstUpdate = true;
        startTime = 0;
        gameFinished = false;
        tryToCommit = Constants.CommitMaxTryCount;
        NoApplyForLateAnswer = false;
        SetStepTurn = false;
        maxTimeToWait =0;
        // melodySource exists only in Harmony mode, so the play type is checked before it is
        // touched.
        if (PlayTimeData.PlayType == PlayType.Harmony
            && melodySource.clip != null)
        {
            melodySource.Stop();
        }
        ScoreSystem.Reset();
        TempoUtility.Instance.ResetFactory();
        TObjectPool<NotePlayer>.Instance.Clear();
        TObjectPool<NotePlayerGroup>.Instance.Clear();
        if (PlayTimeData.PlayType == PlayType.Harmony)
        {
            melodySource.clip = null;
            // With soundLoaded false, Update again waits for the clip, reassigns it from
            // melodyClip and reschedules it with harmonyStartDelay.
            soundLoaded = false;
        }
        TObjectPool<NotePlayer>.Instance.Reserve(30);
        TObjectPool<NotePlayerGroup>.Instance.Reserve(10);
        TempoUtility.Instance.SetActive(true);
        enable = true;
        maxTimeToWait = 0;

        for(i=0;i<DestroyAnimList.Count;i++)
        {
            DestroyAnimList[i].Reset();
        }

        for(i=0;i<LightList.Count;i++)
        {
            LightList[i].Enabled = false;
        }
    }

    // 음 미리 로드 - GC 방지 노력의 일환
    void PreLoadNotes()
    {
        int minNoteID = 0;
        int maxNoteID = 0;
        int preLoadEventCnt = events.Count > 200 ? 200 : events.Count;
        
        Debug.Log("EVENTS COUNT IS : " + events.Count);
        // events[0] is read without a check, so at least one event is needed; the loop then finds
        // the lowest and highest NoteID.
        minNoteID = maxNoteID = events[0].NoteID;
        for(var i = 1; i < events.Count; i++)
        {
            if(minNoteID > events[i].NoteID)
            {
                minNoteID = events[i].NoteID; 
            }

            if(maxNoteID < events[i].NoteID)
            {
                maxNoteID = events[i].NoteID;
            }
        }

        // Loads every ID in the range, including unused ones; for example, notes 60 and 64 also
        // load 61 to 63.
        for (var i = minNoteID; i <= maxNoteID; i++)
        {
            Debug.Log("NoteID  : " + i);
            MonoBehaviourSingleton<SoundManager>.Instance.LoadNoteSound(i);
        }
    }
    void Initialize()
    {
        MonoBehaviourSingleton<SoundManager>.Instance.StopSound(Sound.MainTheme);
        file = new MidiFile(PlayTimeData.MidiFilePathToPlay);

        events.AddRange(file.Events);

        #region temp code
        PlayTimeData.TotalNotesCount = events.Count;
        #endregion

        // TempoUtility needs the song's BPM and ticks per quarter; Update compares its TicksCount
        // with event times.
        TempoUtility.Instance.BeatsPerMinute = file.BeatsPerMinute;
        TempoUtility.Instance.PulsePerQuarter = file.PulsePerQuarter;

        if(LayoutController.PreviousScene == SceneState.StartUp)
        {
            LayoutController.LoadNewScene(SceneState.Tutorial, this.gameObject);
        }
        else
        {
            LayoutController.LoadNewScene(SceneState.Game, this.gameObject);
        }
        // controll if harmony play.
        if (PlayTimeData.PlayType == PlayType.Harmony)
        {
            // The AudioSource is created only in Harmony mode; Reset, Continue and Update's end
            // check read it only after the play type check or under Harmony.
            melodySource = this.gameObject.AddComponent<AudioSource>();
            WWW www = new WWW("file:///" + PlayTimeData.MP3FilePathToPlay);
            // Update polls this clip's loadState and starts the session only once it reports
            // Loaded.
            melodyClip = www.GetAudioClip(false,true,AudioType.MPEG);
        }

        Camera playCam = Camera.main;
        Vector3 worldSize = playCam.GetWorldSize() / 2;

        playCam.transform.position = new Vector3(0,worldSize.y, playCam.transform.position.z); // 방향으로 옮겨줍니다.

        Vector3 worldCenter = playCam.GetWorldCenter();

        // With half-size h and centre c, the bottom is c - h and the top is c + h; for example, a
        // height of 10 centred at 5 gives 0 and 10.
        PlayTimeData.ScreenTop = playCam.GetWorldSize().y + (worldCenter.y - worldSize.y);
        PlayTimeData.ScreenBottom = worldCenter.y - worldSize.y;


        // The game line sits at the full world height divided by 2.7; for example, a height of 10
        // puts it at about 3.70.
        Constants.GameLineYPosition = worldSize.y * 2 / 2.7f;
        RangeCenter = new float[2] { Constants.GameLineYPosition - Constants.GameCorerctHitInterval, Constants.GameLineYPosition + Constants.GameCorerctHitInterval };
        
        // This must follow the game-line assignment above, because SetStartSlowDown copies
        // GameLineYPosition.
        SetStartSlowDown();
        PlayTimeData.NoteGroupStartY = PlayTimeData.ScreenTop;
        Transform tr = transform.FindChild("Blackhole").transform;
        tr.localPosition = new Vector3(5, Constants.GameLineYPosition, tr.position.z);


        playCam.transform.position = new Vector3(5, playCam.transform.position.y, playCam.transform.position.z);

        // With this divisor the Challenge tempo scale is the group's distance above StopRange as a
        // fraction of the spawn height.
        SlowDownDivision = PlayTimeData.NoteGroupStartY;

        NoteSpeed = file.BeatsPerMinute * NoteSpeed / 60;
        // Uses the tempo-adjusted NoteSpeed from the line above, so the two lines must stay in
        // this order; Reset does not recompute either value.
        harmonyStartDelay = (PlayTimeData.NoteGroupStartY - Constants.GameLineYPosition) * TempoUtility.Instance.GetBeatsPerSecond() / (NoteSpeed * TempoUtility.Instance.NoteSpeed);
        ScoreSystem.Reset();
        TObjectPool<NotePlayer>.Instance.Reserve(30);
        TObjectPool<NotePlayerGroup>.Instance.Reserve(10);


    }
    void Awake()
    {
        // The camera scale is set before Initialize, which reads the camera's world size and
        // centre.
        CameraExtension.SetCameraScale(Camera.main);
        Initialize();
    }
    #endregion
    #region utility
    /// <summary>
    /// Works as a toggle. A running session is frozen at once; a call while already paused starts a
    /// countdown of TimeToWaitAfterPauseInGame seconds, after which Update resumes play. After the
    /// game ends, Update checks gameFinished first, so that countdown never runs.
    /// </summary>
    public void Pause()
    {
        // if game finished
        if(enable)
        {
            enable = false;
            Continue(enable);
        }
        else
        {
            maxTimeToWait = Constants.TimeToWaitAfterPauseInGame;
        }
    }
    bool soundLoaded = false;
    /// <summary>
    /// Applies one active state to every queued group, the tempo clock and, in Harmony mode, the
    /// melody.
    /// </summary>
    public void Continue(bool order)
    {
        for (int i = 0; i < notePlayerGroups.Count; i++)
        {
            notePlayerGroups[i].GetComponent<NotePlayerGroup>().SetActive(order);
        }
        TempoUtility.Instance.SetActive(order);

        if (PlayTimeData.PlayType == PlayType.Harmony 
            && melodySource.clip != null)
        {
            if (order == false)
            {
                melodySource.Pause();
            }
            else
            {
                melodySource.Play();
            }
        }
    }
    void CheckTouch()
    {
        Vector3 worldTouchPos = Vector3.zero;

        int touchCount = 0;

        // Without touches only Harmony mode acts: self-play fires the front group at the line, and
        // otherwise a group that passes the screen bottom is marked played and dropped unplayed.
        if (InputManager.IsThereAnyTouch == false)
        {
            //if self play mode
            if(PlayTimeData.PlayType == PlayType.Harmony)
            {
                if ( selfPlay == true)
                {
                    if (FirstNotePlayerGroup.transform.position.y <= Constants.GameLineYPosition)
                    {
                        FirstNotePlayerGroup.PlayHarmoney();
                        FirstNotePlayerGroup.MarkedAsPlayed();
                        notePlayerGroups.RemoveAt(0);
                    }
                    return;
                }
                
                
                if (FirstNotePlayerGroup.transform.position.y <= PlayTimeData.ScreenBottom)
                {
                    FirstNotePlayerGroup.MarkedAsPlayed();
                    notePlayerGroups.RemoveAt(0);
                }
                return;
            }
            return;
        }
        List<float> touches = new List<float>();

        // Only new touch-downs count, and touches on the pause button are skipped; only each
        // touch's world x is kept.
        for (touchCount = 0; touchCount < InputManager.TouchesCount; touchCount++)
        {
            if (InputManager.IsTouchDown(touchCount) == false)
                continue;

            worldTouchPos = InputManager.GetTouchWorldPosition(touchCount);
            if (ScoreSystem.GamePlayTimeHint != null)
            {
                Vector2 screenTouchPos = InputManager.GetTouchPosition(touchCount);
                if (ScoreSystem.GamePlayTimeHint.IsClickedOnPauseBtn(screenTouchPos))
                {
                    continue;
                }
            }
            touches.Add(worldTouchPos.x);
        }



        // Any touch inside a bound resets that counter, so in one batch a later in-bound touch
        // cancels the increment from an earlier out-of-bound one.
        for (touchCount = 0; touchCount < touches.Count; touchCount++)
        {
            if (touches[touchCount] < -1.5)
            {
                TooFarLeft += 1;
            }
            else
            {
                TooFarLeft = 0;
            }

            if (touches[touchCount] > 12.3)
            {
                TooFarRight += 1;
            }
            else
            {
                TooFarRight = 0;
            }
        }



        if (touches.Count > 0)
        {
            // A batch arriving within two frames of the previous one is ignored if the front group
            // is an untouched chord, or if the previous group was a chord that was fully played.
            if(passedTimeFromLastTouch <= Time.deltaTime*2)
            {
                if(FirstNotePlayerGroup.GetPlayableNoteCount() > 1
                    && FirstNotePlayerGroup.IsPartlyPlayed() == false)
                {
                    return;
                }
                if(LastPlayedGroupNoteCount > 1
                    && LastGroupFullPlayed == true)
                {
                    return;
                }
            }
            // Touches under 0.08 s apart only trigger a Slower message; they are still processed.
            if(passedTimeFromLastTouch < 0.08)
            {
                ScoreSystem.Message(Message.Slower);
            }
            passedTimeFromLastTouch = 0;
            // Sorting passes the x positions to Play in left-to-right order.
            touches.Sort();
            int groupNoteCount = FirstNotePlayerGroup.GetPlayableNoteCount();
            LastPlayedGroupNoteCount = groupNoteCount;

            if (FirstNotePlayerGroup.Play(touches, true) == true)
            {
                LastGroupFullPlayed = true;
                notePlayerGroups.RemoveAt(0);
            }
            else
            {
                LastGroupFullPlayed = false;
            }
            
            // A chord consumes the whole batch. Otherwise the loop below feeds the same touches to
            // following single-note groups, until the touches or the groups run out or a chord is
            // at the front.
            if (groupNoteCount > 1)
                return;


            while (touches.Count > 0
                && notePlayerGroups.Count > 0
                && FirstNotePlayerGroup.GetPlayableNoteCount() == 1)
            {
                LastPlayedGroupNoteCount = groupNoteCount;
                if (FirstNotePlayerGroup.Play(touches,false) == true)
                {
                    LastGroupFullPlayed = true;
                    notePlayerGroups.RemoveAt(0);
                }
                else
                {
                    LastGroupFullPlayed = false;
                }
                if (groupNoteCount > 1)
                    break;
            }

        }
    }
    /// <summary>
    /// Runs in three phases: waiting for sound (the melody clip in Harmony mode, immediate
    /// otherwise), the running game loop while enabled, and the stopped state that handles either
    /// the post-game timeout or the pause countdown.
    /// </summary>
    void Update()
    {
        
        if (soundLoaded == false)
        {
            if (PlayTimeData.PlayType == PlayType.Harmony)
            {
                if (melodyClip.loadState == AudioDataLoadState.Loaded)
                {
                    soundLoaded = true;
                    enable = true;
                    startTime = 0;
                    TempoUtility.Instance.SetActive(true);
                    TempoUtility.Instance.Reset();

                    if (melodySource.clip == null)
                    {
                        melodySource.clip = melodyClip;
                    }

                    // Scheduling on the DSP clock delays the melody by harmonyStartDelay, the
                    // computed travel time from spawn to the game line.
                    melodySource.PlayScheduled(AudioSettings.dspTime + harmonyStartDelay);
                }
            }
            else
            {
                soundLoaded = true;
                enable = true;
                startTime = 0;
                TempoUtility.Instance.SetActive(true);
                TempoUtility.Instance.Reset();
            }
        }
        else if(enable)
        {
            startTime += Time.deltaTime;
            passedTimeFromLastTouch += Time.deltaTime;
            if (events.Count != 0 && TempoUtility.Instance.TicksCount >= events[0].Time)
            {
                MidiEvent evt = null;
                List<int> noteIDs = new List<int>();
                // Chains events into one group while each one is within 10 ticks of the event
                // taken before it; for example, times 0, 8 and 16 form one group, but 0 and 11
                // form two.
                do
                {
                    noteIDs.Add((evt = events[0]).NoteID);
                    events.RemoveAt(0);
                    ScoreSystem.AddTotalCreatedNoteCount(1);
                } while (events.Count != 0 && Mathf.Abs(events[0].Time - evt.Time) <= 10);
                notePlayerGroups.Add(NotePlayerGroup.Create(noteIDs));
                ScoreSystem.TotalLinesCount++;
                lastNotePlayerGroup = notePlayerGroups[notePlayerGroups.Count - 1];
            }
            // game progress
            if (events.Count != 0 && notePlayerGroups.Count > 0)
            {
                FirstNotePlayerGroup.EnableGlow();
                if ( FirstNotePlayerGroup.transform.position.y > RangeCenter[0] &&
                    FirstNotePlayerGroup.transform.position.y < RangeCenter[1])
                {
                    FirstNotePlayerGroup.ActiveShine();
                }
                else
                {
                    FirstNotePlayerGroup.DeactiveShine();
                }
            }
            // if there is group.
            if (notePlayerGroups.Count != 0)
            {
                if (PlayTimeData.PlayType == PlayType.Challenge)
                {
                    float groupY = FirstNotePlayerGroup.transform.position.y;
                    if (StopAtSlowDownStart && groupY <= StartSlowDown)
                    {
                        TempoUtility.Instance.Scale = 0;
                    }
                    else
                    {
                        // Example with StopRange 1, StartSlowDown 2 and divisor 10: at y 2.5, 1.5
                        // <= 2 gives scale 0.15; at y 1 the tempo stops; at y 4, 3 > 2 keeps the
                        // scale at 1.
                        TempoUtility.Instance.Scale = groupY - StopRange <= StartSlowDown ? (groupY - StopRange) / SlowDownDivision : 1;
                    }
                }
                if (AllowTouch)
                    CheckTouch();

                #region touch error message
                if (TooFarLeft > 3)
                {
                    ScoreSystem.Message(Message.TooFarLeft);
                    // The counter is reset to 1 rather than 0, so the next message needs three
                    // more consecutive far touches.
                    TooFarLeft = 1;
                }

                if (TooFarRight > 3)
                {
                    ScoreSystem.Message(Message.TooFarRight);
                    TooFarRight = 1;
                }
                #endregion
            }
            else
            {
                TempoUtility.Instance.Scale = 1;
                // The game ends only when both the queue and the events are exhausted; Harmony
                // mode also waits until the melody has stopped playing.
                if (events.Count == 0)
                {
                    if (PlayTimeData.PlayType == PlayType.Challenge)
                    {
                        if (gameFinished == false)
                            EndGame();
                    }
                    else if (melodySource.isPlaying == false && gameFinished == false)
                    {
                        EndGame();
                    }
                    return;
                }
            }
        }
        else
        {
            if (gameFinished == true)
            {
                
                if (extraCountAllow == true)
                {
                    // Whole seconds before and after this frame are compared, so the hint is
                    // updated once per elapsed second; for example, 2.98 to 3.01 shows
                    // EndGameRequestTimeOut - 3.
                    LastWaitTime = (int)gamefinishedExtra;
                    gamefinishedExtra += Time.deltaTime;
                    currentWaitTime = (int)gamefinishedExtra;
                    
                    if( currentWaitTime > LastWaitTime)
                    {
                        ScoreSystem.GamePlayTimeHint.SetWaitTime(Constants.EndGameRequestTimeOut - currentWaitTime);
                    }

                    if (gamefinishedExtra > Constants.EndGameRequestTimeOut)
                    {
                        extraCountAllow = false;
                        // Counting stops once the timeout passes; TryAgain accepts a resend only
                        // after this point.
                        Popup.Show("TryToSubmitPopup");
                    }
                }
            }
            else if (maxTimeToWait > 0)    //pause
            {
                maxTimeToWait -= Time.deltaTime;
                if (maxTimeToWait <= 0)
                {
                    maxTimeToWait = 0;
                    enable = true;
                    Continue(enable);
                }
            }
        }
    }
    /// <summary>
    /// Setting true restarts the post-game counter from zero; setting false stops Update from
    /// counting.
    /// </summary>
    public bool ExtraCountAllow
    {
        set
        {
            extraCountAllow = value;
            if (extraCountAllow == true)
            {
                LastWaitTime = -1;
                gamefinishedExtra = (0.0f);
            }
        }
    }
    /// <summary>
    /// Picks the left-to-right or right-to-left result popup from the language direction, and
    /// passes info only when it is non-null.
    /// </summary>
    void ShowResultScreen (JSONNode info = null)
    {
        if (Language.LanguageDirection == ArrangeDirection.LeftToRight)
        {
            if (info == null)
            {
                Popup.Show("ResultScreen_ltr");
            }
            else
            {
                Popup.Show("ResultScreen_ltr", info);
            }
        }
        else
        {
            if (info == null)
            {
                Popup.Show("ResultScreen_rtl");
            }
            else
            {
                Popup.Show("ResultScreen_rtl", info);
            }
        }
    }
    void EndGame()
    {
        // These flags go first so that the next Update skips the game loop and starts counting
        // toward the request timeout.
        gameFinished = true;
        ExtraCountAllow = true;
        enable = false;
        
        ScoreSystem.CalculateAll();
        ScoreSystem.GamePlayTimeHint.ShowWaitMessage();

        if (PlayerInfo.OfflineMode == true)
        {
            ExtraCountAllow = false;
            //send game result to result screen
            ShowResultScreen(string.Empty);
        }
        else
        {
            SendCommitGame();
        }
    }
    /// <summary>
    /// Each call uses one attempt. Daily challenges first check for the end of the day. Once a
    /// SetStep step is pending, the route resends SetStep without waiting and deploys the stored
    /// reply; otherwise it performs a normal commit.
    /// </summary>
    void SendCommitGame()
    {
        tryToCommit--;

        if (LayoutController.PreviousScene == SceneState.DailyChallenge)
        {
            if (Contents.Instance.IsEndOfDay())
            {
                ExtraCountAllow = false;
                Popup.Show("ErrorPopup", Language.GetSentence(Sentence.TimeIsUp), new Action(delegate { Application.LoadLevel("DailyChallenge"); }));
                return;
            }

            NetworkRequestAPI.CommitDailyRecord(Contents.Instance.GetTodaysChallengeID(), ScoreSystem.GetScoreForCommit(), OnChallengeCommitComplete, OnChallengeCommitFailed);
        }
        else if (SetStepTurn)
        {
            NetworkRequestAPI.SetStep(Constants.Step_Registered, (info) => { }, (error) => { });
            DeployServerInfo(commitInfo);
        }
        else
        {
            NetworkRequestAPI.CommitGame(OnNormalCommitComplete, OnNormalCommitFailed);
        }
    }

    /// <summary>
    /// Resends only if no result has been applied yet and the post-game timeout has already passed,
    /// restarting the counter first.
    /// </summary>
    public void TryAgain()
    {
        if(NoApplyForLateAnswer==false 
            && gameFinished==true && gamefinishedExtra > Constants.EndGameRequestTimeOut)  //check for late answers
        {
            ExtraCountAllow = true;
            SendCommitGame();
        }
    }

    /// <summary>
    /// Once true, replies from earlier requests are ignored; it is set when a result is deployed or
    /// when retries are given up.
    /// </summary>
    public bool NoApplyForLateAnswer = false;

    private int currentWaitTime;
    private int LastWaitTime = -1;


    void OnChallengeCommitFailed(string error)
    {

        // This object compares as null once it has gone with a scene change, so callbacks arriving
        // later do nothing.
        if(this == null)
        {
            //button not availabel scene changed
            return;
        }

        if (NoApplyForLateAnswer)
        {
            return;
        }

        // The "wrong_data" error ends the attempt without retrying and sends the player back to
        // DailyChallenge.
        if (error.Equals("wrong_data"))
        {
            NoApplyForLateAnswer = true;
            ExtraCountAllow = false;
            ScoreSystem.Reset();
            Popup.Show("ErrorPopup", Language.GetSentence(Sentence.NotAllowForSubmitChallenge), new Action( delegate { Application.LoadLevel("DailyChallenge");  }) );
            return;
        }

        // SendCommitGame has already decremented the counter, so with a maximum of 3 there are
        // three sends in total: 3 to 2, then 1, then 0, and then the code gives up.
        if (tryToCommit > 0)
        {
            SendCommitGame();
        }
        else
        {
            NoApplyForLateAnswer = true;
            ExtraCountAllow = false;
            ScoreSystem.Reset();
            // An empty error is reported as no internet; any other text is reported as failing to
            // reach the server.
            if (string.IsNullOrEmpty(error))
            {
                Popup.Show("ErrorPopup", Language.GetSentence(Sentence.NoInternet), new Action(delegate { Application.LoadLevel("DailyChallenge"); }));
            }
            else
            {
                Popup.Show("ErrorPopup", Language.GetSentence(Sentence.NoServerContact), new Action(delegate { Application.LoadLevel("DailyChallenge"); }));
            }
        }
    }

    void OnChallengeCommitComplete(JSONNode info)
    {
        if (this == null)
        {
            //button not availabel scene changed
            return;
        }

        var msg = string.Empty;
        ExtraCountAllow = false;
        if (info["Msg"] != null)
            msg = info["Msg"];

        // A missing Msg leaves an empty string, which the failure handler treats like a lost
        // connection once retries run out.
        if (msg.Equals("OK") == true)
        {
            PlayerInfo.SetChallengeDone(true);
            DeployServerInfo(info);
            return;
        }

        OnChallengeCommitFailed(msg);
    }
    /// <summary>
    /// Set after a successful normal commit from StartUp; it makes any later SendCommitGame take
    /// the SetStep route.
    /// </summary>
    bool SetStepTurn = false;


    void OnNormalCommitFailed(string error)
    {

        if (this == null)
        {
            //button not availabel scene changed
            return;
        }
        if (NoApplyForLateAnswer)
        {
            return;
        }

        if (tryToCommit > 0)
        {
            SendCommitGame();
        }
        else
        {
            NoApplyForLateAnswer = true;
            ExtraCountAllow = false;
            ScoreSystem.Reset();

            // An error containing "400" or "song_file_not_found" means the song is not listed.
            // Every popup here then returns the tutorial to the user-step check, or returns other
            // scenes to SongBook.
            if (error.Contains("400") || error.Equals("song_file_not_found"))
            {
                Popup.Show("ErrorPopup", Language.GetSentence(Sentence.SongIsNotInList), new Action(delegate
                {
                    if (LayoutController.CurrentScene == SceneState.Tutorial)
                    {
                        LoadManager.Instance.CheckUserStep(Constants.Step_Registered);
                    }
                    else
                    {
                        Application.LoadLevel("SongBook");
                    }
                }));
            }
            else if (string.IsNullOrEmpty(error))
            {
                Popup.Show("ErrorPopup", Language.GetSentence(Sentence.NoInternet), new Action(delegate
                {
                    if (LayoutController.CurrentScene == SceneState.Tutorial)
                    {
                        LoadManager.Instance.CheckUserStep(Constants.Step_Registered);
                    }
                    else
                    {

                        Application.LoadLevel("SongBook");
                    }
                }));
            }
            else
            {
                Popup.Show("ErrorPopup", Language.GetSentence(Sentence.NoServerContact), new Action(delegate
                {
                    if (LayoutController.CurrentScene == SceneState.Tutorial)
                    {
                        LoadManager.Instance.CheckUserStep(Constants.Step_Registered);
                    }
                    else
                    {
                        Application.LoadLevel("SongBook");
                    }
                }));
            }
        }
    }
    void OnNormalCommitComplete(JSONNode info)
    {
        if (this == null)
        {
            //button not availabel scene changed
            return;
        }

        var msg = string.Empty;
        if (info["Msg"] != null)
            msg = info["Msg"];

        if (msg.Equals("OK") == true)
        {
            // Coming from StartUp, the user step must be registered before results are shown, so
            // the reply is stored and the retry budget is refilled for SetStep.
            if (LayoutController.PreviousScene == SceneState.StartUp)
            {
                commitInfo = info;
                SetStepTurn = true;
                tryToCommit = Constants.CommitMaxTryCount;
                NetworkRequestAPI.SetStep(Constants.Step_Registered, OnCompleteSetStep, OnFailedSetStep);
            }
            else
            {
                DeployServerInfo(info);
            }
            return;
        }
        OnNormalCommitFailed(msg);
    }

    void OnCompleteSetStep(JSONNode info)
    {

        if (this == null)
        {
            //button not availabel scene changed
            return;
        }

        var msg = string.Empty;
        ExtraCountAllow = false;
        if (info["Msg"] != null)
            msg = info["Msg"];

        // A non-OK reply goes through the SetStep failure path, which retries or deploys anyway.
        if (msg.Equals("OK") == true)
        {
            DeployServerInfo(commitInfo);
        }
        else
        {
            OnFailedSetStep(msg);
        }

    }
    void OnFailedSetStep(string error)
    {

        if (this == null)
        {
            //button not availabel scene changed
            return;
        }
        if (NoApplyForLateAnswer)
        {
            return;
        }

        // Uses an attempt directly rather than through SendCommitGame. When attempts run out, the
        // stored commit result is still deployed, so the result screen appears regardless.
        tryToCommit -= 1;
        if (tryToCommit > 0)
        {
            NetworkRequestAPI.SetStep(Constants.Step_Registered, OnCompleteSetStep, OnFailedSetStep);
        }
        else
        {
            DeployServerInfo(commitInfo);
        }
    }

    void DeployServerInfo(JSONNode info)
    {

        if (this == null)
        {
            //button not availabel scene changed
            return;
        }

        if (NoApplyForLateAnswer)
        {
            return;
        }
        ExtraCountAllow = false;


        // Only the first reply to arrive here is applied; any later ones return at the check
        // above.
        NoApplyForLateAnswer = true;

        if (PlayerInfo.OfflineMode == false
            && LayoutController.PreviousScene != SceneState.DailyChallenge)
        {
            // Server Data supplies the bonus. Without it, a local bonus of 50 gold is used: if the
            // XP gain reaches MaxXP, the player levels up with a range of MaxXP to MaxXP + 500;
            // otherwise the current range and level are kept.
            if (info["Data"] != null)
            {
                info = info["Data"];
                ScoreSystem.SetBonus(new int[2] { info["PointOne"].AsInt, info["PointTwo"].AsInt }, info["Gold"].AsInt, info["Level"].AsInt);
            }
            else
            {
                if (PlayerInfo.Xp + ScoreSystem.TotalXp.GetNumber() >= PlayerInfo.MaxXP)
                {
                    ScoreSystem.SetBonus(new int[2] { PlayerInfo.MaxXP, PlayerInfo.MaxXP + 500 }, 50, PlayerInfo.Level + 1);
                }
                else
                {
                    ScoreSystem.SetBonus(new int[2] { PlayerInfo.MinXP, PlayerInfo.MaxXP }, 50, PlayerInfo.Level);
                }
            }

            if (ScoreSystem.IsThereAnyAchievement())
                Popup.Show("AchievementReachedPopup");
            else
            {
                ShowResultScreen(null);
            }
            return;
        }
        ShowResultScreen(null);
    }
    #endregion
}
