using System;
using System.Linq;
using System.Reflection;
using SimpleJSON;
using Xunit;

public class FoundationTests : GameTest
{
    // Issue 4: keys a login reply leaves out read as null, 0 and false (a full reply: StartUpTests).
    [Fact]
    public void LoginReplyWithKeysMissingReadsThemAsNothing()
    {
        JSONNode data = JSONNode.Parse("{\"Msg\":\"OK\",\"Data\":{\"UserName\":\"ali\",\"Step\":2,\"Gold\":7,\"VerifiedContact\":1,\"PhoneNumber\":\"0\",\"Token\":\"t\"}}")["Data"];
        PlayerInfo.SetInfo(data);
        Assert.Equal(("ali", "", 7, 0, 0, true, false), (PlayerInfo.UserName, PlayerInfo.Email, PlayerInfo.Gold, PlayerInfo.Score, PlayerInfo.Xp, PlayerInfo.ConfirmMail, PlayerInfo.VerifiedPhoneGift));
        Assert.Equal(0, Achievements.GetAchievementListCount());
    }

    // Issue 5: a sentence that had no text and the enum's last one have one in both languages.
    [Fact]
    public void SentencesHaveTextsInBothLanguages()
    {
        FieldInfo table = typeof(Language).GetField("sentenceRepository", BindingFlags.NonPublic | BindingFlags.Static);
        Sentence last = Enum.GetValues<Sentence>().Max();
        try
        {
            string[] texts = new[] { LanguageType.English, LanguageType.Persian }.SelectMany(language =>
            {
                Language.GameLanguage = language;
                table.SetValue(null, null);
                return new[] { Language.GetSentence(Sentence.BazarPurchaseFailed), Language.GetSentence(last) };
            }).ToArray();
            Assert.All(texts, Assert.NotEmpty);
            Assert.Equal(4, texts.Distinct().Count());
        }
        finally
        {
            Language.GameLanguage = LanguageType.Persian;
            Language.SetPersianSentenceRepository();
        }
    }
}
