/*
 * Supplies the game's user-facing text for one language at a time, together with the layout
 * direction that goes with it. Both depend on the static GameLanguage field. LanguageDirection is
 * derived from it once, during static initialization, but the text table is built from it only at
 * the first GetSentence call, so the two can disagree if GameLanguage is assigned between those
 * moments. GetSentence is the read path. It calls SetSentenceRepository, which dispatches to one
 * builder method that allocates a fresh string array and fills it slot by slot, using Sentence
 * values as indices. Every later lookup reads that shared array until a public builder replaces
 * it.
 */
using arrange;
using UnityEngine;

/// <summary>
/// Static and internal, so every caller in the assembly reads and writes the same GameLanguage,
/// LanguageDirection and sentence table. A language switch made from one screen is seen by all
/// others, but the derived fields keep their old content until they are rebuilt.
/// </summary>
internal static class Language
{
    /// <summary>
    /// Read by the initializer on the next line, so this field must stay declared above
    /// LanguageDirection. Static fields are initialized in the order they are written, and moving
    /// it below would make SetLanguageDirection see the enum's default value instead of Persian.
    /// </summary>
    public static LanguageType GameLanguage = LanguageType.Persian;
    /// <summary>
    /// Worked out once, when the class is first used. Assigning GameLanguage later does not update
    /// this unless SetLanguageDirection runs again.
    /// </summary>
    public static ArrangeDirection LanguageDirection = SetLanguageDirection();

    /// <summary>
    /// Stays null until the first GetSentence call, then holds the table for whichever language was
    /// set at that moment. Later changes to GameLanguage do not rebuild it; only a direct call to
    /// one of the Set...SentenceRepository methods replaces it.
    /// </summary>
    private static string[] sentenceRepository = null;

    /// <summary>
    /// Looks up a sentence by its enum value, which is used directly as the array index. A Sentence
    /// value at or above the array length throws IndexOutOfRangeException instead of returning
    /// empty.
    /// </summary>
    public static string GetSentence(Sentence sentenceID)
    {
        // Builds the table lazily, so only the chosen language's strings are ever allocated.
        if (sentenceRepository == null)
        {
            // The table is picked from GameLanguage as it stands here, not as it stood when the
            // class was initialized. Setting GameLanguage before the first lookup is therefore
            // enough to choose the language of the text, but it does not change LanguageDirection.
            SetSentenceRepository();
        }

        // The cast takes the enum's underlying integer without checking that it names a defined
        // member, so a Sentence made from an arbitrary int reaches the indexer unchanged. A
        // negative value throws IndexOutOfRangeException just as a value of 311 or more does.
        int ID = (int) sentenceID;
        // A key the current language never assigns stays null in the array, so this returns an
        // empty string rather than null. An entry set to "" comes back the same way, so callers
        // cannot tell the two apart.
        if (sentenceRepository[ID] != null)
        {
            // Strings are immutable, so handing out the stored reference lets callers keep or pass
            // the text around without any way to alter the shared table through it.
            return sentenceRepository[ID];
        }
        
        // Because string.Empty comes back instead of null, a caller can assign the result to a
        // text component or concatenate it without a null check. A key with no text for the
        // current language shows up as blank text rather than as an exception at the caller.
        return string.Empty;
    }

    /// <summary>
    /// Picks which table to build from GameLanguage. A value not listed here leaves the repository
    /// untouched.
    /// </summary>
    private static void SetSentenceRepository()
    {
        // GameLanguage is public and mutable, so the value read here is whatever was last
        // assigned. It may differ from the value LanguageDirection was computed from during static
        // initialization.
        switch (GameLanguage)
        {
            case LanguageType.English:
                // The English builder is private, so this branch is the only way the English table
                // gets built. The Persian and Arabic builders are public and can also be reached
                // from outside the class without going through this switch.
                SetEnglishSentenceRepository();
                break;
            case LanguageType.Persian:
                // Persian is also GameLanguage's initial value, so this is the branch taken when
                // nothing assigns the language before the first lookup.
                SetPersianSentenceRepository();
                break;
            case LanguageType.Arabic:
                SetArabicSentenceRepository();
                break;
        }
    }

    public static void SetArabicSentenceRepository() {

    }

    /// <summary>
    /// Sets LanguageDirection as well as returning it, so an explicit call after changing
    /// GameLanguage brings the field up to date. Any language not listed falls back to
    /// right-to-left.
    /// </summary>
    private static ArrangeDirection SetLanguageDirection()
    {
        // The same three languages are listed here as in SetSentenceRepository. A language added
        // to one switch has to be added to the other as well, or its text and its direction will
        // come from different rules.
        switch (GameLanguage)
        {
            case LanguageType.Arabic:
                // The assignment inside the return stores the direction and yields it in one
                // expression. During static initialization the field initializer then assigns the
                // same returned value again, so the field ends up identical whether this method is
                // reached from the initializer or from a later direct call.
                return (LanguageDirection = ArrangeDirection.RightToLeft);

            case LanguageType.English:
                // English is the only listed language laid out left to right. For example, with
                // GameLanguage set to English before the class is first touched, LanguageDirection
                // starts as LeftToRight. With the default Persian it starts as RightToLeft.
                return (LanguageDirection = ArrangeDirection.LeftToRight);

            case LanguageType.Persian:
                // Persian gives the same right-to-left result as Arabic. Since Persian is also the
                // initial language, a class first used without any language change starts with
                // RightToLeft here.
                return (LanguageDirection = ArrangeDirection.RightToLeft);
        }

        // Unlike the listed cases, this fallback returns RightToLeft without assigning the field,
        // so a direct call for an unlisted language leaves LanguageDirection as it was. Only the
        // static initializer stores this fallback, through its own assignment of the returned
        // value.
        return ArrangeDirection.RightToLeft;
    }

