using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// A NoteGroup class.
/// If some note players has the same x position, 
/// they will be organized to a NotePlayerGroup instance.
/// </summary>
class NotePlayerGroup : TPoolObject<NotePlayerGroup>
{
    /// <summary>
    /// Number of players created in Create; toPlay shrinks from it as notes are played.
    /// </summary>
    int playableCount;
    /// <summary>
    /// Players not yet played; allPlayers keeps every player so the group can pool them all
    /// afterwards.
    /// </summary>
    List<NotePlayer> toPlay = new List<NotePlayer>();
    List<NotePlayer> allPlayers = new List<NotePlayer>();

    int getScore;
    bool shine;
    bool enable = true;

    public void SetActive(bool order)
    {
        enable = order;
    }

    public void ActiveShine() 
    {
        if (!shine)
        {
            for (int i = 0; i < toPlay.Count; i++)
            {
                toPlay[i].ActiveShine();
                // The flag is set inside the loop, so with an empty toPlay it stays unchanged.
                shine = true;
            }
        }
    }

    public void DeactiveShine()
    {
        if (shine)
        {
            for (int i = 0; i < toPlay.Count; i++)
            {
                toPlay[i].DeactiveShine();
                shine = false;
            }
        }
    }

    /// <summary>
    /// Returns True if all note players has played
    /// </summary>
    public bool AlreadyPlayed
    {
        get
        {
            // Any note still in toPlay means the group is unfinished, even if every sound has
            // stopped.
            if(toPlay.Count != 0)
                return false;

            for (int i = 0; i < allPlayers.Count; i++)
            {
                if (!allPlayers[i].AlreadyPlayed)
                {
                    return false;
                }
            }

            return true;
        }
    }
	
	/// <summary>
	/// Clear this instance
	/// </summary>
	public void Clear()
    {
        int i = 0;
        playableCount = 0;
        getScore = 0;

        // Players still in toPlay are destroyed at once, the others at the end of the frame.
        for (i = 0; i < toPlay.Count; i++)
        {
            if (toPlay[i] != null)
                GameObject.DestroyImmediate(toPlay[i].gameObject);
        }
        toPlay.Clear();

        for (i = 0; i < allPlayers.Count; i++)
        {
            if (allPlayers[i] != null)
                GameObject.Destroy(allPlayers[i].gameObject);
        }

        ClearChildren();
    }

    #region GenericOverrideMethods
    void Update()
    {
        if (enable)
        {
            // Falls at the product of the tempo note speed and the player note speed, per second.
            transform.Translate(Vector3.down * MonoBehaviourInstance<TempoUtility>.Instance.NoteSpeed * MonoBehaviourInstance<MidiPlayer>.Instance.NoteSpeed * Time.deltaTime);

            //If all platers of this group has played, pool all notePlayers and pool this note.
            if (AlreadyPlayed)
            {
                // Pooled only after every sound has stopped, so notes are not cut short.
                for (int i = 0; i < allPlayers.Count; i++)
                    allPlayers[i].Pool();

                TObjectPool<NotePlayerGroup>.Instance.Pool(this);
            }
        }
    }
    #endregion

	/// <summary>
	/// Gets played notes count.
	/// </summary>
	/// <returns>Played notes count.</returns>
    public int GetPlayedNoteCount()
    {
        // Example: 3 players with 1 left in toPlay gives 2 played.
        return playableCount - toPlay.Count;
    }

	/// <summary>
	/// Checks wherther this gruop has been played before
	/// </summary>
	/// <returns><c>true</c>, if trum has been played before, <c>false</c> otherwise.</returns>
    public bool IsPartlyPlayed()
    {
        if (this.toPlay.Count < this.playableCount)
        {
            return true;
        }

        return false;
    }

	/// <summary>
	/// Gets the number of nnotes that could be played.
	/// </summary>
	/// <returns>The playable note count.</returns>
    public int GetPlayableNoteCount()
    {
        return playableCount;
    }

	/// <summary>
	/// Clears the children.
	/// </summary>
    void ClearChildren()
    {
        allPlayers.Clear();
        for (int i = this.transform.childCount - 1; i >= 0; i--)
        {
            this.transform.GetChild(i).parent = null;
        }
    }

	/// <summary>
	/// Marks all notes as played
	/// </summary>
    public void MarkedAsPlayed()
    {
        for (int i = 0; i < toPlay.Count; i++)
        {
            toPlay[i].MarkAsPlayed();
        }

        // Every note left unplayed counts as missed and breaks the combo.
        ScoreSystem.AddMissedPlayedNote(toPlay.Count);
        ScoreSystem.ResetCombo(true);
        toPlay.Clear();
    }

