/*
 * Static store for the signed-in player's profile: name, email, gold, score, XP band, level,
 * token, phone and verification flags. SetInfo fills it from a server JSON node and writes most
 * fields to PlayerPrefs, and SetOfflineInfo reloads those keys when server data is not used. The
 * single-field setters keep memory and PlayerPrefs in step. BackUpInfo snapshots ten fields into a
 * list that RestoreInfo and RollBackTemproryInfo read back by index, so all three must agree on
 * the order.
 */
using UnityEngine;
using System.Collections;
using System;
using SimpleJSON;

internal static class PlayerInfo
{
    public static bool SignIn;
    private static bool registered;
    private static string userName = string.Empty;
	private static string email = string.Empty;
	private static int gold;
	private static int score;
	private static int xp;
	private static int minXp;
	private static int maxXp = 1;
	private static int level = 1;
	private static string token;
    #region AtTimeOfStart

    private static string osType;
	private static bool challengeDone;
	private static bool confirmMail;
    private static int step = Constants.Step_PlayTutorial;
    private static string phoneNumber = string.Empty;
    #endregion

    private static ArrayList backUp;
    private static bool verifyPhoneGift;
    /// <summary>
    /// Once the value is true, the setter cannot make it false again. SetInfo and SetOfflineInfo
    /// write the field directly and can.
    /// </summary>
    public static bool VerifiedPhoneGift {
        get {
            return verifyPhoneGift;
        }
        set {
            if (!verifyPhoneGift)
                verifyPhoneGift = value;
        }
    }

    /// <summary>
    /// Takes a BackUpInfo snapshot in place of any earlier one, so RestoreInfo and
    /// RollBackTemproryInfo both read it.
    /// </summary>
    public static void SetTemproryInfo(JSONNode info) {
        // The snapshot is taken first, so the token that was in place before this call survives
        // for rollback.
        BackUpInfo();
        token = (string)info["Token"];
    }
    /// <summary>
    /// Restores only the token, kept at index 9 of the BackUpInfo snapshot.
    /// </summary>
    public static bool RollBackTemproryInfo() {
        if (backUp == null)
            return false;
        token = (string)backUp[9];
        return true;
    }

	/// <summary>
	/// Replaces any earlier snapshot. RestoreInfo casts each slot back by position, so inserting or
	/// reordering entries here needs the same change there; otherwise the casts throw
	/// InvalidCastException.
	/// </summary>
	public static void BackUpInfo() {
		backUp = new ArrayList();
		backUp.Add(userName);		//0
		backUp.Add(email);		    //1
		backUp.Add(registered);	    //2
		backUp.Add(gold);			//3
		backUp.Add(score);		    //4
		backUp.Add(xp);			    //5
		backUp.Add(minXp);		    //6
		backUp.Add(maxXp);		    //7
		backUp.Add(level);		    //8
		backUp.Add(token);		    //9
    }
	public static bool RestoreInfo() {
		if (backUp == null)
			return false;

		userName = (string)backUp[0];
		email = (string)backUp[1];
		registered = (bool)backUp[2];
		gold = (int)backUp[3];
		score = (int)backUp[4];
		xp = (int)backUp[5];
		minXp = (int)backUp[6];
		maxXp = (int)backUp[7];
		level = (int)backUp[8];
        token = (string)backUp[9];

		return true;
	}

	public static string UserName { get { return userName; } }
	public static string Email { get { return email; } }
	public static bool Registered { get { return registered; } }
	public static int Gold { get { return gold; } }
	public static int Score { get { return score; } }
	public static int Xp { get { return xp; } }
	public static int Level { get { return level; } }
	public static string Token { get { return token; } }
	public static string OsType { get { return osType; } }

	public static void SetGold(int coinAmount) {
		gold = coinAmount;
		PlayerPrefs.SetInt("Gold", gold);
	}
	
	public static int MinXP { get { return minXp; } }
	public static int MaxXP { get { return maxXp; } }
	
	public static bool ChallengeDone { get { return challengeDone; } }
	public static bool ConfirmMail { get { return confirmMail; } }
    public static int Step { get { return step; } }
    private static bool canChangeName = true;
    public static bool CanChangeName { get { return canChangeName; } }
    /// <summary>
    /// The number is stored without its leading zero and the getter adds one. Stored "123" reads as
    /// "0123", and an empty store reads as "0", which callers treat as no number.
    /// </summary>
    public static string PhoneNumber { get { return "0"+phoneNumber; } }
    private static bool phoneNumberConfirm;
    public static bool PhoneNumberConfirm { get { return phoneNumberConfirm; } }
    public static string ShortUserName {
        get {
            // Names of up to 15 characters pass unchanged. Longer ones keep 11 characters plus
            // "...", so a 20-character name becomes 14 characters.
            return userName.Length <= 15 ? userName : userName.Substring(0, 11) + "...";
        }
    }

