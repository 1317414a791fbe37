using System;
using System.Linq;
using System.Reflection;
using SimpleJSON;
using Xunit;

public class FoundationTests : GameTest
{
    // Keys a login reply leaves out read as null, 0 and false (a full reply: StartUpTests).
    [Fact]
    public void LoginReplyWithKeysMissingReadsThemAsNothing()
    {
        JSONNode data = JSONNode.Parse("{\"Msg\":\"OK\",\"Data\":{\"UserName\":\"ali\",\"Step\":2,\"Gold\":7,\"VerifiedContact\":1,\"PhoneNumber\":\"0\",\"Token\":\"t\"}}")["Data"];
        PlayerInfo.SetInfo(data);
        Assert.Equal(("ali", "", 7, 0, 0, true, false), (PlayerInfo.UserName, PlayerInfo.Email, PlayerInfo.Gold, PlayerInfo.Score, PlayerInfo.Xp, PlayerInfo.ConfirmMail, PlayerInfo.VerifiedPhoneGift));
        Assert.Equal(0, Achievements.GetAchievementListCount());
    }

    // Login keeps a backup while the new account loads: either way back gives the old name and token.
    [Fact]
    public void TemporaryLoginInfoRollsBackAndRestoresTheOldToken()
    {
        PlayerInfo.SetInfo(JSONNode.Parse("{\"UserName\":\"ali\",\"VerifiedContact\":0,\"PhoneNumber\":\"0\",\"Token\":\"t\"}"));
        PlayerInfo.SetTemproryInfo(JSONNode.Parse("{\"Token\":\"t2\"}"));
        Assert.True(PlayerInfo.RestoreInfo());
        Assert.Equal(("ali", "t"), (PlayerInfo.UserName, PlayerInfo.Token));
        PlayerInfo.BackUpInfo();
        Assert.True(PlayerInfo.RollBackTemproryInfo());
        Assert.Equal("t", PlayerInfo.Token);
    }

    // Every sentence is looked up in both languages within the tables, and a code name reads the
    // first commit's text it stands for (the English table gives OpenUrl its own).
    [Fact]
    public void SentencesReadTheFirstCommitTextsInBothLanguages()
    {
        FieldInfo table = typeof(Language).GetField("sentenceRepository", BindingFlags.NonPublic | BindingFlags.Static);
        try
        {
            string[] texts = new[] { LanguageType.English, LanguageType.Persian }.SelectMany(language =>
            {
                Language.GameLanguage = language;
                table.SetValue(null, null);
                Assert.All(Enum.GetValues<Sentence>(), s => Language.GetSentence(s));
                return new[] { Language.GetSentence(Sentence.NewSongs), Language.GetSentence(Sentence.OpenUrl) };
            }).ToArray();
            Assert.Equal(new[] { "New Songs", "Open Link", "جدیدها", "بازکردن آدرس" }, texts);
        }
        finally
        {
            Language.GameLanguage = LanguageType.Persian;
            Language.SetPersianSentenceRepository();
        }
    }
}