    public void PlayHarmoney()
    {
        for (int i = 0; i < toPlay.Count; i++)
        {
            toPlay[i].Play(0);
        }
    }

	/// <summary>
	/// Play the specified touchesX and trueTouch.
	/// </summary>
	/// <param name="touchesX">X position of mouse (PC) / Touch (Mobile).</param>
	/// <param name="trueTouch">True if this group has been touched, False otherwise.</param>
    public bool Play(List<float> touchesX, bool trueTouch = true)
    {
        Message message = Message.None;

        // Pairs touches with notes greedily: each pass takes the closest touch-note pair and
        // removes both, until one list is empty.
        int i = 0, j = 0, closestTouchIndex = 0, closestNoteIndex = 0, validTouches = 0;
        float distance = 0, closestDistance = 0;

        bool isNoteGroupCorrect = true;   //if false, this group is incorrect
        NotePlayer closestNotePlayer = null;

        isNoteGroupCorrect = true; //Let's assume that user can play all notes in this group

        //As long as you still have touches and notes
        while (touchesX.Count > 0 && toPlay.Count > 0)
        {
            //1000 should be big enough. It will be changed later on
            closestDistance = 1000;
            closestTouchIndex = 0;

            //If a note has been touched then check touchesX
            if (trueTouch)
            {
                //iterate though each touchX to see if it has a valid note
                for (i = 0; i < touchesX.Count; i++)
                {
                    //iterate though each note players to see if it has the closet distance from one of touches
                    for (j = 0; j < toPlay.Count; j++)
                    {
                        distance = Mathf.Abs(toPlay[j].transform.position.x - touchesX[i]);

                        //if this is the first valid x touch position or the closest touch, mark it as the closest one
                        if (distance < closestDistance)
                        {
                            closestDistance = distance;
                            closestTouchIndex = i;
                            closestNoteIndex = j;
                        }
                    }
                }

                closestNotePlayer = toPlay[closestNoteIndex];

                if (closestDistance <= MonoBehaviourInstance<MidiPlayer>.Instance.ValidInnerTouchRadius)
                {
                    getScore += Constants.InnerTouchRadiusScore;
                    closestNotePlayer.Play();
                }
                else if (closestDistance <= MonoBehaviourInstance<MidiPlayer>.Instance.ValidOuterTouchRadius)
                {
                    getScore += Constants.OuterTouchRadiusScore;
                    closestNotePlayer.Play();
                }

                //If this note is not at the center or at OuterTouchRadius neighbourhood
                else
                {
                    //this group does not worth any score.
                    if (this.playableCount == 1)
                    {
                        isNoteGroupCorrect = false;
                        closestNotePlayer.Play(closestDistance / Screen.width * MonoBehaviourInstance<MidiPlayer>.Instance.NotePitchValue);
                    }
                    else
                    {
                        closestNotePlayer.Play(0);
                    }
                }

                touchesX.RemoveAt(closestTouchIndex);
                toPlay.RemoveAt(closestNoteIndex);
            }
            //If this note has not been touched by user
            else
            {
                isNoteGroupCorrect = false;//This if for incorrect note. 
                toPlay[0].Play();
                touchesX.RemoveAt(0);
                toPlay.RemoveAt(0);
            }

            //One play is done
            validTouches++;
        }//End of while

        #region IsItCorrect?
        //If user tries to play notes while the group is somewhere in top of the game screen.
        //Start slow speed and Determine this notePlayerGroup as incorrect and finish it
        if (this.transform.position.y < MonoBehaviourInstance<MidiPlayer>.Instance.RangeCenter[0])
        {
            isNoteGroupCorrect = false;
            message = Message.Faster;
        }
        //If user tries to play notes while group is somewhere in bottom of the game screen.
        //start slow speed and determine this note group as incorrect. 
        else if (this.transform.position.y > MonoBehaviourInstance<MidiPlayer>.Instance.RangeCenter[1])
        {
            isNoteGroupCorrect = false;
            message = Message.Slower;
        }
        #endregion


        //If group is correct and played
        if (isNoteGroupCorrect)
        {
            ScoreSystem.AddCorrectPlayedNote(validTouches);
            if (toPlay.Count == 0)
            {
                //Note has been played in aooropriate time
                if (this.getScore == this.playableCount * Constants.InnerTouchRadiusScore)
                {
                    if (message == Message.None)
                        message = Message.Perfect;
                }
                //Note has been played but it's only inside valide outer radius
                else if (this.getScore > this.playableCount * Constants.OuterNoteAreaPercent)
                {
                    if(message == Message.None)
                        message = Message.Good;
                }

                // Score is added only once all notes of the group are played.
                ScoreSystem.AddScoreForMultipleTouch(getScore);
            }
        }
        //If group isi incorrect and palyed
        else
        {
            ScoreSystem.AddMissedPlayedNote(validTouches);
            ScoreSystem.ResetCombo(true);

            if (message != Message.Faster && message != Message.Slower)
                message = Message.Miss;
        }
        if (message != Message.None)
            ScoreSystem.Message(message);

        // True once the group has no notes left to play.
        return toPlay.Count == 0;
    }