    public static void SetPhoneNumber(string number) {
        // Strips one leading '0' so the stored form matches the getter: "0123" is stored as "123".
        if (!string.IsNullOrEmpty(number) && number[0]=='0') {
            number = number.Substring(1, number.Length - 1);
        }

        phoneNumber = number;
        PlayerPrefs.SetString("PhoneNumber", phoneNumber);
    }
    public static void SetChallengeDone(bool isDone) {
        challengeDone = isDone;
    }

	public static void SetNewRange(int[] newRange) {
		minXp = newRange[0];
		maxXp = newRange[1];
		PlayerPrefs.SetInt("minXp", minXp);
		PlayerPrefs.SetInt("maxXp", maxXp);
	}
	
	public static void AddXp(int newXp) {
		xp += newXp;
		PlayerPrefs.SetInt("xp", xp);
	}
	
	public static void SetConfirmMail() {
		confirmMail = true;
		PlayerPrefs.SetInt("confirmMail",1);
	}
	
	public static void SetUserName(string username) {
		userName = username;
		// Null, empty and the literal text "null" all become an empty string before being
		// persisted.
		if(string.IsNullOrEmpty(userName))
			userName = string.Empty;
		else if (userName.Equals("null"))
			userName = string.Empty;
		PlayerPrefs.SetString("UserName", userName);
	}

    public static void SetRegisterPhoneNumber(bool order) {
        phoneNumberConfirm = order;
        PlayerPrefs.SetInt("confirmPhoneNumber", order ? 1 : 0);
    }

    public static int GetXpRange()
	{
		// Width of the current XP band, e.g. minXp 500 and maxXp 1200 give 700.
		return maxXp - minXp;
	}
	
	public static void SetLevel(int number)
	{
		level = number;
		PlayerPrefs.SetInt("Level",number);
	}
	
	public static void SetEmail(string mail)
	{
		if(string.IsNullOrEmpty(mail))
			email = string.Empty;
		else if(mail.Equals("null"))
			email = string.Empty;
		else
			email = mail;
		PlayerPrefs.SetString("Email", email);
	}

    public static void SetInfo(JSONNode info) {
        SignIn = true;

        // A node whose text is empty gets SetNullInfo's fixed values in memory only. SignIn is
        // still set, and nothing is written to PlayerPrefs.
        if (string.IsNullOrEmpty(info.ToString())) {
            SetNullInfo();
            return;
        }

        SetUserName((string)info["UserName"]);
        SetEmail((string)info["Email"]);

        // Any nonzero Step marks the player as registered; the step field itself is not updated
        // here.
        if (info["Step"].AsInt != 0) {
            registered = true;
            PlayerPrefs.SetInt("Registered", 1);
        } else {
            registered = false;
            PlayerPrefs.SetInt("Registered", 0);
        }

        gold = info["Gold"].AsInt;
        PlayerPrefs.SetInt("Gold", gold);

        score = info["Score"].AsInt;
        PlayerPrefs.SetInt("Score", score);

        // When XpBar is present, it supplies min, max and current XP at indices 0, 1 and 3.
        // Otherwise the flat Xp, PointOne and PointTwo keys are read.
        if (info["XpBar"] != null) {
            minXp = info["XpBar"][0].AsInt;
            maxXp = info["XpBar"][1].AsInt;
            xp = info["XpBar"][3].AsInt;
        } else {
            xp = info["Xp"].AsInt;
            minXp = info["PointOne"].AsInt;
            maxXp = info["PointTwo"].AsInt;
        }
        verifyPhoneGift = info["VerifyPhoneGift"].AsBool;
        PlayerPrefs.SetInt("VerifyPhoneGift", verifyPhoneGift ? 1 : 0);
        

        PlayerPrefs.SetInt("minXp", minXp);
        PlayerPrefs.SetInt("maxXp", maxXp);
        PlayerPrefs.SetInt("xp", xp);

        // Must run before the two flags are persisted below, because it sets confirmMail and
        // phoneNumberConfirm from the numeric code.
        SetVerifiedContact((string)info["VerifiedContact"]);
        
        PlayerPrefs.SetInt("confirmMail", confirmMail ? 1 : 0);
        
        PlayerPrefs.SetInt("confirmPhoneNumber", phoneNumberConfirm ? 1 : 0);
        // A server value of "0" is stored as empty, which keeps the getter's "0" convention.
        phoneNumber = (string)info["PhoneNumber"];
        if (phoneNumber.Equals("0"))
            phoneNumber = string.Empty;
        PlayerPrefs.SetString("PhoneNumber", phoneNumber);

        level = info["Level"].AsInt;
        PlayerPrefs.SetInt("Level", level);
        
        token = (string)info["Token"];

        // The server value wins. Without it, the persisted flag is kept; with neither, renaming is
        // allowed and that default is persisted.
        if (info["CanChangeName"] != null) {
            canChangeName = info["CanChangeName"].AsBool;
            PlayerPrefs.SetInt("canChangeName", canChangeName ? 1 : 0);
        } else if (PlayerPrefs.HasKey("canChangeName")) {
            canChangeName = PlayerPrefs.GetInt("canChangeName") == 1 ? true : false;
        } else {
            canChangeName = true;
            PlayerPrefs.SetInt("canChangeName", canChangeName ? 1 : 0);
        }

        // Achievements are either loaded or cleared, so a node without them leaves no earlier list
        // behind.
        if (info["Achievements"] != null) {
            Achievements.SetInfo(info["Achievements"]);
        }
        else {
            Achievements.ClearAchievement();
        }
    }