    /// <summary>
    /// Public, so calling it directly swaps the whole table to Persian no matter what GameLanguage
    /// says; LanguageDirection is not changed by this.
    /// </summary>
    public static void SetPersianSentenceRepository()
    {
        // The length must stay greater than the largest Sentence value that is assigned below or
        // looked up. A new enum member past this bound throws on assignment here, or on lookup in
        // GetSentence.
        sentenceRepository = new string[311]; // No of Sentences
        // Each slot is addressed by its key, so the order of the lines below does not matter. If a
        // key is assigned twice, the later line wins.
        sentenceRepository[(int)Sentence.Empty] = string.Empty;
        //-- Register Menu
        sentenceRepository[(int)Sentence.Register_Title                           ] = "ثبت نام";
        // The Persian table stores Latin text for this key, identical to the English table's
        // value, so this label reads the same whichever of the two languages is active.
        sentenceRepository[(int)Sentence.Register_Button_Title                    ] = "Sign Up";
        sentenceRepository[(int)Sentence.Register_Section_Songbook                ] = "دفترچه موسیقی";
        // The trailing space is part of the stored value and comes back from GetSentence as
        // written. Nothing in this class trims entries, so spaces at either end of a literal reach
        // the caller.
        sentenceRepository[(int)Sentence.Register_Section_DailyChallenge          ] = "مسابقات روزانه ";
        sentenceRepository[(int)Sentence.Register_Section_Store                   ] = "فروشگاه";
        sentenceRepository[(int)Sentence.Register_Section_Achievements            ] = "دستاوردها";
        sentenceRepository[(int)Sentence.Register_Section_Credits                 ] = "سازندگان";
        // The credits keys come in pairs: a Section key holds a role title and a Persons key holds
        // the names under it. Each half is looked up separately, so a new role needs both a title
        // entry and a names entry in each language table.
        sentenceRepository[(int)Sentence.Credits_Title_Norbevex_Game_Stuio         ] = "استودیو بازی سازی آوا";
        sentenceRepository[(int)Sentence.Credits_Section_Studio_Manager           ] = "مدیر استودیو";
        sentenceRepository[(int)Sentence.Credits_Persons_Studio_Manager           ] = "آرمان کاویان";
        sentenceRepository[(int)Sentence.Credits_Section_Project_Manager          ] = "مدیر پروزه";
        sentenceRepository[(int)Sentence.Credits_Persons_Project_Manager          ] = "داریوش نیکان";
        sentenceRepository[(int)Sentence.Credits_Section_Designer                 ] = "طراح بازی";
        sentenceRepository[(int)Sentence.Credits_Persons_Designer                 ] = "نسرین پارسا";
        sentenceRepository[(int)Sentence.Credits_Section_Musician                 ] = "کارگردان صدا و موسیقی";
        sentenceRepository[(int)Sentence.Credits_Persons_Musician                 ] = "کیان فرزاد";
        sentenceRepository[(int)Sentence.Credits_Section_Programmers              ] = "برنامه نویسان";
        // "\n\n" puts an empty line between names, which lets several people share one Persons
        // entry. A name added to such a list should use the same double break to keep the spacing
        // even.
        sentenceRepository[(int)Sentence.Credits_Persons_Programmers              ] = "لیلا نادری\n\nبابک رستمی";
        sentenceRepository[(int)Sentence.Credits_Section_Server_Programmer        ] = "برنامه نویس سرور";
        sentenceRepository[(int)Sentence.Credits_Persons_Server_Programmer        ] = "امید صادقی";
        sentenceRepository[(int)Sentence.Credits_Section_Artist                   ] = "طراح هنری";
        sentenceRepository[(int)Sentence.Credits_Persons_Artist                   ] = "رضا مرادی";
        sentenceRepository[(int)Sentence.Credits_Section_VisualEffects            ] = "جلوه های بصری";
        sentenceRepository[(int)Sentence.Credits_Persons_VisualEffects            ] = "نوید جعفری";
        sentenceRepository[(int)Sentence.Credits_Section_Support                  ] = "پشتیبانی";
        sentenceRepository[(int)Sentence.Credits_Persons_Support                  ] = "پویا آزادی";
        sentenceRepository[(int)Sentence.Credits_Section_SocialConnection         ] = "روابط عمومی";
        sentenceRepository[(int)Sentence.Credits_Persons_SocialConnection         ] = "حامد زارعی";
        sentenceRepository[(int)Sentence.Credits_Section_Marketing         ] = "بازاریابی";
        sentenceRepository[(int)Sentence.Credits_Persons_Marketing         ] = "آرش رحیمی";
        sentenceRepository[(int)Sentence.Credits_Thanks_to                        ] = "با تشکر از";
        // Three names separated by blank lines. The English entry for this key holds four, so the
        // credit lists have different lengths in the two languages.
        sentenceRepository[(int)Sentence.Credits_Persons_Other_Thanks             ] = "بهنام اسدی\n\nمجید قاسمی\n\nسینا حیدری";
        // The reward amount 20 is written into the Persian text itself, while the English entry
        // for this key carries a "%s" token. A caller that fills "%s" changes nothing here, and a
        // different reward means editing this literal by hand.
        sentenceRepository[(int)Sentence.Register_By_Email_Title                  ] = "با وارد کردن  یک ایمیل معتبر\n20 سکه جایزه بگیرید ";
        // The same fixed amount as the email entry above, also with no token, so only the English
        // text reflects a value supplied at runtime.
        sentenceRepository[(int)Sentence.Register_By_Phone_Title                  ] = "با وارد کردن  یک شماره همراه اول معتبر\n20 سکه جایزه بگیرید ";
        sentenceRepository[(int)Sentence.Register_Password                        ] = "کلمه عبور";
        sentenceRepository[(int)Sentence.Register_RepeatPassword                  ] = "تکرار کلمه عبور";
        sentenceRepository[(int)Sentence.Register_AlreadyRegistered               ] = "قبلا ثبت نام کرده ام";
        sentenceRepository[(int)Sentence.Register_UserName                        ] = "نام کاربری";
        sentenceRepository[(int)Sentence.Register_Email_Exist_Error               ] = "ایمیل شما در سیستم ثبت شده است. لطفا ایمیل دیگری را وارد نمایید .";
        sentenceRepository[(int)Sentence.Register_Successful                      ] = "ثبت نام شما با موفقیت انجام شد";
        sentenceRepository[(int)Sentence.Register_Unsuccessful                    ] = "ثبت نام شما ناموفق بود";
        sentenceRepository[(int)Sentence.Register_Please_Wait                     ] = "لطفا منتظر بمانید ";
        // "\n" splits the prompt into two display lines. The reward amount 20 again appears as
        // fixed text in the second line rather than through a token.
        sentenceRepository[(int)Sentence.Register_Please_EnterEmail               ] = "لطفا کد تاییدیه ای که به ایمیل شما فرستاده شده است\nرا وارد کنید تا 20 سکه جایزه بگیرید";
        sentenceRepository[(int)Sentence.Register_Please_EnterPhoneNumber         ] = "لطفا کد تاییدیه ای که به شماره وارد شده، فرستاده شده است\nرا وارد کنید.";
        sentenceRepository[(int)Sentence.Register_EnterCode_PlaceHolder                 ] = "کد را اینجا وارد نمایید";
        sentenceRepository[(int)Sentence.Register_Confirm_Code                    ] = "تایید کد ";
        sentenceRepository[(int)Sentence.Register_Resend_Code                     ] = "ارسال مجدد تاییدیه";
        // "%s" is a token that calling code replaces with a value; it is not handled in this
        // class. Translations must keep such tokens so the substitution still finds them.
        sentenceRepository[(int)Sentence.Profile_Title_1                          ] = "پروفایل %s";
        // Profile_Title is the plain heading, and Profile_Title_1 above is the variant with a name
        // token. Callers choose which key to ask for; this class never chooses between them.
        sentenceRepository[(int)Sentence.Profile_Title                            ] = "پروفایل";
        sentenceRepository[(int)Sentence.Profile_My_Songs_Title                   ] = "آهنگ های من";
        sentenceRepository[(int)Sentence.Profile_New_Songs_Title                  ] = "جدیدها";
        sentenceRepository[(int)Sentence.Profile_All_Songs_Title                  ] = "همه آهنگ ها";
        sentenceRepository[(int)Sentence.Profile_Level_Title                      ] = "سطح";
        sentenceRepository[(int)Sentence.Profile_Search_PlaceHolder               ] = "نام آهنگ را اینجا وارد نمایید ";
        sentenceRepository[(int)Sentence.Profile_No_Music_In_This_Category        ] = "هیچ موزیکی در این دسته وجود ندارد ";
        sentenceRepository[(int)Sentence.Music_Loading                            ] = "در حال بارگذاری";
        sentenceRepository[(int)Sentence.Music_Choose_An_Instrument_Title         ] = "انتخاب ساز ";
        sentenceRepository[(int)Sentence.Music_Hard_Diff                          ] = "آسان";
        sentenceRepository[(int)Sentence.Music_Normal_Diff                        ] = "متوسط";
        sentenceRepository[(int)Sentence.Music_Easy_Diff                          ] = "سخت";
        // The "%s" comes after " : ", so the score the caller supplies lands at the end of the
        // text in logical order. The English entry for this key has the same single token after a
        // colon.
        sentenceRepository[(int)Sentence.Music_Best_Score                         ] = "بهترین امتیاز شما : %s";
        sentenceRepository[(int)Sentence.Music_Resume_Game                        ] = "بازگشت به بازی";
        sentenceRepository[(int)Sentence.Music_Restart_Game                       ] = "بارگذاری مجدد";
        sentenceRepository[(int)Sentence.Music_Exit                               ] = "خروج از بازی";
        // Eight Music_NoteDesc labels follow, one per key. The English table assigns the same
        // eight keys, so each of these labels has text in both languages.
        sentenceRepository[(int)Sentence.Music_NoteDesc_Awesome                   ] = "عالیه";
        sentenceRepository[(int)Sentence.Music_NoteDesc_Great                     ] = "خیلی خوبه";
        sentenceRepository[(int)Sentence.Music_NoteDesc_Nice                      ] = "خوبه";
        sentenceRepository[(int)Sentence.Music_NoteDesc_Early                     ] = "زود زدی";
        sentenceRepository[(int)Sentence.Music_NoteDesc_Late                      ] = "دیر زدی";
        sentenceRepository[(int)Sentence.Music_NoteDesc_High                      ] = "خیلی چپی";
        sentenceRepository[(int)Sentence.Music_NoteDesc_Low                       ] = "خیلی راستی";
        sentenceRepository[(int)Sentence.Music_NoteDesc_Wrong                     ] = "درست نزدی";
        sentenceRepository[(int)Sentence.Music_Please_Wait                        ] = "لطفا کمی منتظر بمانید";
        // The Latin "Xp" stays inside the Persian string. The English table uses the same
        // abbreviation, so both languages show the same unit name.
        sentenceRepository[(int)Sentence.Music_End_Total_XP                       ] = "Xp کسب شده";
        sentenceRepository[(int)Sentence.Music_End_Score                          ] = "امتیاز کسب شده";
        sentenceRepository[(int)Sentence.Music_End_Replay                         ] = "بازی مجدد";
        sentenceRepository[(int)Sentence.Music_End_NewMusic                       ] = "موزیک جدید";
        sentenceRepository[(int)Sentence.Music_LeaderBoard_Title                  ] = "نفرات برتر";
        // One key per weekday, seven in all, from Saturday through Friday. The English table
        // assigns the same seven keys, so no day falls back to empty text in either language.
        sentenceRepository[(int)Sentence.Music_LeaderBoard_Saturday               ] = "شنبه";
        sentenceRepository[(int)Sentence.Music_LeaderBoard_Sunday                 ] = "یکشنبه";
        sentenceRepository[(int)Sentence.Music_LeaderBoard_Monday                 ] = "دوشنبه";
        sentenceRepository[(int)Sentence.Music_LeaderBoard_Tuesday                ] = "سه شنبه";
        sentenceRepository[(int)Sentence.Music_LeaderBoard_Wednesday              ] = "چهارشنبه";
        sentenceRepository[(int)Sentence.Music_LeaderBoard_Thursday               ] = "پنجشنبه";
        sentenceRepository[(int)Sentence.Music_LeaderBoard_Friday                 ] = "جمعه";
        sentenceRepository[(int)Sentence.Music_LeaderBoard_TimeUp                 ] = "وقت به اتمام رسیده";
        sentenceRepository[(int)Sentence.Music_LeaderBoard_Played                 ] = "بازی شده";
        sentenceRepository[(int)Sentence.Music_LeaderBoard_NoParticipation        ] = "عدم شرکت شما";
        sentenceRepository[(int)Sentence.Music_LeaderBoard_NoRecord               ] = "هیچ رکوردی ثبت نشده است";
        // Another entry whose trailing space is stored with the text and returned as written, as
        // with several others in this table.
        sentenceRepository[(int)Sentence.Store_Title_Buy_Pack                     ] = "خرید بسته موزیک ";
        sentenceRepository[(int)Sentence.Store_Title_Buy_Coin                     ] = "خرید سکه";
        sentenceRepository[(int)Sentence.Store_Title_Coin                         ] = "ستاره";
        sentenceRepository[(int)Sentence.General_Defualt_Name                     ] = "ناشناس";
        // The General_Offline entries each repeat the same second sentence after "\n". Nothing
        // here builds them from a shared piece, so a change to that instruction has to be repeated
        // in every entry that carries it.
        sentenceRepository[(int)Sentence.General_Offline_No_Login                 ] = "در حالت آفلاین امکان ورود وجود ندارد.\nلطفا از بازی خارج شده و به صورت آنلاین وارد شوید.";
        sentenceRepository[(int)Sentence.General_Offline_No_Change_Email          ] = "در حالت آفلاین امکان تغییر ایمیل وجود ندارد.\nلطفا از بازی خارج شده و به صورت آنلاین وارد شوید.";
        sentenceRepository[(int)Sentence.General_Offline_No_Change_Pass           ] = "در حالت آفلاین امکان تغییر رمز عبور وجود ندارد.\nلطفا از بازی خارج شده و به صورت آنلاین وارد شوید.";
        sentenceRepository[(int)Sentence.General_Offline_No_Buy_Song              ] = "در حالت آفلاین امکان خرید موزیک وجود ندارد.\nلطفا از بازی خارج شده و به صورت آنلاین وارد شوید.";
        sentenceRepository[(int)Sentence.General_Offline_No_Buy_Pack              ] = "در حالت آفلاین امکان خرید بسته موسیقی وجود ندارد.\nلطفا از بازی خارج شده و به صورت آنلاین وارد شوید.";
        sentenceRepository[(int)Sentence.General_Offline_No_Challenges            ] = "در حالت آفلاین امکان ورود به بخش مسابقات روزانه وجود ندارد.\nلطفا از بازی خارج شده و به صورت آنلاین وارد شوید.";
        sentenceRepository[(int)Sentence.General_Offline_No_Change_Account        ] = "در حالت آفلاین امکان تغییر حساب کاربری وجود ندارد.\nلطفا از بازی خارج شده و به صورت آنلاین وارد شوید.";
        sentenceRepository[(int)Sentence.General_Offline_No_Achievement           ] = "در حالت آفلاین امکان مشاهده دستاوردها وجود ندارد.\nلطفا از بازی خارج شده و به صورت آنلاین وارد شوید.";
        sentenceRepository[(int)Sentence.General_Offline_No_Email_Confirmation    ] = "در حالت آفلاین امکان تأیید ایمیل وجود ندارد.\nلطفا از بازی خارج شده و به صورت آنلاین وارد شوید.";
        sentenceRepository[(int)Sentence.General_Offline_No_SignUp                ] = "در حالت آفلاین امکان ثبت نام وجود ندارد.\nلطفا از بازی خارج شده و به صورت آنلاین وارد شوید.";
        sentenceRepository[(int)Sentence.General_Offline_No_Buy_Coin              ] = "در حالت آفلاین امکان خرید سکه وجود ندارد.\nلطفا از بازی خارج شده و به صورت آنلاین وارد شوید.";
        sentenceRepository[(int)Sentence.General_Offline_No_ChangePhoneNumber     ] = "در حالت آفلاین امکان ثبت شماره تلفن جدید وجود ندارد.\nلطفا از بازی خارج شده و به صورت آنلاین وارد شوید.";
        sentenceRepository[(int)Sentence.General_Offline_No_ConfirmPhoneNumber    ] = "در حالت آفلاین امکان تأیید شماره تلفن وجود ندارد.\nلطفا از بازی خارج شده و به صورت آنلاین وارد شوید.";
        sentenceRepository[(int)Sentence.General_Offline_No_RemoveNumber          ] = "در حالت آفلاین امکان حذف شماره تلفن وجود ندارد.\nلطفا از بازی خارج شده و به صورت آنلاین وارد شوید.";
        sentenceRepository[(int)Sentence.General_Offline_No_ChangeUserName        ] = "در حالت آفلاین امکان تغییر نام وجود ندارد.\nلطفا از بازی خارج شده و به صورت آنلاین وارد شوید.";
        // Placed among the offline entries but, unlike them, it holds a single line with no
        // second-line instruction after a "\n".
        sentenceRepository[(int)Sentence.General_Offline_No_ChangePhoneNumber_ErrorNotHamraheAval ] = "شماره تلفن وارد شده ، یک شماره همراه اول معتبر نیست.";
        sentenceRepository[(int)Sentence.General_Login_Error                      ] = "لطفا از بازی خارج شده و به صورت آنلاین وارد شوید";
        sentenceRepository[(int)Sentence.General_Input_Invalid_Email              ] = "ایمیل وارد شده صحیح نیست";
        sentenceRepository[(int)Sentence.General_Input_Invalid_Code               ] = "کد وارد شده صحیح نیست";
        sentenceRepository[(int)Sentence.General_Input_Invalid_Phone              ] = "شماره تلفن وارد شده صحیح نیست";
        sentenceRepository[(int)Sentence.General_Input_Invalid_Password           ] = "رمز عبور وارد شده صحیح نیست";
        // A leading space is part of this value and is returned as stored. Its English counterpart
        // has no leading space.
        sentenceRepository[(int)Sentence.General_Input_Invalid_Password_And_User_Name] = " رمز عبور یا نام کاربری وارد شده صحیح نیست";
        // "%s" stands where the minimum length goes. If a caller substitutes 6, for instance, the
        // 6 takes the token's place in the middle of the sentence. The extra space before the
        // literal is outside the quotes and does not reach the stored text.
        sentenceRepository[(int)Sentence.General_Input_Invalid_Password_Limit     ] =  "رمز عبور باید حداقل %s حرف داشته باشد";
        sentenceRepository[(int)Sentence.General_Input_Invalid_Password_Match      ] =  "رمزهای عبور باهم همخواني ندارند";
        // The leading space sits inside the quotes, so it is part of what GetSentence returns for
        // this key.
        sentenceRepository[(int)Sentence.General_LogOut                           ] = " ورود با کاربر دیگر";
        sentenceRepository[(int)Sentence.General_LogOut_Confirmation              ] = "خروج";
        sentenceRepository[(int)Sentence.Error_Wait_For_Process                   ] = "لطفا تا پایان عملیات منتظر بمانید";
        // Good, Great, Normal and Bad are four rating words assigned in both tables under the same
        // keys, so each rating has text in either language.
        sentenceRepository[(int)Sentence.Good                                     ] = "خوبه";
        sentenceRepository[(int)Sentence.Great                                    ] = "بسیار عالی";
        sentenceRepository[(int)Sentence.Normal                                   ] = "بد نبود";
        sentenceRepository[(int)Sentence.Bad                                      ] = "خیلی بد بود";
        sentenceRepository[(int)Sentence.UnRegistered                             ] = "ثبت نشده";
        sentenceRepository[(int)Sentence.EmailConfirmation                        ] = "تأیید ایمیل";
        sentenceRepository[(int)Sentence.PhoneNumberConfirmation                  ] = "تأیید شماره تلفن";
        sentenceRepository[(int)Sentence.Claimed                                  ] = "دریافت شده";
        // " \n " splits this into two lines. The second line starts with a space because the space
        // after the break is inside the literal.
        sentenceRepository[(int)Sentence.Achievement_Failed_Connection            ] = "امکان برقرای ارتباط با سرور امکان پذیر نیست. \n برای دریافت جایزه به بخش دستاوردها مراجعه کنید.";
        sentenceRepository[(int)Sentence.General_Failed_Connection                ] = "امکان برقرای ارتباط با سرور امکان پذیر نیست.";
        sentenceRepository[(int)Sentence.Achievements_ClaimReward                 ] = "دریافت جایزه";
        sentenceRepository[(int)Sentence.Achievements_ClaimReward_Fail            ] = "دریافت جایزه";
        sentenceRepository[(int)Sentence.Register_Mail_Success                    ] = "ایمیل شما با موفقیت ثبت شد";
        sentenceRepository[(int)Sentence.Register_Password_Success                ] = "رمز عبور شما با موفقیت ثبت شد";
        sentenceRepository[(int)Sentence.Register_Number_Success                  ] = "شماره تلفن شما با موفقیت ثبت شد";
        sentenceRepository[(int)Sentence.Register_Mail_Equal                      ] = "ایمیل وارد شده مشابه ایمیل فعلی است";
        sentenceRepository[(int)Sentence.Register_Mail_Unsuccess                  ] = "به علت بروز مشکل ایمیل شما ثبت نشد";
        sentenceRepository[(int)Sentence.Register_Password_Unsuccess              ] = "به علت بروز مشکل رمز عبور شما ثبت نشد";
        sentenceRepository[(int)Sentence.Register_Phone_Unsuccess                 ] = "به علت بروز مشکل شماره تلفن شما ثبت نشد";
        sentenceRepository[(int)Sentence.Login_Unsuccess                          ] = "بروز مشکل در عملیات ورود";
        sentenceRepository[(int)Sentence.Register_Unsuccess                       ] = "بروز مشکل در عملیات ثبت نام";
        sentenceRepository[(int)Sentence.NewVersion_Unsuccess                     ] = "بروز مشکل در دانلود نسخه جدید ";
        // Holds two different tokens, "%s" and "%d". Any translation of this entry must keep both.
        sentenceRepository[(int)Sentence.Shop_PackBuy_Confirmation                ] = "آیا مایل به خرید بسته %s تومانی از خط به\n شماره %d هستید؟";
        // General_NO and General_No, which is assigned further down, are two different enum
        // members whose names differ only in letter case. Each has its own slot and its own text,
        // so changing one leaves the other as it was.
        sentenceRepository[(int)Sentence.General_NO                               ] = "خیر";
        sentenceRepository[(int)Sentence.Shop_PackBuy_Unsuccess_MobileInterCharge ] = "شارژ پولی خط وارد شده برای این خرید کافی نیست. ";
        sentenceRepository[(int)Sentence.Shop_PackBuy_Unsuccess_Coins             ] = "تعداد سکه های شما برای این خرید کافی نیست. ";
        sentenceRepository[(int)Sentence.Shop_PackBuy_Bazaar_Unsuccess            ] = "در پرداخت شما مشکلی پیش آمده است. \n لطفا با پشتیبانی تماس بگیرید";
        sentenceRepository[(int)Sentence.Music_File_Not_Found                     ] = "فایل های مورد نظر برای اجرای این موزیک یافت نشد";
        sentenceRepository[(int)Sentence.General_Music                            ] = "موزیک";
        // Register_SendEmail_Success and SendEmail_Success further down hold near-identical texts
        // under separate keys. Editing the wording of one does not change the other.
        sentenceRepository[(int)Sentence.Register_SendEmail_Success               ] = "ایمیل تأییدیه با موفقیت ارسال شد";
        sentenceRepository[(int)Sentence.Register_SendEmail_Fail                  ] = "این ایمیل قبلا در سیستم ثبت شده است";
        sentenceRepository[(int)Sentence.General_Code                             ] = "کد";
        // "\n" breaks the long purchase notice into two display lines. NewLine_Ban further down
        // carries almost the same wording under its own key.
        sentenceRepository[(int)Sentence.Get_Confirm_Pass                         ] = "لطفاً يک شماره همراه اول جهت خريد وارد نماييد. مبلغ خریدهای شما \nاز اعتبار سيم کارت کاسته و يا بر روي قبض ماهانه افزوده مي شود.";
        sentenceRepository[(int)Sentence.Get_Confirm_Code                         ] = "لطفا یک کد معتبر را وارد نمایید.";
        sentenceRepository[(int)Sentence.Get_Confirm_Email                        ] = "لطفا یک ایمیل معتبر را وارد نمایید.";
        sentenceRepository[(int)Sentence.SendEmail_Success                        ] = "ایمیل تأییدیه با موفقیت ارسال شد.";
        sentenceRepository[(int)Sentence.SendSMS_Success                          ] = "پیامک تأییدیه با موفقیت ارسال شد.";
        sentenceRepository[(int)Sentence.User_Name_Already_Taken                  ] = "این نام کاربری قبلا انتخاب شده است.";
        sentenceRepository[(int)Sentence.Shop_Coin                                ] = "سکه";
        sentenceRepository[(int)Sentence.Loading_Sending                          ] = "در حال ارسال ...";
        sentenceRepository[(int)Sentence.Error_Please_Confirm_To_Continue         ] = "هیچ بسته ای برای فروش وجود ندارد ";
        sentenceRepository[(int)Sentence.Error_Loading_Data_Invalid               ] = "در حال بارگذاری اطلاعات. لطفاً دوباره تلاش کنید";
        sentenceRepository[(int)Sentence.General_Continue                         ] = "ادامه";
        sentenceRepository[(int)Sentence.Error_LoadingChallenges                  ] = "در حال آماده سازی برای آغاز مسابقه \n  لطفا منتظر بمانید";
        sentenceRepository[(int)Sentence.Challenges_Start_FailedChallenge         ] = "شروع مسابقه با مشکل مواجه شد. \n لطفا دوباره تلاش نمایید.";
        sentenceRepository[(int)Sentence.NewVersion_Started_DownloadRenameError   ] = "بارگذاری نسخه جدید با مشکل مواجه شد";
        sentenceRepository[(int)Sentence.Error_In_Challenges                      ] = "بروز خطا در سیستم\n لطفا از این بخش خارج شده و دوباره وارد شوید";
        sentenceRepository[(int)Sentence.No_Challenges                            ] = "هیچ مسابقه ای برا نمایش وجود ندارد.";
        // Hour_Left, Minute_Left and Second_Left hold only the unit words, with no token. Any
        // number shown next to them has to be joined by calling code, not by this table.
        sentenceRepository[(int)Sentence.Hour_Left                                ] = "ساعت مانده";
        sentenceRepository[(int)Sentence.Minute_Left                              ] = "دقیقه مانده";
        sentenceRepository[(int)Sentence.Second_Left                              ] = "ثانیه مانده";
        // One "%s" for the size in megabytes, followed by a trailing space that is kept in the
        // stored value.
        sentenceRepository[(int)Sentence.NewVersion_Download_Size_in_MB           ] = "نسخه جدید بازی با حجم %s مگابایت آماده دانلود است ";
        sentenceRepository[(int)Sentence.BanUser_Permanent                        ] = "حساب شما مسدود شده است";
        sentenceRepository[(int)Sentence.BanUser_Temporary                        ] = "حساب شما موقتا مسدود شده است";
        sentenceRepository[(int)Sentence.Player_CanBuyPack                        ] = "قابلیت خرید بسته کارت در آینده برای شما باز خواهد شد";
        // The three Learn_Stage title entries, one per stage key, are assigned in both tables.
        sentenceRepository[(int)Sentence.Learn_Stage1_TitleKey1                   ] = "نت ها رو روی خط بزن";
        sentenceRepository[(int)Sentence.Learn_Stage2_TitleKey1                   ] = "نت های هم ردیف رو با چند انگشت و همزمان بزن";
        sentenceRepository[(int)Sentence.Learn_Stage3_TitleKey1                   ] = "آفرین. ادامه بده";
        // Each Musician_ challenge text below carries one "%s" for a number. The English entries
        // for the same keys also hold exactly one, so a caller fills the same count of values in
        // either language.
        sentenceRepository[(int)Sentence.Musician_LearnChallenge_Title1LevelKey   ] = "باید به سطح %s برسی";
        sentenceRepository[(int)Sentence.Musician_EndChallenge_Title1LevelKey     ] = "به سطح %s رسیدی";
        sentenceRepository[(int)Sentence.Musician_LevelN                          ] = "سطح %s";
        sentenceRepository[(int)Sentence.Musician_LearnChallenge_Title1StarKey    ] = "باید %s تا ستاره بگیری";
        sentenceRepository[(int)Sentence.Musician_EndChallenge_Title1StarKey      ] = "%s ستاره گرفتی";
        sentenceRepository[(int)Sentence.Musician_N_Stars                         ] = "%s ستاره";
        // "%c" is a separate token from "%s" here, standing for the category in these challenge
        // texts.
        sentenceRepository[(int)Sentence.Musician_N_from_XCategory                ] = "%s تا از %c";
        // Double spaces around the tokens are stored and returned as written. A caller that
        // replaces "%s" and "%c" leaves those spaces in place around the values.
        sentenceRepository[(int)Sentence.Musician_LearnChallenge_Title1Category1Key] = "باید  %s تا آهنگ جدید از دسته  %c بزنی.";
        sentenceRepository[(int)Sentence.Musician_EndChallenge_Title1Category1Key ] = "%s آهنگ جدید از دسته %c زدی.";
        // Ends with ": ", which leaves a space before whatever the caller appends. The English
        // entry for this key ends the same way.
        sentenceRepository[(int)Sentence.YourReward                               ] = "جایزه شما : ";
        sentenceRepository[(int)Sentence.ResponseAddedCoins                       ] = "%s سکه به سکه های شما اضافه شد.";
        sentenceRepository[(int)Sentence.Close                                    ] = "بستن";
        // "\n" splits the text into displayed lines. The numbered steps are laid out by these
        // breaks, not by the UI.
        sentenceRepository[(int)Sentence.NewVersion_XDirectDownload_HowToFix      ] = "لطفا اقدامات زير را انجام دهيد:\n1)از وصل بودن اينترنت خود اطمينان پيدا کنيد. \n2) همه برنامه هاي فيلترشکن فعال را ببنديد. \n3)از داشتن حافظه به اندازه حجم فايل در حال دانلود اطمينان حاصل کنيد. \n3)دکمه تلاش مجدد را کليک کنيد. \n4)در صورت بروز مجدد مشکل، مي توانيد باکليلک بر دکمه دانلود مستقيم،\n4)به صورت دستي بازي را از سايت رسمي بازي ملوديا دانلود و سپس نصب نماييد.";
        // The text refers to an address below it, but this string contains no address. Whatever is
        // shown there does not come from this entry.
        sentenceRepository[(int)Sentence.NewVersion_XCompletedDownload_Instruction] = "در صورت بروز مشکل در نصب بازي مي توانيد آن را\nبه صورت دستي از آدرس زير نصب نماييد.";
        sentenceRepository[(int)Sentence.AccountSettings_NewMail                  ] = "ایمیل فعلی : ";
        sentenceRepository[(int)Sentence.AccountSettings_OldMail                  ] = "ایمیل قبلی : ";
        sentenceRepository[(int)Sentence.NewUpdate_Downloaded_Completely          ] = "نسخه جدید به طور کامل دانلود شده است.";
        sentenceRepository[(int)Sentence.NewUpdate_InstallNow                     ] = "همین الان نصب کن";
        sentenceRepository[(int)Sentence.NewUpdate_InstallLater                   ] = "بعدا یادآوری کن";
        // Almost the same text as Get_Confirm_Pass, stored again under this key. A wording change
        // made in one place does not carry over to the other.
        sentenceRepository[(int)Sentence.NewLine_Ban                              ] = "لطفاً يک شماره همراه اول جهت خريد وارد نماييد. مبلغ مورد نظر \nاز اعتبار سيم کارت کاسته و يا بر روي قبض ماهانه افزوده مي شود.";
        // "\n" puts the question on a second line. Musician_NotUnlocked just below holds the same
        // first line on its own.
        sentenceRepository[(int)Sentence.Musician_NotUnlocked_UnlockNow           ] = "سطح شما پايين تر از سطح مورد نياز این موزیک است.\nآیا مایل به پرداخت سکه برای نواختن آن هستید؟";
        sentenceRepository[(int)Sentence.Musician_NotUnlocked                     ] = "سطح شما پايين تر از سطح مورد نياز این موزیک است.";
        // The pack size 3 is fixed text in this string. The same is true of the counts in the
        // description entry a few lines below; neither comes from a token.
        sentenceRepository[(int)Sentence.PlayGame_Pack_ConfirmBuy                 ] = "آيا مايل به خريد بسته موزیک 3 تایی هستید؟";
        sentenceRepository[(int)Sentence.PlayGame_Song_ConfirmBuy                 ] = "آيا مايل به خريد اين موزيک هستيد؟ ";
        // Assigned an empty literal, so GetSentence returns "" for this key exactly as if it were
        // unset.
        sentenceRepository[(int)Sentence.PlayGame_Song_ConfirmBuyCoins            ] = "";
        // "\n\n" leaves a blank line before the closing sentence. The numbers 3 and 30 are written
        // into the text, so they do not follow any runtime value.
        sentenceRepository[(int)Sentence.PlayGame_Pack_ConfirmBuyDescription      ] = "هر بسته شامل 3 موزیک شانسی است  که حتما يکی از موزيک ها غيرتکراري است.\nدر صورت تکراری بودن موزیک ها،خود به خود 30 درصد هزنيه آن به شما برگشت داده مي شود.\n\nشانس خود را امتحان کنید.";
        sentenceRepository[(int)Sentence.PlayGame_Exit_Description                ] = "آيا مي خواهيد از بازي خارج شويد؟";
        sentenceRepository[(int)Sentence.NewVersionMSG_DownloadNow                ] = "همين حالا دانلود کن";
        sentenceRepository[(int)Sentence.NewVersionMSG_Download_During_Gameplay   ] = "در طول بازي دانلود کن";
        sentenceRepository[(int)Sentence.NewVersionMSG_Try_Again                  ] = "تلاش مجدد";
        // The trailing space is stored with the text and returned as written.
        sentenceRepository[(int)Sentence.NewVersionMSG_Play_Offline               ] = "ورود آفلاین ";
        sentenceRepository[(int)Sentence.NewVersionMSG_Direct_Download            ] = "دانلود مستقيم از سايت";
        sentenceRepository[(int)Sentence.Music_Not_In_Playlist                    ] = "موزیک مورد نظر در لیست آهنگ های شما قرار ندارد";
        sentenceRepository[(int)Sentence.NoInternetConnection                     ] = "خطا در اتصال به اینترنت \n  لطفا اینترنت خود را چک کنید";
        sentenceRepository[(int)Sentence.LeaderBoard_TimeOver                     ] = "وقت شما برای ثبت رکورد به اتمام رسیده است";
        sentenceRepository[(int)Sentence.Profile_Change_Email                     ] = "تغییر ایمیل";
        sentenceRepository[(int)Sentence.Profile_Change_PhoneNumber               ] = "تغییر شماره تلفن";
        sentenceRepository[(int)Sentence.Profile_Change_Password                  ] = "تغییر رمز عبور";
        // General_Yes is assigned next to General_Not_Now and General_No. In this table those two
        // hold the same word, while the English table gives them different words.
        sentenceRepository[(int)Sentence.General_Yes                              ] = "بله";
        sentenceRepository[(int)Sentence.General_Not_Now                          ] = "بیخیال";
        sentenceRepository[(int)Sentence.General_No                               ] = "بیخیال";
        // Plain text here, while the English entry for the same key wraps part of its text in
        // rich-text bold tags.
        sentenceRepository[(int)Sentence.General_Exit_AppliCation                 ] = "اخبار و جديد ترين نسخه بازي را از www.melodiagame.example دريافت نماييد";
        sentenceRepository[(int)Sentence.General_Exit                             ] = "خروج";
        sentenceRepository[(int)Sentence.General_Attention                        ] = "توجه";
        sentenceRepository[(int)Sentence.Error_NoMusicFound                       ] = "هیچ موزیکی یافت نشد.";
        sentenceRepository[(int)Sentence.WelcomeMSG                               ] = "به ملودیا خوش آمدید";
        sentenceRepository[(int)Sentence.Achievements_Today                       ] = "امروز";
        sentenceRepository[(int)Sentence.Profile_UserInfo_Email                   ] = "ایمیل";
        sentenceRepository[(int)Sentence.Profile_UserInfo_Email_Register          ] = "ثبت ایمیل";
        sentenceRepository[(int)Sentence.Profile_UserInfo_Password_Register       ] = "ثبت رمز عبور";
        // Profile_UserInfo_PhoneNumber_Register and Profile_UserInfo_Change_PhoneNumber further
        // down hold identical text under two keys. The English entries for these keys differ from
        // each other.
        sentenceRepository[(int)Sentence.Profile_UserInfo_PhoneNumber_Register    ] = "ثبت شماره تلفن";
        sentenceRepository[(int)Sentence.Profile_UserInfo_Change_Email            ] = "ایمیل جدید را اینجا وارد نمایید ";
        sentenceRepository[(int)Sentence.General_Confirm                          ] = "تأیید";
        sentenceRepository[(int)Sentence.Profile_UserInfo_Change_PhoneNumber      ] = "ثبت شماره تلفن";
        // An example number is part of this literal. Nothing in this class formats, checks or
        // fills it.
        sentenceRepository[(int)Sentence.Profile_UserInfo_Change_PhoneNumber_Placeholder] = "شماره مانند 09121234567 را وارد نماييد";
        sentenceRepository[(int)Sentence.General_WithDiscount1                    ] = "خرید با کسر";
        sentenceRepository[(int)Sentence.Error_NoMucisInThisCategory              ] = "هیچ موسیقی در این دسته وجود ندارد.";
        // A currency word with no token. The amount it labels is not part of this entry and has to
        // be supplied next to it by calling code.
        sentenceRepository[(int)Sentence.NumberTomans                             ] = "تومان";
        sentenceRepository[(int)Sentence.GeneralWelcomeMSG                        ] = "حیف شد";
        sentenceRepository[(int)Sentence.Error_GameSection_CantRegister           ] = "شما قبلا این جایزه را دریافت کرده اید.";
        sentenceRepository[(int)Sentence.Learn_Stage3_measureDescription          ] = "مانده";
        sentenceRepository[(int)Sentence.General_Description_Fail                 ] = "شرکت ناموفق شما";
        sentenceRepository[(int)Sentence.Toast_Successful_SignIn                  ] = "ورود با موفقیت انجام شد.";
        sentenceRepository[(int)Sentence.Toast_Failed_SignIn                      ] = "ورود ناموفق بود.";
        sentenceRepository[(int)Sentence.Toast_Failed_SendSMS                     ] = "ارسال پیامک ناموفق بود.";
        sentenceRepository[(int)Sentence.Toast_Failed_SendMail                    ] = "ارسال ایمیل ناموفق بود.";
        sentenceRepository[(int)Sentence.Toast_Successful_Buy                     ] = "خرید با موفقیت انجام شد.";
        sentenceRepository[(int)Sentence.Toast_Failed_Buy                         ] = "خرید ناموفق بود.";
        sentenceRepository[(int)Sentence.Error_LoadingMusic                       ] = "خطا در بارگذاری موزیک";
        sentenceRepository[(int)Sentence.More_Set_User_Name_Unsuccess_Wrong_Input ] = "لطفا یک نام کاربردی معتبر وارد نمایید";
        sentenceRepository[(int)Sentence.General_Loading_Data_Failure             ] = "بارگذاری اطلاعات ناموفق بود.";
        sentenceRepository[(int)Sentence.General_Loading_Information              ] = " در حال بارگذاری اطلاعات. لطفا منتظر بمانید.";
        sentenceRepository[(int)Sentence.Get_Confirm_Already_Picked_User_Name     ] = "شما قبلا نام کاربری خود را انتخاب کرده اید.";
        sentenceRepository[(int)Sentence.FreeSongs_Title                          ] = "آهنگ های رایگان";
        sentenceRepository[(int)Sentence.NewVersionMSG_DownloadCompleted          ] = "اتمام عملیات بارگذاری نسخه جدید و شروع نصب برنامه";
        sentenceRepository[(int)Sentence.NewVersionMSG_Downloading                ] = "در حال بارگذاری نسخه جدید با حجم %s مگابایت";
        sentenceRepository[(int)Sentence.Player_Move_Other_Player                 ] = "انتقال به دستگاه دیگر";
        sentenceRepository[(int)Sentence.InputPlaceHolder_Phone_Number            ] = "شماره تلفن";
        // The "%s" is in the first line, before the "\n". The second line is fixed text.
        sentenceRepository[(int)Sentence.CoinPack_PhoneNumber_Registered          ] = "شما شماره تلفن %s را ثبت کرده اید\n اما هنوز آن را تأیید نکرده اید.";
        sentenceRepository[(int)Sentence.Achievements_Confirm_Number              ] = "تایید شماره تلفن";
        sentenceRepository[(int)Sentence.Achievements_Unconfirmed                 ] = "تایید نشده";
        // The same fixed reward amount 20 appears here as in the registration prompts, again with
        // no token for a runtime value.
        sentenceRepository[(int)Sentence.CoinPack_PhoneNumber_Confirmed           ] = "لطفا کد تاییدیه ای که به شماره وارد شده، فرستاده شده است\nرا وارد کنید تا 20 سکه جایزه بگیرید.";
        // Holds one "%s", while the English entry for this key holds two. The number of values a
        // caller fills therefore differs with the active language.
        sentenceRepository[(int)Sentence.CoinPack_PhoneNumber_Confirmed_OldNumber ] = "شما پیش از این تعداد %s سکه با این شماره خریداری\n  کرده اید که به مجموع سکه های شما اضافه شد.";
        sentenceRepository[(int)Sentence.CoinPack_PhoneNumber_Already_Registered  ] = "شماره تلفن وارد شده قبلا در سیستم ثبت شده است.لطفا شماره تلفن همراه اول دیگری را وارد نمایید.";
        sentenceRepository[(int)Sentence.Shop_Buy_In_Future                       ] = "این قابلیت در آینده برای شما باز خواهد شد";
        sentenceRepository[(int)Sentence.Profile_RemoveNumber_Title               ] = "حذف شماره تلفن";
        sentenceRepository[(int)Sentence.Profile_RemoveNumber_No_Number           ] = "هیچ شماره تلفن همراه اولی برای حذف وجود ندارد.";
        // The "%s" is followed by " \n", so the substituted number ends the first line and the
        // question goes on in the second.
        sentenceRepository[(int)Sentence.Profile_RemoveNumber_Confirmation        ] = "آیا مایل به حذف شماره تلفن %s \nاز حساب کاربری خود هستید؟";
        sentenceRepository[(int)Sentence.Profile_RemoveNumber_Failed              ] = "بروز مشکل در حذف شماره ";
        sentenceRepository[(int)Sentence.Profile_RemoveNumber_Success             ] = "شماره تلفن شما با موفقیت حذف شد.";
        // One "%s" for the count of seconds. For example, a caller filling in 5 gets the count 5
        // in place of the token.
        sentenceRepository[(int)Sentence.General_Please_Wait_ForXSecond           ] = "لطفا %s ثانیه منتظر بمانید.";
        sentenceRepository[(int)Sentence.Music_End_Slow_Internet                  ] = "سرعت اینترنت پایین است.\n آیا مایل به تلاش مجدد برای ثبت رکورد خود هستید؟";
        // The breaks are placed so that each line fits the panel; changing the wording may need
        // the breaks moved.
        sentenceRepository[(int)Sentence.Challenge_Title                          ] = "هر روز می تونی توی مسابقات سراسری ملودیا شرکت کنی!\nحواست باشه آهنگ های پیشنهادی رو باید رو حالت سخت بزنی\n اگه جزو 50 نفر برتر باشی،بعد از اتمام مسابقه، با سر زدن به لیست \nهمون آهنگی که زدی 10 سکه جایزه می گیری.";
        // Three short lines separated by "\n", with the first two each ending in a comma.
        sentenceRepository[(int)Sentence.Challenge_AchievementHowTo                ] = "برای بدست آوردن دستاورد خاص،\nبا توجه به بسته و تعداد آهنگ خواسته شده،\nآهنگ هایی رو بزن که تا به حال نزدی.";
        sentenceRepository[(int)Sentence.Musician_Stage_GoMenu                    ] = "آهنگ بزن";
        // "\n" splits the notice from the question. The cost itself is not in this text and has to
        // be shown by the caller, next to the short Musician_Stage_SubmitAgain entry two lines
        // below.
        sentenceRepository[(int)Sentence.Musician_Stage_SubmitAgain_Description   ] = "شما قبلا در مسابقه رکورد خود را ثبت کرده اید.\nآیا مایل به انجام بازی مجدد برای ثبت رکورد با کسر مبلغ زیر هستید؟";
        sentenceRepository[(int)Sentence.Musician_Stage_SubmitAgain               ] = "تلاش مجدد با";
        sentenceRepository[(int)Sentence.Menu_settings                            ] = "تنظیمات";
        sentenceRepository[(int)Sentence.Error_SubmitNotAllowed                   ] = "شما اجازه ثبت رکورد جدید در این مسابقه را ندارید.";
        // Four lines separated by "\n". The last line is a short legend that pairs the Latin "Xp"
        // with its Persian word.
        sentenceRepository[(int)Sentence.Achievements_LevelPromotionDescription   ] = "برای ارتقاء سطح خود و باز کردن موزیک های جدید باید\nموزیک ها رو در هر سه حالت آسان، متوسط و سخت بزنی و\nو امتیاز و تجربه کسب کنی\n Xp : تجربه";
        sentenceRepository[(int)Sentence.MoreSettings_Change_Name                 ] = "تغییر نام";
        // This key and MoreSettings_Change_Name above are separate entries whose texts differ only
        // by the note in parentheses.
        sentenceRepository[(int)Sentence.MoreSettings_Change_Name_Once_Only       ] = "تغییر نام (یکبار)";
        sentenceRepository[(int)Sentence.MoreSettings_Change_UserName             ] = " تغییر نام کاربری";
        sentenceRepository[(int)Sentence.MoreSettings_Change_UserName_Description ] = "فقط یکبار امکان تغییر نام وجود دارد. \n آیا مایل به تغییر نام خود هستید؟";
        // The first "\n" puts a leading space and the first word on a line of their own, above the
        // instruction.
        sentenceRepository[(int)Sentence.MoreSettings_Change_UserName_Instruction ] = " توجه\nتنها یکبار امکان تغییر نام وجود دارد، پس در انتخاب نام دلخواه خود دقت کنید.";
        sentenceRepository[(int)Sentence.MoreSettings_Change_UserName_EnterName   ] = "نام جدید خود را اینجا وارد کنید";
        sentenceRepository[(int)Sentence.MoreSettings_Not_Allowed                 ] = "شما اجازه تغییر نام را ندارید.";
        sentenceRepository[(int)Sentence.MoreSettings_Type_User_Name              ] = "لطفا یک نام کاربری وارد کنید.";
        sentenceRepository[(int)Sentence.MoreSettings_Equal_UserName              ] = "نام کاربری وارد شده مشابه نام کاربری فعلی است.";
        sentenceRepository[(int)Sentence.Achievements_History_Special             ] = "دستاورد خاص";
        sentenceRepository[(int)Sentence.Achievements_History_Normal              ] = "سایر دستاوردها";
        sentenceRepository[(int)Sentence.Credits_With_Thanks_To                   ] = "با تشکر فراوان از";
        sentenceRepository[(int)Sentence.Credits_With_Thanks_To_Name              ] = "مینا شریفی";
        // Only the Persian table assigns Achievements_OpenWebsite, and only the English table
        // assigns OpenUrl. A lookup of either key in the other language returns the empty string.
        sentenceRepository[(int)Sentence.Achievements_OpenWebsite                 ] = "بازکردن آدرس";
        // The last Persian entry. "\n" splits the error from the request to try again, and the
        // second line starts with a space.
        sentenceRepository[(int)Sentence.Shop_Pack_Store_Error                    ] = "بروز خطا در عملیات بازار\n لطفا دوباره تلاش کنید.";
    }

