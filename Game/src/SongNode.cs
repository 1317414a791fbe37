using System;
using SimpleJSON;
using UnityEngine;

/// <summary>
/// Models a song loaded from JSON or from a %-separated cache string, together with the player's
/// progress in a PlayedSongInfo. playedInfo null means the song is not owned, a blank one means
/// owned but unplayed, and a non-blank one means played. GetPlayingStatus derives the play or
/// purchase state from that, the required level and the price. GetInfoAsString and RestoreInfo
/// write and read the cached form.
/// </summary>
class SongNode
{
    private string name;																// Name of the Song
    private string composer;															// Person/Band creator of the song
    private int execution;															// The musicalExecution of the song
    private int level;																// The minLVL required to enable the song
    private string midi = string.Empty;												// midi file that is or can be attached to this song (this can be string.Empty until the song is downloaded)
    private string mp3 = string.Empty;
    private int price;																// The price of the song (0 if it's free)
    private int type;
    private int device;
    private bool isNew;																// determine if this song is new to show or not?

    /// <summary>
    /// Null until the song is owned; see IsInMySongs and IsPlayedBefore.
    /// </summary>
    private PlayedSongInfo playedInfo;

    public SongNode()
    {
        // Here midi and mp3 become null, whereas the name and composer constructor keeps their
        // empty-string initialisers.
        composer = name = midi = mp3 = null;
        execution = level = price = type = 0;
    }

    // Use this constructor to set the Song's info from a JSON node
    public SongNode(JSONNode info)
    {
        SetInfo(info);
    }

    public SongNode(string name, string composer)
    {
        this.name = name;
        this.composer = composer;
    }

    public string GetInfoAsString()
    {
        // Format: name%composer%hash of midi file name%hash of mp3 file name or
        // nothing%type%device%. Each field ends with %, which RestoreInfo relies on. Execution,
        // level, price and isNew are not written.
        return name + "%" + composer + "%" + FileManager.Md5Hash(MonoBehaviourSingleton<FileManager>.Instance.GetFileName(midi)) + "%" + (string.IsNullOrEmpty(mp3) ? string.Empty : FileManager.Md5Hash(MonoBehaviourSingleton<FileManager>.Instance.GetFileName(mp3))) + "%" + type + "%" + device + "%";
    }

    /// <summary>
    /// Walks the text once, storing each field when its % is reached, e.g. "A%B%h1%%2%0%" gives
    /// name A, composer B, midi h1, an empty mp3, type 2 and device 0. Midi and mp3 receive the
    /// hashes, not the original names. Text after the last % is dropped, and int.Parse throws on
    /// non-numeric type or device text.
    /// </summary>
    public void RestoreInfo(string info)
    {
        int index = 0, status = 0;
        string t = string.Empty;
        while (index < info.Length)
        {
            if (info[index] == '%')
            {
                switch (status)
                {
                    case 0:
                        name = t;
                        break;
                    case 1:
                        composer = t;
                        break;
                    case 2:
                        midi = t;
                        break;
                    case 3:
                        mp3 = t;
                        break;
                    case 4:
                        type = int.Parse(t);
                        break;
                    case 5:
                        device = int.Parse(t);
                        break;
                }
                t = string.Empty;
                status++;
            }
            else
            {
                t += info[index];
            }
            index++;
        }
    }
    #region getter methods

    public string Name
    {
        get
        {
            return name;
        }
    }

    public string Composer
    {
        get
        {
            return composer;
        }
    }

    public int Execution
    {
        get
        {
            return this.execution;
        }
    }

    public int Level
    {
        get
        {
            return this.level;
        }
    }

    public string Midi
    {
        get
        {
            return this.midi;
        }
    }

    public string Mp3
    {
        get
        {
            return this.mp3;
        }
    }

    public int Price
    {
        get
        {
            return this.price;
        }
    }

    public int Type
    {
        get
        {
            return this.type;
        }
    }

    public int LastRecord
    {
        get
        {
            return IsPlayedBefore() ? playedInfo.BestRecord : 0;
        }
    }

    public int Device
    {
        get
        {
            return device;
        }
    }

    public bool IsNew
    {
        get
        {
            return isNew;
        }
    }

    public PlayedSongInfo PlayedInfo
    {
        get
        {
            return playedInfo;
        }
    }

    #endregion

    public void SetNew(bool isNew)
    {
        this.isNew = isNew;
    }