    public static void SetVerifiedContact(string input) {
        // int.Parse throws on null or non-numeric input, and a code outside 0 to 3 leaves both
        // flags unchanged. Code 1 marks email only, 2 phone only and 3 both.
        switch (int.Parse(input)) {
            case 0:
                phoneNumberConfirm = false;
                confirmMail = false;
                break;
            case 1:
                phoneNumberConfirm = false;
                confirmMail = true;
                break;
            case 2:
                phoneNumberConfirm = true;
                confirmMail = false;
                break;
            case 3:
                phoneNumberConfirm = true;
                confirmMail = true;
                break;
        }
    }
    public static void SetChangedPlayerName() {
        canChangeName = false;
        PlayerPrefs.SetInt("canChangeName", 0);    
    }
    public static void SetOfflineInfo() {
        // Each field is overwritten only if its key exists; otherwise it keeps its in-memory
        // value, e.g. level stays 1 when no Level key was ever saved.
        SignIn = true;
        if (PlayerPrefs.HasKey("UserName"))
            userName = PlayerPrefs.GetString("UserName");

        if (PlayerPrefs.HasKey("Email")) 
            email = PlayerPrefs.GetString("Email");
        if (PlayerPrefs.HasKey("Step"))
            step = PlayerPrefs.GetInt("Step");

        if (PlayerPrefs.HasKey("Registered")) {
            registered = PlayerPrefs.GetInt("Registered") == 0 ? false : true;
        }

        if (PlayerPrefs.HasKey("Gold"))
            gold = PlayerPrefs.GetInt("Gold");

        if (PlayerPrefs.HasKey("Score"))
            score = PlayerPrefs.GetInt("Score");

        if (PlayerPrefs.HasKey("minXp"))
            minXp = PlayerPrefs.GetInt("minXp");

        if (PlayerPrefs.HasKey("maxXp"))
            maxXp = PlayerPrefs.GetInt("maxXp");

        if (PlayerPrefs.HasKey("xp"))
            xp = PlayerPrefs.GetInt("xp");

        if (PlayerPrefs.HasKey("confirmMail"))
            confirmMail = PlayerPrefs.GetInt("confirmMail") == 1 ? true : false;

        if (PlayerPrefs.HasKey("Level"))
            level = PlayerPrefs.GetInt("Level");

        if (PlayerPrefs.HasKey("VerifyPhoneGift")) {
            verifyPhoneGift = PlayerPrefs.GetInt("VerifyPhoneGift") == 1 ? true : false;
        }

        if (PlayerPrefs.HasKey("PhoneNumber"))
            phoneNumber = PlayerPrefs.GetString("PhoneNumber");

        // The confirm flag is read whenever a phone key exists. GetInt returns 0 for a missing
        // confirmPhoneNumber key, which reads as unconfirmed.
        if (PlayerPrefs.HasKey("PhoneNumber")) {
            phoneNumberConfirm = PlayerPrefs.GetInt("confirmPhoneNumber") == 1 ? true : false;
        }

        if (PlayerPrefs.HasKey("canChangeName")) {
            canChangeName = PlayerPrefs.GetInt("canChangeName") == 1 ? true : false;
        }
    }
    public static void SetNullInfo()
    {
        // Sets exactly the ten backed-up fields, in memory only; phone, verification and rename
        // state keep their previous values.
        userName = "Tester";
		email = "tester@mail.example";
		registered = true;
		gold = 1000;
		score = 1000;
		xp = 1000;
		minXp = 500;
		maxXp = 1200;
		level = 1;
		token = "0000";
	}

	public static void SetRegistered() {
		registered = true;
		PlayerPrefs.SetInt("Registered", 1);
	}
	/// <summary>
	/// Unlike the other setters, this one writes PlayerPrefs to disk at once with Save.
	/// </summary>
	public static void SetUnRegistered() {
		registered = false;
		PlayerPrefs.SetInt("Registered", 0);
		PlayerPrefs.Save();
	}

    private static bool offlineMode;
    public static bool OfflineMode { get { return offlineMode; }}
    /// <summary>
    /// Offline mode only turns on, and nothing in this class clears it. The account menus check it
    /// before opening their popups.
    /// </summary>
    public static void SetOffline() {
        offlineMode = true;
    }
}