    public void EnableGlow()
    {
        for (int i = 0; i < toPlay.Count; i++)
        {
            if (toPlay[i].Light == null)
                toPlay[i].Light = MonoBehaviourInstance<MidiPlayer>.Instance.GetLight();

            toPlay[i].GlowEnabled = true;
        }
    }

    #region Static Methods
    /// <summary>
    /// Returns the number of nots in a group.
    /// i.g. NotesID: have only one octave.
    /// </summary>
    static int GetNotesCountWithoutOctaves(List<int> NotesID)
    {
        // Counts distinct pitch classes, so the same note in two octaves counts once.
        bool[] tMarked = new bool[Constants.NotesName.Length];
        foreach (int tNotesID in NotesID)
        {
            tMarked[NoteUtilities.GetNoteIndex(tNotesID)] = true;
        }

        int tCount = 0;
        foreach (bool tIsMarked in tMarked)
        {
            if (tIsMarked)
                tCount++;
        }

        return tCount;
    }

	/// <summary>
	/// Static function that returns a new instance of NotePlayerGroup with the provided note ids.
	/// </summary>
	/// <returns>new instance of NotePlayerGroup with the provided note ids.</returns>
	/// <param name="NotesID">note ids.</param>
    public static NotePlayerGroup Create(List<int> NotesID)
    {
        NotePlayerGroup group = TObjectPool<NotePlayerGroup>.Instance.Get();
        group.transform.position = group.transform.position.SetY(PlayTimeData.NoteGroupStartY);

        group.ClearChildren();
        group.shine = false;

        // Sorts by pitch class, ignoring octave, so NotesID[0] holds the lowest pitch class.
        NotesID.Sort(delegate(int a, int b)
        {
            a = NoteUtilities.GetNoteIndex(a);
            b = NoteUtilities.GetNoteIndex(b);

            if (a > b)
                return 1;
            else if (a < b)
                return -1;
            else
                return 0;
        });

        // One player per distinct pitch class, held between 1 and the difficulty's maximum.
        int Size = Mathf.Clamp(GetNotesCountWithoutOctaves(NotesID), 1, PlayTimeData.MaxPlayersCount);
        int minIndex = NoteUtilities.GetNoteIndex(NotesID[0]);

        // Moves the start left so the last note stays at x 12 or less; groups of 4 use 2.5
        // spacing, others 3.25.
        if(Size == 4)
        {
            if (minIndex + 3 * Constants.NoteGroupDistanceQuad > 12f)
            {
                minIndex = 4;
            }
        }
        else
        {
            if (Size > 1)
            {
                int gapCount = Size - 1;
                if (minIndex + gapCount * Constants.NoteGroupDistanceNormal > 12f)
                {
                    // Example: 3 players need 2 × 3.25 = 6.5, so minIndex becomes (int)5.5 = 5.
                    minIndex = (int)(12f - gapCount * Constants.NoteGroupDistanceNormal);
                }
            }
        }

        for (int i = 0; i < Size; i++)
        {
            NotePlayer noteGame = TObjectPool<NotePlayer>.Instance.Get();
            noteGame.Reset();
            noteGame.Color = Constants.NoteColor[Size - 1];

            noteGame.transform.parent = group.transform;
            if (Size == 4)
            {
                noteGame.transform.position = noteGame.transform.position.SetX(minIndex + i * Constants.NoteGroupDistanceQuad);
            }
            else
            {
                noteGame.transform.position = noteGame.transform.position.SetX(minIndex + i * Constants.NoteGroupDistanceNormal);
            }
            noteGame.transform.localPosition = noteGame.transform.localPosition.SetY(0);

            group.toPlay.Add(noteGame);
            group.allPlayers.Add(noteGame);
        }

        // Note ids are dealt round-robin over the players, so one player may sound several notes
        // when ids outnumber players.
        int Index = 0;

        for (int i = 0; i < NotesID.Count; i++)
        {
            group.toPlay[Index].AddNoteID(NotesID[i]);
            Index++;

            if (Index >= group.toPlay.Count)
                Index = 0;
        }

        group.playableCount = group.toPlay.Count;
        group.getScore = 0;

        return group;
    }
    #endregion
}