    public void SetInfo(JSONNode info)
    {
        name = info["Name"];
        // A missing name, or one containing "null", becomes the localised Unknown sentence.
        if (string.IsNullOrEmpty(name))
            name = Language.GetSentence(Sentence.Unknown);
        else if (name.Contains("null"))
            name = Language.GetSentence(Sentence.Unknown);
        name.Replace("null", Language.GetSentence(Sentence.Unknown));
        composer = info["Composer"];
        if (string.IsNullOrEmpty(composer))
            composer = Language.GetSentence(Sentence.Unknown);
        else if (composer.Contains("null"))
            composer = Language.GetSentence(Sentence.Unknown);
        execution = info["SongExecution"].AsInt;
        level = info["Level"].AsInt;
        midi = info["MidiFile"];
        if (midi.Equals("null"))
            midi = string.Empty;
        // Mp3 is optional: a missing key or the text "null" leaves it empty.
        if (info["Mp3File"] == null)
            mp3 = string.Empty;
        else
        {
            mp3 = info["Mp3File"];
            if (mp3.Equals("null"))
                mp3 = string.Empty;
        }
        price = info["Price"].AsInt;
        type = info["SongTypeId"].AsInt;
        device = info["Device"].AsInt;
    }

    #region public methods

    public void SetPlayedInfo(JSONNode info)
    {
        playedInfo = new PlayedSongInfo();
        playedInfo.SetInfo(info);
    }

    public void SetUnplayed()
    {
        playedInfo = null;
    }

    // Set all Song's info with the given values
    public void SetInfo(string name, string composer, string description, int execution, int level, string midi, string mp3, int price, int type)
    {
        this.name = name;
        this.composer = composer;
        this.execution = execution;
        this.level = level;
        this.midi = midi;
        this.mp3 = mp3;
        this.price = price;
        this.type = type;
    }

    public bool IsPlayedBefore()
    {
        // Owned is not enough: progress must hold a score or a star.
        return playedInfo != null && !playedInfo.IsBlank() ? true : false;
    }

    public bool IsInMySongs()
    {
        return playedInfo != null ? true : false;
    }

    /// <summary>
    /// Ownership is checked first, so an owned song is playable whatever its level or price. Level
    /// then outranks price, e.g. song level 10 with player level 5 gives PurchasableAndLevelBase
    /// even when the price is 0.
    /// </summary>
    public SongPrePlayMode GetPlayingStatus()
    {
        if (IsInMySongs())
        {
            if (IsPlayedBefore())
                return SongPrePlayMode.HasPlayedBefore;
            else
                return SongPrePlayMode.Playable;
        }
        if (level > PlayerInfo.Level)
            return SongPrePlayMode.PurchasableAndLevelBase;
        if (price > 0)
            return SongPrePlayMode.Purchasable;
        return SongPrePlayMode.Playable;
    }

    /// <summary>
    /// Only creates blank progress, marking the song as owned; returns false if it is already
    /// owned.
    /// </summary>
    public bool PurchaseSong()
    {
        if (IsInMySongs())
            return false;
        playedInfo = new PlayedSongInfo();
        return true;
    }

    public void UnLockLevel()
    {
        // Level 0 passes the level check in GetPlayingStatus for any non-negative player level.
        this.level = 0;
    }

    /// <summary>
    /// True until the song has a score or a star.
    /// </summary>
    public bool CheckIsNewForAchivement()
    {
        if (!IsInMySongs())
            return true;
        if (!IsPlayedBefore())
            return true;
        return false;
    }

    /// <summary>
    /// With the default None this only marks the song as owned; otherwise the record keeps the best
    /// stars and score.
    /// </summary>
    public void UpdatePlayedInfo(DifficultyLevel difLevel = DifficultyLevel.None, int starNumber = 0, int score = 0)
    {
        if (!IsInMySongs())
            playedInfo = new PlayedSongInfo();
        if (difLevel == DifficultyLevel.None)
            return;
        playedInfo.SetNewRecord(difLevel, starNumber, score);
    }

    public int GetStar(DifficultyLevel difficulty)
    {
        // A song never played (playedInfo null) has no stars yet.
        return playedInfo != null ? playedInfo.getStarsNumber((int)difficulty - 1) : 0;
    }

    /// <summary>
    /// Sum over the three difficulties; 0 when not owned.
    /// </summary>
    public int GetTotalStarCount()
    {
        if (playedInfo != null)
            return playedInfo.GetStarCount();
        return 0;
    }

    #endregion
}