    /// <summary>
    /// Built from the same keys as the Persian table with the same array size. Any key missing from
    /// this method yields an empty string in English instead of failing.
    /// </summary>
    private static void SetEnglishSentenceRepository()
    {
        // Must be the same length as the Persian table, because both are indexed by one enum.
        sentenceRepository = new string[311]; // No of Sentences
        // The slot is set explicitly to the empty string, which GetSentence returns exactly as it
        // would for a slot that was never assigned.
        sentenceRepository[(int)Sentence.Empty] = string.Empty;
        //-- Register Menu
        sentenceRepository[(int)Sentence.Register_Title                           ] = "Sign Up";
        sentenceRepository[(int)Sentence.Register_Button_Title                    ] = "Sign Up";
        sentenceRepository[(int)Sentence.Register_Section_Songbook                ] = "Song Book";
        sentenceRepository[(int)Sentence.Register_Section_DailyChallenge          ] = "Daily Challenge";
        sentenceRepository[(int)Sentence.Register_Section_Store                   ] = "Store";
        sentenceRepository[(int)Sentence.Register_Section_Achievements            ] = "Achievements";
        sentenceRepository[(int)Sentence.Register_Section_Credits                 ] = "Credits";
        sentenceRepository[(int)Sentence.Credits_Title_Norbevex_Game_Stuio         ] = "Norbevex Game Studio";
        sentenceRepository[(int)Sentence.Credits_Section_Studio_Manager           ] = "Studio Manager";
        // This Section key sits earlier here than in the Persian table. Comparing the two tables
        // key by key has to go by key name, not by position.
        sentenceRepository[(int)Sentence.Credits_Section_Designer                 ] = "Game Designer";
        sentenceRepository[(int)Sentence.Credits_Persons_Studio_Manager           ] = "Arman Kavian";
        sentenceRepository[(int)Sentence.Credits_Section_Project_Manager          ] = "Project Manager";
        sentenceRepository[(int)Sentence.Credits_Persons_Project_Manager          ] = "Dariush Nikan";
        sentenceRepository[(int)Sentence.Credits_Persons_Designer                 ] = "Nasrin Parsa";
        sentenceRepository[(int)Sentence.Credits_Section_Musician                 ] = "Music & Sound director";
        sentenceRepository[(int)Sentence.Credits_Persons_Musician                 ] = "Kian Farzad";
        sentenceRepository[(int)Sentence.Credits_Section_Programmers              ] = "Programmers";
        // The same blank-line separation between names as in the Persian entry for this key.
        sentenceRepository[(int)Sentence.Credits_Persons_Programmers              ] = "Leila Naderi\n\nBabak Rostami";
        sentenceRepository[(int)Sentence.Credits_Section_Server_Programmer        ] = "ServerProgrammer";
        sentenceRepository[(int)Sentence.Credits_Persons_Server_Programmer        ] = "Omid Sadeghi";
        sentenceRepository[(int)Sentence.Credits_Section_Artist                   ] = "Artist";
        sentenceRepository[(int)Sentence.Credits_Persons_Artist                   ] = "Reza Moradi";
        sentenceRepository[(int)Sentence.Credits_Section_VisualEffects            ] = "Visual Effects";
        sentenceRepository[(int)Sentence.Credits_Persons_VisualEffects            ] = "Navid Jafari";
        sentenceRepository[(int)Sentence.Credits_Section_Support                  ] = "Support";
        sentenceRepository[(int)Sentence.Credits_Persons_Support                  ] = "Pouya Azadi";
        sentenceRepository[(int)Sentence.Credits_Section_SocialConnection         ] = "SocialConnection";
        sentenceRepository[(int)Sentence.Credits_Persons_SocialConnection         ] = "Hamed Zarei";
        sentenceRepository[(int)Sentence.Credits_Section_Marketing                ] = "Marketing";
        sentenceRepository[(int)Sentence.Credits_Persons_Marketing                ] = "Arash Rahimi";
        sentenceRepository[(int)Sentence.Credits_Thanks_to                        ] = "Thanks to";
        // Four names here against three in the Persian entry for this key. The Persian table shows
        // the fourth under Credits_With_Thanks_To_Name, which this table also assigns.
        sentenceRepository[(int)Sentence.Credits_Persons_Other_Thanks             ] = "Behnam Asadi\n\nMajid Ghasemi\n\nSina Heidari\n\nMina Sharifi";
        // Here the coin amount is a "%s" token to be filled in by calling code, not fixed text.
        sentenceRepository[(int)Sentence.Register_By_Email_Title                  ] = "Enter a valid email and win %s coins";
        // As in the email entry above, the coin amount comes in through "%s". The Persian entry
        // for this key has the amount fixed, so the token only takes effect in English.
        sentenceRepository[(int)Sentence.Register_By_Phone_Title                  ] = "Enter a valid phone number and win %s coins";
        sentenceRepository[(int)Sentence.Register_Password                        ] = "Password";
        sentenceRepository[(int)Sentence.Register_RepeatPassword                  ] = "Repeat Password";
        sentenceRepository[(int)Sentence.Register_AlreadyRegistered               ] = "I have already signed up";
        sentenceRepository[(int)Sentence.Register_UserName                        ] = "User name";
        sentenceRepository[(int)Sentence.Register_Email_Exist_Error               ] = "This email already exists in the system. Please enter another valid mail.";
        sentenceRepository[(int)Sentence.Register_Successful                      ] = "Successful Singing up.";
        sentenceRepository[(int)Sentence.Register_Unsuccessful                    ] = "Unsuccessful Signing up.";
        sentenceRepository[(int)Sentence.Register_Please_Wait                     ] = "Please wait";
        // Unlike the two registration titles above, this entry has the amount 20 fixed in the
        // text, with no token.
        sentenceRepository[(int)Sentence.Register_Please_EnterEmail               ] = "Please enter the code which has been sent to your mail to get 20 coins.";
        sentenceRepository[(int)Sentence.Register_Please_EnterPhoneNumber         ] = "Please enter the code which has been sent to your phone number.";
        sentenceRepository[(int)Sentence.Register_EnterCode_PlaceHolder           ] = "Enter the code here";
        sentenceRepository[(int)Sentence.Register_Confirm_Code                    ] = "Confirm code";
        sentenceRepository[(int)Sentence.Register_Resend_Code                     ] = "Resend the code";
        // The leading space and the "'s" after the token are part of the value. A caller who fills
        // in a name gets the possessive directly after it.
        sentenceRepository[(int)Sentence.Profile_Title_1                          ] = " %s's Profile";
        sentenceRepository[(int)Sentence.Profile_Title                            ] = "Profile";
        sentenceRepository[(int)Sentence.Profile_My_Songs_Title                   ] = "My Songs";
        sentenceRepository[(int)Sentence.Profile_New_Songs_Title                  ] = "New Songs";
        sentenceRepository[(int)Sentence.Profile_All_Songs_Title                  ] = "All Songs";
        sentenceRepository[(int)Sentence.Profile_Level_Title                      ] = "Level";
        // The apostrophe here is a curly typographic one, not the ASCII quote. It is stored and
        // returned exactly as written.
        sentenceRepository[(int)Sentence.Profile_Search_PlaceHolder               ] = "Enter the song’s name here";
        sentenceRepository[(int)Sentence.Profile_No_Music_In_This_Category        ] = "There is no music in this category";
        sentenceRepository[(int)Sentence.Music_Loading                            ] = "Loading";
        sentenceRepository[(int)Sentence.Music_Choose_An_Instrument_Title         ] = "Choose an Instrument ";
        sentenceRepository[(int)Sentence.Music_Hard_Diff                          ] = "Easy";
        sentenceRepository[(int)Sentence.Music_Normal_Diff                        ] = "Medium";
        sentenceRepository[(int)Sentence.Music_Easy_Diff                          ] = "Hard";
        // One "%s" after " : ", matching the single token in the Persian entry for this key.
        sentenceRepository[(int)Sentence.Music_Best_Score                         ] = "Pesonal Best : %s";
        sentenceRepository[(int)Sentence.Music_Resume_Game                        ] = "Resume";
        sentenceRepository[(int)Sentence.Music_Restart_Game                       ] = "Restart";
        sentenceRepository[(int)Sentence.Music_Exit                               ] = "Back to Song Book";
        sentenceRepository[(int)Sentence.Music_NoteDesc_Awesome                   ] = "Awesome";
        sentenceRepository[(int)Sentence.Music_NoteDesc_Great                     ] = "Great";
        sentenceRepository[(int)Sentence.Music_NoteDesc_Nice                      ] = "Nice";
        sentenceRepository[(int)Sentence.Music_NoteDesc_Early                     ] = "Play Slower";
        sentenceRepository[(int)Sentence.Music_NoteDesc_Late                      ] = "Play Faster";
        sentenceRepository[(int)Sentence.Music_NoteDesc_High                      ] = "Too Far Left";
        sentenceRepository[(int)Sentence.Music_NoteDesc_Low                       ] = "Too Far Right";
        sentenceRepository[(int)Sentence.Music_NoteDesc_Wrong                     ] = "Incorrect";
        sentenceRepository[(int)Sentence.Music_Please_Wait                        ] = "Please wait a few moments";
        sentenceRepository[(int)Sentence.Music_End_Total_XP                       ] = "Total Xp";
        sentenceRepository[(int)Sentence.Music_End_Score                          ] = "Total Score";
        sentenceRepository[(int)Sentence.Music_End_Replay                         ] = "Replay";
        sentenceRepository[(int)Sentence.Music_End_NewMusic                       ] = "New Song";
        sentenceRepository[(int)Sentence.Music_LeaderBoard_Title                  ] = "Leader Board";
        sentenceRepository[(int)Sentence.Music_LeaderBoard_Saturday               ] = "Saturday";
        sentenceRepository[(int)Sentence.Music_LeaderBoard_Sunday                 ] = "Sunday";
        sentenceRepository[(int)Sentence.Music_LeaderBoard_Monday                 ] = "Monday";
        sentenceRepository[(int)Sentence.Music_LeaderBoard_Tuesday                ] = "Tuesday";
        sentenceRepository[(int)Sentence.Music_LeaderBoard_Wednesday              ] = "Wednesday";
        sentenceRepository[(int)Sentence.Music_LeaderBoard_Thursday               ] = "Thursday";
        sentenceRepository[(int)Sentence.Music_LeaderBoard_Friday                 ] = "Friday";
        sentenceRepository[(int)Sentence.Music_LeaderBoard_TimeUp                 ] = "Finished";
        sentenceRepository[(int)Sentence.Music_LeaderBoard_Played                 ] = "Played";
        sentenceRepository[(int)Sentence.Music_LeaderBoard_NoParticipation        ] = "No Particpation";
        sentenceRepository[(int)Sentence.Music_LeaderBoard_NoRecord               ] = "There are No records Available";
        // The trailing space is kept, as in the Persian entry for the same key.
        sentenceRepository[(int)Sentence.Store_Title_Buy_Pack                     ] = "Purchase Song pack ";
        sentenceRepository[(int)Sentence.Store_Title_Buy_Coin                     ] = "Purchase Coin";
        sentenceRepository[(int)Sentence.Store_Title_Coin                         ] = "Star";
        sentenceRepository[(int)Sentence.General_Defualt_Name                     ] = "Unknown";
        // The <I> and </I> tags are Unity UI rich-text markup; they render as italics only where
        // the target text component has rich text enabled.
        sentenceRepository[(int)Sentence.General_Offline_No_Login                 ] = "You can not <I>Sign Up</I> in offline mode.\n Please restart the game with online mode.";
        sentenceRepository[(int)Sentence.General_Offline_No_Change_Email          ] = "You can not <I>Change Mail</I> offline mode.\n Please restart the game with online mode.";
        sentenceRepository[(int)Sentence.General_Offline_No_Change_Pass           ] = "You can not <I>Change Password</I> in offline mode.\n Please restart the game with online mode.";
        sentenceRepository[(int)Sentence.General_Offline_No_Buy_Song              ] = "You can not <I>Purchase Song</I> in offline mode.\n Please restart the game with online mode.";
        sentenceRepository[(int)Sentence.General_Offline_No_Buy_Pack              ] = "You can not <I>Purchase Pack</I> in offline mode.\n Please restart the game with online mode.";
        sentenceRepository[(int)Sentence.General_Offline_No_Challenges            ] = "You can not <I>Access To Challenges</I> in offline mode.\n Please restart the game with online mode.";
        sentenceRepository[(int)Sentence.General_Offline_No_Change_Account        ] = "You can not <I>Sign Into The Other Account</I> in offline mode.\n Please restart the game with online mode.";
        sentenceRepository[(int)Sentence.General_Offline_No_Achievement           ] = "You can not <I>Access To Achievements</I> in offline mode.\n Please restart the game with online mode.";
        sentenceRepository[(int)Sentence.General_Offline_No_Email_Confirmation    ] = "You can not <I>Mail Confirmation</I> offline mode.\n Please restart the game with online mode.";
        sentenceRepository[(int)Sentence.General_Offline_No_ChangePhoneNumber     ] = "You can not <I>ChangePhoneNumber</I> offline mode.\n Please restart the game with online mode.";
        sentenceRepository[(int)Sentence.General_Offline_No_ConfirmPhoneNumber    ] = "You can not <I>Phone Number Confirmation</I> offline mode.\n Please restart the game with online mode.";
        sentenceRepository[(int)Sentence.General_Offline_No_RemoveNumber          ] = "You can not <I>Remove Phone Number</I> offline mode.\n Please restart the game with online mode.";
        sentenceRepository[(int)Sentence.General_Offline_No_ChangeUserName        ] = "You can not <I>Change User Name</I> offline mode.\n Please restart the game with online mode.";
        sentenceRepository[(int)Sentence.General_Offline_No_ChangePhoneNumber_ErrorNotHamraheAval] = "The number is not a valid Hmarhe Aval phone number.";
        // This key and General_Offline_No_Login hold identical text in this table, including the
        // same italic tags.
        sentenceRepository[(int)Sentence.General_Offline_No_SignUp                ] = "You can not <I>Sign Up</I> in offline mode.\n Please restart the game with online mode.";
        sentenceRepository[(int)Sentence.General_Offline_No_Buy_Coin              ] = "You can not <I>Purchase Coin</I> in offline mode.\n Please restart the game with online mode.";
        sentenceRepository[(int)Sentence.General_Login_Error                      ] = "Please restart the game with online mode.";
        sentenceRepository[(int)Sentence.General_Input_Invalid_Email              ] = "Invalid Mail";
        sentenceRepository[(int)Sentence.General_Input_Invalid_Code               ] = "Invalid Code";
        sentenceRepository[(int)Sentence.General_Input_Invalid_Phone              ] = "Invalid Phone Number";
        sentenceRepository[(int)Sentence.General_Input_Invalid_Password           ] = "Invalid Password";
        sentenceRepository[(int)Sentence.General_Input_Invalid_Password_And_User_Name] = "Invalid Password Or UserName";
        // The spaces before the literal are outside the quotes and never reach the stored value.
        sentenceRepository[(int)Sentence.General_Input_Invalid_Password_Limit     ] =           "Password should contain at least %s characters.";
        sentenceRepository[(int)Sentence.General_Input_Invalid_Password_Match      ] =           "Passwords do not match.";
        sentenceRepository[(int)Sentence.General_LogOut                           ] = "Change Account";
        sentenceRepository[(int)Sentence.General_LogOut_Confirmation              ] = "Quit";
		sentenceRepository[(int)Sentence.Error_Wait_For_Process                   ] = "Please wait until the process is the done.";
        sentenceRepository[(int)Sentence.Good                                     ] = "Good";
        sentenceRepository[(int)Sentence.Great                                    ] = "Excellent";
        sentenceRepository[(int)Sentence.Normal                                   ] = "Not Bad";
        sentenceRepository[(int)Sentence.Bad                                      ] = "Too Bad";
        sentenceRepository[(int)Sentence.UnRegistered                             ] = "Unregistered";
        sentenceRepository[(int)Sentence.EmailConfirmation                        ] = "Email Confirmation";
        sentenceRepository[(int)Sentence.PhoneNumberConfirmation                  ] = "Phone Number Confirmation";
        // The leading space is inside the quotes and is returned together with the text.
        sentenceRepository[(int)Sentence.Claimed                                  ] = " Claimed";
        // "\n" followed by a space, so the second display line starts with one.
        sentenceRepository[(int)Sentence.Achievement_Failed_Connection            ] = "Could not connect to the server.\n Please check Achievements Section to claim your gift";
        sentenceRepository[(int)Sentence.General_Failed_Connection                ] = "Server connection error ";
        sentenceRepository[(int)Sentence.Achievements_ClaimReward                 ] = "Claim Gift";
        sentenceRepository[(int)Sentence.Achievements_ClaimReward_Fail            ] = "An error occurred while claiming the gift";
        sentenceRepository[(int)Sentence.Register_Mail_Success                    ] = "Your mail changed successfully";
        sentenceRepository[(int)Sentence.Register_Password_Success                ] = "Your Password changed successfully";
        sentenceRepository[(int)Sentence.Register_Number_Success                  ] = "Your phone number Changed Successfully";
        sentenceRepository[(int)Sentence.Register_Mail_Equal                      ] = "The new mail is the same as the current one";
        sentenceRepository[(int)Sentence.Register_Mail_Unsuccess                  ] = "An error occurred while registering your new mail";
        sentenceRepository[(int)Sentence.Register_Password_Unsuccess              ] = "An error occurred while registering your new password";
        sentenceRepository[(int)Sentence.Register_Phone_Unsuccess                 ] = "An error occurred while registering your phone number";
        sentenceRepository[(int)Sentence.Login_Unsuccess                          ] = "An error occurred while signing in";
        sentenceRepository[(int)Sentence.Register_Unsuccess                       ] = "An error occurred while signing up";
        sentenceRepository[(int)Sentence.NewVersion_Unsuccess                     ] = "An error occurred during downloading the new version ";
        // Keeps both "%s" and "%d" in the same order as the Persian entry, so a caller that fills
        // the tokens in order works the same way for either language.
        sentenceRepository[(int)Sentence.Shop_PackBuy_Confirmation                ] = "Do you want to purchase %s pack with number %d ?";
        // "Deny" under General_NO and "No" under General_No are separate entries. The two keys
        // differ only in letter case.
        sentenceRepository[(int)Sentence.General_NO                               ] = "Deny";
        sentenceRepository[(int)Sentence.Shop_PackBuy_Unsuccess_MobileInterCharge ] = "Your line’s credit is not enough to purchase this package.";
        sentenceRepository[(int)Sentence.Shop_PackBuy_Unsuccess_Coins             ] = "Your conis are not enough to purchase.";
        sentenceRepository[(int)Sentence.Shop_PackBuy_Bazaar_Unsuccess            ] = "An error occurred. Please contact support.";
        sentenceRepository[(int)Sentence.Music_File_Not_Found                     ] = "Missing Files";
        sentenceRepository[(int)Sentence.General_Music                            ] = "Music";
        sentenceRepository[(int)Sentence.Register_SendEmail_Success               ] = "Confirmation mail sent to your email successfully";
        sentenceRepository[(int)Sentence.Register_SendEmail_Fail                  ] = "Your email has already registered";
        sentenceRepository[(int)Sentence.General_Code                             ] = "Code";
        sentenceRepository[(int)Sentence.Get_Confirm_Pass                         ] = "Please enter a valid phone number.";
        sentenceRepository[(int)Sentence.Get_Confirm_Code                         ] = "Please enter a valid code.";
        sentenceRepository[(int)Sentence.Get_Confirm_Email                        ] = "Please enter a valid mail.";
        sentenceRepository[(int)Sentence.SendEmail_Success                        ] = "Confirmation mail sent successfully.";
        sentenceRepository[(int)Sentence.SendSMS_Success                          ] = "Confirmation SMS sent successfully.";
        sentenceRepository[(int)Sentence.User_Name_Already_Taken                  ] = "This user name has been already taken";
        sentenceRepository[(int)Sentence.Shop_Coin                                ] = "Coin";
        sentenceRepository[(int)Sentence.Loading_Sending                          ] = "Sending...";
        sentenceRepository[(int)Sentence.Error_Please_Confirm_To_Continue         ] = "There is no pack to purchase ";
        sentenceRepository[(int)Sentence.Error_Loading_Data_Invalid               ] = "Loading data. Please try again later.";
        sentenceRepository[(int)Sentence.General_Continue                         ] = "Continue";
        sentenceRepository[(int)Sentence.Error_LoadingChallenges                  ] = "Initializing  the challenge . Please wait.";
        sentenceRepository[(int)Sentence.Challenges_Start_FailedChallenge         ] = "An error occurred during challenge initialization.";
        sentenceRepository[(int)Sentence.NewVersion_Started_DownloadRenameError   ] = "An error occurred during downloading the new version.";
        sentenceRepository[(int)Sentence.Error_In_Challenges                      ] = "An error occurred. Please leave this section and try again later";
        sentenceRepository[(int)Sentence.No_Challenges                            ] = "There are No Challenges available.";
        // Unit words only, as in the Persian entries. The "(s)" in the text covers plurals; this
        // class has no plural rule.
        sentenceRepository[(int)Sentence.Hour_Left                                ] = "Hour(s) Left";
        sentenceRepository[(int)Sentence.Minute_Left                              ] = "Minute(s) Left";
        sentenceRepository[(int)Sentence.Second_Left                              ] = "Second(s) Left";
        // "%s" sits inside parentheses before the unit text, so the caller's number appears
        // between "( " and " mg )".
        sentenceRepository[(int)Sentence.NewVersion_Download_Size_in_MB           ] = "The new version is ready to download ( %s mg )";
        sentenceRepository[(int)Sentence.BanUser_Permanent                        ] = "Your account is banned.";
        sentenceRepository[(int)Sentence.BanUser_Temporary                        ] = "Your account is temporarily banned.";
        sentenceRepository[(int)Sentence.Player_CanBuyPack                        ] = "Purchasing song pack would be unlocked in near future. Stay tuned.";
        sentenceRepository[(int)Sentence.Learn_Stage1_TitleKey1                   ] = "Tap the notes while they reach to the line";
        sentenceRepository[(int)Sentence.Learn_Stage2_TitleKey1                   ] = "Tap multiple notes together";
        sentenceRepository[(int)Sentence.Learn_Stage3_TitleKey1                   ] = "Excellent. Keep up playing.";
        sentenceRepository[(int)Sentence.Musician_LearnChallenge_Title1LevelKey   ] = "You Should Reach To Level %s";
        sentenceRepository[(int)Sentence.Musician_EndChallenge_Title1LevelKey     ] = "You have Reached Level %s";
        sentenceRepository[(int)Sentence.Musician_LevelN                          ] = "Level %s";
        sentenceRepository[(int)Sentence.Musician_LearnChallenge_Title1StarKey    ] = "You Should Gain %s Stars";
        sentenceRepository[(int)Sentence.Musician_EndChallenge_Title1StarKey      ] = "You have Gained %s Stars";
        sentenceRepository[(int)Sentence.Musician_N_Stars                         ] = "%s Stars";
        // "%s" and "%c" are both present, matching the Persian entry, so the two tokens are filled
        // the same way in both languages.
        sentenceRepository[(int)Sentence.Musician_N_from_XCategory                ] = "%s from %c";
        sentenceRepository[(int)Sentence.Musician_LearnChallenge_Title1Category1Key] = "You sould play %s songs from %c Category.";
        sentenceRepository[(int)Sentence.Musician_EndChallenge_Title1Category1Key ] = "You have played %s songs from %c Category.";
        // A trailing ": " is left for a value appended by the caller, as in the Persian entry.
        sentenceRepository[(int)Sentence.YourReward                               ] = "Your Gift : ";
        sentenceRepository[(int)Sentence.ResponseAddedCoins                       ] = "%s coins added to your account.";
        sentenceRepository[(int)Sentence.Close                                    ] = "Close";
        // "\t" puts a tab after each step number inside the multi-line text.
        sentenceRepository[(int)Sentence.NewVersion_XDirectDownload_HowToFix      ] = "Please follow these instructions:\n1)\tMake sure that you are connected to the internet\n2)\tExit all the anti-filter applications on the devices \n3)\tMake sure that there is enough space on your device’s memory\n 4)\tClick try again button\n5)\tRemember that you could always download the latest version manually from the Melodia’s\n official site if needed by clicking on the Direct Download button.";
        // A single line with no break, while the Persian entry for this key is split into two
        // lines by "\n".
        sentenceRepository[(int)Sentence.NewVersion_XCompletedDownload_Instruction] = "You can install the game manually from the address below, if any problem occurred.";
        sentenceRepository[(int)Sentence.AccountSettings_NewMail                  ] = "Current Mail : ";
        sentenceRepository[(int)Sentence.AccountSettings_OldMail                  ] = "New Mail : ";
        sentenceRepository[(int)Sentence.NewUpdate_Downloaded_Completely          ] = "New Version is completely downloaded.";
        sentenceRepository[(int)Sentence.NewUpdate_InstallNow                     ] = "Install Now";
        sentenceRepository[(int)Sentence.NewUpdate_InstallLater                   ] = "Remind Me Later";
        sentenceRepository[(int)Sentence.Musician_NotUnlocked_UnlockNow           ] = "Your level is less than this music’s required level.\nDo you like to unluck it ?";
        sentenceRepository[(int)Sentence.Musician_NotUnlocked                     ] = "Your level is less than this music’s required level.";
        sentenceRepository[(int)Sentence.PlayGame_Song_ConfirmBuy                 ] = "Do you wish to purchase this song ?";
        sentenceRepository[(int)Sentence.PlayGame_Song_ConfirmBuyCoins            ] = "";
        sentenceRepository[(int)Sentence.PlayGame_Pack_ConfirmBuy                 ] = "Do you wish to purchase a song package ?";
        // Four display lines separated by "\n". The numbers 3 and 30 are written into the text, as
        // in the Persian entry for this key.
        sentenceRepository[(int)Sentence.PlayGame_Pack_ConfirmBuyDescription      ] = "There are 3 music packages in this chest. With each purchase 3 random songs will be unlocked,\nthough, some of them may be repeated. In this case 30 percent of the songs’ cost would\n return automatically. But we guarantee that one of them is new.\nTake your chance and have a try.";
        sentenceRepository[(int)Sentence.PlayGame_Exit_Description                ] = "Do really want to quit the game ?";
        sentenceRepository[(int)Sentence.NewVersionMSG_DownloadNow                ] = "Download now";
        sentenceRepository[(int)Sentence.NewVersionMSG_Download_During_Gameplay   ] = "Download during playing the game ";
        sentenceRepository[(int)Sentence.NewVersionMSG_Try_Again                  ] = "Try Again";
        sentenceRepository[(int)Sentence.NewVersionMSG_Play_Offline               ] = "Play Offline";
        sentenceRepository[(int)Sentence.NewVersionMSG_Direct_Download            ] = "Direct download ";
        sentenceRepository[(int)Sentence.Music_Not_In_Playlist                    ] = "This song does not belong to your song list.";
        sentenceRepository[(int)Sentence.NoInternetConnection                     ] = "Could not connect to the internet. Please check your connection.";
        sentenceRepository[(int)Sentence.LeaderBoard_TimeOver                     ] = "The time is up for registering your record.";
        sentenceRepository[(int)Sentence.Profile_Change_Email                     ] = "Change Mail";
        sentenceRepository[(int)Sentence.Profile_Change_PhoneNumber               ] = "Change Phone Number";
        sentenceRepository[(int)Sentence.Profile_Change_Password                  ] = "Change Password";
        sentenceRepository[(int)Sentence.General_Yes                              ] = "Yes";
        sentenceRepository[(int)Sentence.General_Not_Now                          ] = "Never Mind";
        sentenceRepository[(int)Sentence.General_No                               ] = "No";
        // <b> is rich-text bold, with the same rich-text requirement as the <I> entries above.
        sentenceRepository[(int)Sentence.General_Exit_AppliCation                 ] = "Follow Melodia's news and new versions on <b>www.melodiagame.example</b>. ";
        sentenceRepository[(int)Sentence.General_Exit                             ] = "Exit";
        sentenceRepository[(int)Sentence.General_Attention                        ] = "Attention";
        sentenceRepository[(int)Sentence.Error_NoMusicFound                       ] = "No music Found.";
        sentenceRepository[(int)Sentence.WelcomeMSG                               ] = "Welcome To Melodia";
        sentenceRepository[(int)Sentence.Achievements_Today                       ] = "Today";
        sentenceRepository[(int)Sentence.Profile_UserInfo_Email                   ] = "Email";
        sentenceRepository[(int)Sentence.Profile_UserInfo_Email_Register          ] = "Register Mail";
        sentenceRepository[(int)Sentence.Profile_UserInfo_Password_Register       ] = "Register Password ";
        sentenceRepository[(int)Sentence.Profile_UserInfo_PhoneNumber_Register    ] = "RegisterPhoneNumber";
        sentenceRepository[(int)Sentence.Profile_UserInfo_Change_Email            ] = "Enter New Email Here ";
        sentenceRepository[(int)Sentence.General_Confirm                          ] = "Confirm";
        sentenceRepository[(int)Sentence.Profile_UserInfo_Change_PhoneNumber      ] = "Register New Number";
        sentenceRepository[(int)Sentence.Profile_UserInfo_Change_PhoneNumber_Placeholder] = "Enter Phone Number Here";
        // A single word with no token. Any amount shown with it has to be placed by calling code.
        sentenceRepository[(int)Sentence.General_WithDiscount1                    ] = "Spend";
        sentenceRepository[(int)Sentence.Error_NoMucisInThisCategory              ] = "There is No Music In This Category.";
        sentenceRepository[(int)Sentence.NumberTomans                             ] = "Tomans";
        sentenceRepository[(int)Sentence.GeneralWelcomeMSG                        ] = "Combo Wasted";
        sentenceRepository[(int)Sentence.Error_GameSection_CantRegister           ] = "You have already climed this gift.";
        sentenceRepository[(int)Sentence.Learn_Stage3_measureDescription          ] = "Left";
        sentenceRepository[(int)Sentence.General_Description_Fail                 ] = "Failed In Play";
        sentenceRepository[(int)Sentence.Toast_Successful_SignIn                  ] = "Sign In Successfully.";
        sentenceRepository[(int)Sentence.Toast_Failed_SignIn                      ] = "Sign In Failed.";
        sentenceRepository[(int)Sentence.Toast_Failed_SendSMS                     ] = "Sending SMS failed.";
        sentenceRepository[(int)Sentence.Toast_Failed_SendMail                    ] = "Sending mail failed.";
        sentenceRepository[(int)Sentence.Toast_Successful_Buy                     ] = "Purchase Done Successfully.";
        sentenceRepository[(int)Sentence.Toast_Failed_Buy                         ] = "Purchase failed.";
        sentenceRepository[(int)Sentence.Error_LoadingMusic                       ] = "Error in loading Music";
        sentenceRepository[(int)Sentence.More_Set_User_Name_Unsuccess_Wrong_Input ] = " Please enter a valid user name";
        sentenceRepository[(int)Sentence.General_Loading_Data_Failure             ] = " Loading Information Failed";
        sentenceRepository[(int)Sentence.General_Loading_Information              ] = " Loading user name info";
        sentenceRepository[(int)Sentence.Get_Confirm_Already_Picked_User_Name     ] = " You have already picked a user name.";
        sentenceRepository[(int)Sentence.FreeSongs_Title                          ] = "Free Songs";
        sentenceRepository[(int)Sentence.NewVersionMSG_DownloadCompleted          ] = "Dowloading the new Version is finished. Trying to Install..";
        // The same "( %s mg )" pattern as NewVersion_Download_Size_in_MB, so the caller fills in
        // one number.
        sentenceRepository[(int)Sentence.NewVersionMSG_Downloading                ] = "Downloading new version ( %s mg )";
        sentenceRepository[(int)Sentence.Player_Move_Other_Player                 ] = "Move To Other Device";
        sentenceRepository[(int)Sentence.InputPlaceHolder_Phone_Number            ] = "Phone Number";
        // The "%s" is followed by " ,", so the substituted number is set off by a space before the
        // comma.
        sentenceRepository[(int)Sentence.CoinPack_PhoneNumber_Registered          ] = "You have registered number %s , but you did not confirm it.";
        sentenceRepository[(int)Sentence.Achievements_Confirm_Number              ] = "Confirm Number";
        sentenceRepository[(int)Sentence.Achievements_Unconfirmed                 ] = "Unconfirmed";
        // The reward 20 is fixed here, the same amount written into the Persian entry for this
        // key.
        sentenceRepository[(int)Sentence.CoinPack_PhoneNumber_Confirmed           ] = "Please enter the code which has been sent to your phone number to get 20 coins.";
        // Holds two "%s" tokens, so a caller that replaces tokens one by one has to supply two
        // values.
        sentenceRepository[(int)Sentence.CoinPack_PhoneNumber_Confirmed_OldNumber ] = "You have Purchased %s coins before with this number, So %s coins added to your acount .";
        sentenceRepository[(int)Sentence.CoinPack_PhoneNumber_Already_Registered  ] = "This phone number has been already registered. Please enter another number";
        sentenceRepository[(int)Sentence.Shop_Buy_In_Future                       ] = "This ability would be unlocked in near future. Stay tunned";
        sentenceRepository[(int)Sentence.Profile_RemoveNumber_Title               ] = "Remove Phone Number";
        sentenceRepository[(int)Sentence.Profile_RemoveNumber_No_Number           ] = "You have not registered any phone number.";
        // One "%s" for the number, the same count as in the Persian entry.
        sentenceRepository[(int)Sentence.Profile_RemoveNumber_Confirmation        ] = "Do you want to remove %s number from your account ?";
        sentenceRepository[(int)Sentence.Profile_RemoveNumber_Failed              ] = "Removing Phone Number Failed";
        sentenceRepository[(int)Sentence.Profile_RemoveNumber_Success             ] = "Phone numnber removed successfully";
        // One "%s" for the seconds. For example, filled with 3 it reads as a wait of 3 seconds.
        sentenceRepository[(int)Sentence.General_Please_Wait_ForXSecond           ] = "Please Wait For %s Seconds";
        sentenceRepository[(int)Sentence.Music_End_Slow_Internet                  ] = "Slow internet connection. \nDo you want to Try submitting your score again ?";
        sentenceRepository[(int)Sentence.Challenge_Title                          ] = "In every day challenge you will try to play the given song with hard mode. At the end of the day, top 50 players will gain 10 coins a a reward. You can get your reward  ";
        sentenceRepository[(int)Sentence.Challenge_AchievementHowTo                ] = "برای دریافت اولین دستاورد، باید از دسته مطلوب در دفترچه موسیقی\nبه تعداد خواسته شده آهنگ هایی که تا به حال ننواخته اید را تا پایان بنوازید.\n توجه فرمایید که در هر روز تنها یک بار امکان کسب این دستاورد را دارید.";
        // "\n" then a space begins the second display line.
        sentenceRepository[(int)Sentence.Musician_Stage_SubmitAgain_Description   ] = "You have done this challenge before. \n Do you like to play again with mentioned cost ?";
        sentenceRepository[(int)Sentence.Musician_Stage_GoMenu                    ] = "Play Song";
        // The trailing space separates this text from whatever the caller places after it.
        sentenceRepository[(int)Sentence.Musician_Stage_SubmitAgain               ] = "Play Agin With ";
        sentenceRepository[(int)Sentence.Menu_settings                            ] = "Settings";
        sentenceRepository[(int)Sentence.Error_SubmitNotAllowed                   ] = "You are not allowed to commit a new record for this challenge";
        sentenceRepository[(int)Sentence.Achievements_LevelPromotionDescription   ] = "For Level Promotion you should play song in easy, medium and hard mode and gain Xp.";
        sentenceRepository[(int)Sentence.MoreSettings_Change_Name                 ] = "Change Name";
        sentenceRepository[(int)Sentence.MoreSettings_Change_Name_Once_Only       ] = "Change Name (ONCE)";
        sentenceRepository[(int)Sentence.MoreSettings_Change_UserName             ] = "Change User Name";
        sentenceRepository[(int)Sentence.MoreSettings_Change_UserName_Description ] = "you can only change your name ONCE. \nDo you really like to change to your name ?";
        // The first "\n" puts "Attention" on its own line, in the same layout as the Persian entry
        // for this key.
        sentenceRepository[(int)Sentence.MoreSettings_Change_UserName_Instruction ] = "Attention\nyou can only change your name ONCE, So use it wisely.";
        sentenceRepository[(int)Sentence.MoreSettings_Change_UserName_EnterName   ] = "Enter Your New Name Here";
        sentenceRepository[(int)Sentence.MoreSettings_Not_Allowed                 ] = "You have already changed your name once.";
        sentenceRepository[(int)Sentence.MoreSettings_Type_User_Name              ] = "Please enter a name.";
        sentenceRepository[(int)Sentence.MoreSettings_Equal_UserName              ] = "New username is the same as the old one.";
        sentenceRepository[(int)Sentence.Achievements_History_Special             ] = "Special Achievement";
        sentenceRepository[(int)Sentence.Achievements_History_Normal              ] = "Other Achievements";
        sentenceRepository[(int)Sentence.Credits_With_Thanks_To                   ] = "Special Thanks";
        sentenceRepository[(int)Sentence.Credits_With_Thanks_To_Name              ] = "Mina Sharifi";
        // The last English entry. Every slot up to index 310 that no line here assigns stays null,
        // and GetSentence returns the empty string for it.
        sentenceRepository[(int)Sentence.OpenUrl                                  ] = "Open Link";
    }
}
