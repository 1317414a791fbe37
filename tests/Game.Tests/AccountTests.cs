/*
 * Exercises the account popups end to end against the Server object. Each test sets up the popups
 * it needs by name and reaches a starting screen through StartUp or InMainMenu. It then fills the
 * popups' input fields and calls their click handlers directly. Where an answer comes back from a
 * request, the test asserts through Run that a condition is reached. The checks compare label
 * texts with the language sentences and compare the server's Player record with PlayerInfo. Tests
 * change server state directly, such as names, songs or the Fail table, to steer the answers, and
 * most end by asserting that no errors were logged.
 */
using System;
using ServerStandIn;
using UnityEngine;
using Xunit;

public class AccountTests : GameTest
{
    /// <summary>
    /// Reads the component from Popup.CurrentPopup, so it follows whichever popup the last Show or
    /// click handler put up.
    /// </summary>
    static T Shown<T>() where T : Component { return global::Popup.CurrentPopup.GetComponent<T>(); }

    /// <summary>
    /// Gives the exact text a label is expected to hold. It takes the sentence in the current
    /// language, puts arg in place of %s when arg is given, and then reorders the result for
    /// display with NBidi.LogicalToVisual. For example, PasswordLetterLimit with "4" gets 4 in
    /// place of %s before the reordering.
    /// </summary>
    static string Text(Sentence s, string arg = null)
    {
        string t = Language.GetSentence(s);
        return NBidi.NBidi.LogicalToVisual(arg == null ? t : t.Replace("%s", arg));
    }

    /// <summary>
    /// Fails with every logged error joined one per line, so the failure message shows what went
    /// wrong.
    /// </summary>
    static void NoErrors() { Assert.True(EngineHost.Errors.Count == 0, string.Join("\n", EngineHost.Errors)); }

    // A registered device player (step 3) through the Startup scene, then the main menu as MainMenuScene.Start sets it.
    Player InMainMenu()
    {
        Player p = Server.Device(EngineHost.DeviceId);
        p.UserName = "pia";
        p.Step = 3;
        StartUp();
        Assert.Equal("MainMenu_New", EngineHost.LoadedScene);
        LayoutController.LoadNewScene(SceneState.MainMenu);
        return p;
    }

    // The nickname popup a new player gets at start, with SignIn behind its button.
    NicknamePopup AtNickName()
    {
        Popup<NicknamePopup>("NickName");
        Popup<SignIn>("SignIn");
        StartUp();
        return Shown<NicknamePopup>();
    }

    [Fact]
    public void NicknameTakenByAnotherPlayerThenAFreeOneMovesToStep1()
    {
        NicknamePopup nick = AtNickName();
        EngineHost.Frame();
        // With the name field still empty after a frame, Continue is expected to be off.
        Assert.False(nick.ContinueBtn.interactable);
        nick.NickName.text = "sara";
        EngineHost.Frame();
        // "sara" is already taken by another player on the server.
        nick.OnContinueClick();
        Assert.True(Run(() => nick.ContinueBtn.interactable));
        // The refusal turns the button back on and shows UserNameTaken.
        Assert.Equal(Text(Sentence.UserNameTaken), nick.Message.text);
        nick.NickName.text = "nima7";
        nick.OnContinueClick();
        // A free name loads the Tutorial scene. Both the server record and PlayerInfo then carry
        // the name, and the step is 1.
        Assert.True(Run(() => EngineHost.LoadedScene == "Tutorial"));
        Player p = Server.Devices[EngineHost.DeviceId];
        Assert.Equal((1, "nima7", "nima7"), (p.Step, p.UserName, PlayerInfo.UserName));
        NoErrors();
    }

    [Fact]
    public void ARightToLeftNamePickedBeforeIsKeptAsItIsWhenTheStepMovesOn()
    {
        Server.Device(EngineHost.DeviceId).UserName = "نیما";
        NicknamePopup nick = AtNickName();
        // Continue is clicked without touching the field. The right-to-left name from the device
        // record must come back byte for byte, not reordered for display.
        nick.OnContinueClick();
        Assert.True(Run(() => EngineHost.LoadedScene == "Tutorial"));
        Assert.Equal("نیما", PlayerInfo.UserName);
        NoErrors();
    }

    [Fact]
    public void SignInChecksTheFieldsRefusesAWrongPasswordAndLoadsTheAccount()
    {
        AtNickName().OnSignInClick();
        SignIn s = Shown<SignIn>();
        // Empty fields are checked at once, with no wait, and give EnterUserName.
        s.OnClickSignIn();
        Assert.Equal(Text(Sentence.EnterUserName), s.Message.text);
        s.username.text = "sara";
        // "abc" has 3 letters, under the 4 that the PasswordLetterLimit message names.
        s.password.text = "abc";
        s.OnClickSignIn();
        Assert.Equal(Text(Sentence.PasswordLetterLimit, "4"), s.Message.text);
        s.password.text = "wrong-pass";
        s.OnClickSignIn();
        // A wrong password is answered with InvalidPasswordUserName once the button is
        // interactable again.
        Assert.True(Run(() => s.signIn.interactable));
        Assert.Equal(Text(Sentence.InvalidPasswordUserName), s.Message.text);
        s.password.text = "sara-pass";
        s.OnClickSignIn();
        // The right password loads sara's account: the main menu, 500 gold, and the device record
        // now names sara.
        Assert.True(Run(() => EngineHost.LoadedScene == "MainMenu_New"));
        Assert.Equal((500, "sara"), (PlayerInfo.Gold, PlayerInfo.UserName));
        Assert.Equal("sara", Server.Devices[EngineHost.DeviceId].UserName);
        NoErrors();
    }

    [Fact]
    public void SignInWhoseSongListFailsKeepsTheDevicePlayersTokenAndCanBeClosed()
    {
        NicknamePopup nick = AtNickName();
        // The token is kept from before sign-in, so the end of the test can show that a failed
        // sign-in leaves it unchanged.
        string token = PlayerInfo.Token;
        Server.Players.Find(p => p.UserName == "sara").Songs[9] = new SongRecord { Stars = null };	// account/songs answers 500
        nick.OnSignInClick();
        SignIn s = Shown<SignIn>();
        s.username.text = "sara";
        s.password.text = "sara-pass";
        s.OnClickSignIn();
        // Run also stops as soon as any error is logged, so NoErrors right after it reports that
        // error.
        Assert.True(Run(() => s.Message.text == Text(Sentence.ErrorInLoadingInfo) || EngineHost.Errors.Count > 0));
        NoErrors();
        Assert.Equal(token, PlayerInfo.Token);
        s.Close();
        // Once the engine destroys the popup, s compares equal to null through Object's ==
        // operator.
        Assert.True(Run(() => s == null));
    }

    [Fact]
    public void PhoneNeeds11DigitsIsConfirmedByCodeWith20CoinsOnlyTheFirstTimeAndCanBeRemoved()
    {
        Popup<AccountMenuPhone>("AccountMenuPhone");
        Popup<GetPhoneNumberPopup>("GetPhoneNumber");
        Popup<PhoneConfirm>("PhoneConfirm");
        Popup<AddCoinInfoPopup>("AddCoinInfoPopUp");
        Popup<RemovePhoneNumber>("RemovePhoneNumber");
        Player p = InMainMenu();
        global::Popup.Show("AccountMenuPhone");
        AccountMenuPhone menu = Shown<AccountMenuPhone>();
        EngineHost.Frame();
        Assert.Equal(Text(Sentence.Unregistered), menu.PhoneNumber.text);
        menu.OnChangePhoneNumberClick();
        GetPhoneNumberPopup get = Shown<GetPhoneNumberPopup>();
        // "0912111223" has 10 digits and is refused at once as InvalidPhoneNumber; the next try
        // has 11.
        get.phoneNumber.text = "0912111223";
        get.OnClickSetNumber();
        Assert.Equal(Text(Sentence.InvalidPhoneNumber), get.Message.text);
        get.phoneNumber.text = "09121112233";
        get.OnClickSetNumber();
        Assert.True(Run(() => global::Popup.Name == "PhoneConfirm"));
        // The server stores the number without its leading 0. The menu shows the number with the
        // 0, followed by the UnConfirmed mark.
        Assert.Equal("9121112233", p.Phone);
        Assert.Equal(NBidi.NBidi.LogicalToVisual("09121112233 (" + Language.GetSentence(Sentence.UnConfirmed) + ")"), menu.PhoneNumber.text);
        PhoneConfirm confirm = Shown<PhoneConfirm>();
        EngineHost.Frame();
        confirm.OnClickSendSmsAgain();
        Assert.True(Run(() => confirm.Confirm.interactable));
        Assert.Equal(Text(Sentence.SentSmsSuccessfully), confirm.Message.text);
        // "9999" is refused as InvalidCode; "1234" is the code that is accepted.
        confirm.code.text = "9999";
        confirm.OnClickConfirm();
        Assert.True(Run(() => confirm.Confirm.interactable));
        Assert.Equal(Text(Sentence.InvalidCode), confirm.Message.text);
        confirm.code.text = "1234";
        confirm.OnClickConfirm();
        Assert.True(Run(() => global::Popup.Name == "AddCoinInfoPopUp"));
        // Gold is 120 on both the client and the server, and the bit with value 2 is set in
        // Verified.
        Assert.Equal((120, 120, 2), (PlayerInfo.Gold, p.Gold, p.Verified & 2));
        Assert.Equal("09121112233", menu.PhoneNumber.text);
        // After confirmation, the confirm button is hidden.
        Assert.False(menu.ConfirmPhoneNumber.gameObject.activeSelf);
        menu.RemovePhoneNumber();
        RemovePhoneNumber remove = Shown<RemovePhoneNumber>();
        // The Fail entry makes account/setphone fail. The first removal therefore ends with the
        // popup still open and Yes interactable again.
        Server.Fail["account/setphone"] = 0;
        remove.OnClickRemove();
        Assert.True(Run(() => remove.YesBtn.interactable));
        // WWW requests run on background tasks, so the table is changed under a lock on Server.
        lock (Server) Server.Fail.Remove("account/setphone");
        remove.OnClickRemove();
        Assert.True(Run(() => remove == null));
        // After removal the server holds "" while PlayerInfo holds "0".
        Assert.Equal(("", "0"), (p.Phone, PlayerInfo.PhoneNumber));
        Assert.Equal(Text(Sentence.Unregistered), menu.PhoneNumber.text);
        menu.OnChangePhoneNumberClick();
        get = Shown<GetPhoneNumberPopup>();
        get.phoneNumber.text = "09121112233";
        get.OnClickSetNumber();
        Assert.True(Run(() => global::Popup.Name == "PhoneConfirm"));
        confirm = Shown<PhoneConfirm>();
        confirm.code.text = "1234";
        confirm.OnClickConfirm();
        // Confirming the same number a second time closes the popup with no coin popup, and gold
        // stays at 120, so the reward is paid only once.
        Assert.True(Run(() => confirm == null));
        Assert.Equal((120, 120, "09121112233"), (PlayerInfo.Gold, p.Gold, menu.PhoneNumber.text));
        NoErrors();
    }

    [Fact]
    public void NameChangesOnceAndTheSecondTryIsNotAllowed()
    {
        Popup<AccountMenuPhone>("AccountMenuPhone");
        Popup<ChangeNamePopup>("ChangeName");
        Popup<ChangeNameConfirmPopup>("ChangeNameConfirm");
        Popup<ErrorPopUp>("ErrorPopup");
        Player p = InMainMenu();
        global::Popup.Show("AccountMenuPhone");
        AccountMenuPhone menu = Shown<AccountMenuPhone>();
        EngineHost.Frame();
        menu.OnChangeNameClick();
        ChangeNamePopup change = Shown<ChangeNamePopup>();
        change.NickName.text = "pia2";
        change.OnChangeNameClick();
        Shown<ChangeNameConfirmPopup>().OnYesClick();
        // The change reloads the main menu scene, and the old account menu is then destroyed, so
        // menu equals null.
        Assert.True(Run(() => EngineHost.LoadedScene == "MainMenu_New" && menu == null));
        // After one change the server clears CanChangeName.
        Assert.Equal(("pia2", false, "pia2"), (p.UserName, p.CanChangeName, PlayerInfo.UserName));
        global::Popup.Show("AccountMenuPhone");
        menu = Shown<AccountMenuPhone>();
        EngineHost.Frame();
        // The reopened menu hides ChangeName. The handler is still called so the test can check
        // the server's refusal.
        Assert.False(menu.ChangeName.activeSelf);
        menu.OnChangeNameClick();
        change = Shown<ChangeNamePopup>();
        change.NickName.text = "pia3";
        change.OnChangeNameClick();
        EngineHost.Frame();
        // The refusal shows NotAllowChangeName in the error popup, and the name stays pia2.
        Assert.Equal(Text(Sentence.NotAllowChangeName), Shown<ErrorPopUp>().message.text);
        Assert.Equal("pia2", p.UserName);
        NoErrors();
    }

    [Fact]
    public void SignUpChecksTheMailSetsPasswordAndMailAndTheCodeConfirmsIt()
    {
        Popup<SignUp>("SignUp");
        Popup<EmialConfirm>("EmailConfirm");
        Popup<AddCoinInfoPopup>("AddCoinInfoPopUp");
        Player p = InMainMenu();
        // Step 1 is set after InMainMenu, so the sign-up visibly moves it to 3.
        p.Step = 1;
        bool done = false;
        // done becomes true only if the callback handed to Show is invoked.
        global::Popup.Show("SignUp", (Action)(() => done = true));
        SignUp up = Shown<SignUp>();
        EngineHost.Frame();
        up.password.text = up.repassword.text = "pia-pass";
        // "pia@" has no domain and is refused at once as InvalidMail.
        up.email.text = "pia@";
        up.OnClickSignUp();
        Assert.Equal(Text(Sentence.InvalidMail), up.Message.text);
        up.email.text = "pia@example.com";
        up.OnClickSignUp();
        Assert.True(Run(() => global::Popup.Name == "EmailConfirm"));
        Assert.True(done);
        // Sign-up stores the password and mail on the server and sets step 3; PlayerInfo then
        // shows the player as registered.
        Assert.Equal(("pia-pass", "pia@example.com", 3), (p.Password, p.Email, p.Step));
        Assert.Equal(("pia@example.com", true), (PlayerInfo.Email, PlayerInfo.Registered));
        EmialConfirm confirm = Shown<EmialConfirm>();
        // "4321" is the accepted mail code. It brings gold to 120 and sets ConfirmMail.
        confirm.code.text = "4321";
        confirm.OnClickGetGift();
        Assert.True(Run(() => global::Popup.Name == "AddCoinInfoPopUp"));
        Assert.Equal((120, 120, true), (PlayerInfo.Gold, p.Gold, PlayerInfo.ConfirmMail));
        NoErrors();
    }

    [Fact]
    public void AccountMenuChangesPasswordAndMail()
    {
        Popup<AccountMenu>("AccountMenu");
        Popup<ChangePassword>("ChangePassword");
        Popup<ChangeEmail>("ChangeEmail");
        Player p = InMainMenu();
        global::Popup.Show("AccountMenu");
        AccountMenu menu = Shown<AccountMenu>();
        EngineHost.Frame();
        Assert.Equal(Text(Sentence.Unregistered), menu.Email.text);
        menu.OnChangePasswordClick();
        ChangePassword pass = Shown<ChangePassword>();
        pass.password.text = "new-pass";
        // The repeat differs by one letter, so PassNoMatch appears with no wait.
        pass.repassword.text = "new-pas";
        pass.OnClickModify();
        Assert.Equal(Text(Sentence.PassNoMatch), pass.PasswordMessage.text);
        pass.repassword.text = "new-pass";
        pass.OnClickModify();
        Assert.True(Run(() => pass.Modify.interactable));
        Assert.Equal(Text(Sentence.RegisteredPasswordSuccessfully), pass.PasswordMessage.text);
        Assert.Equal("new-pass", p.Password);
        pass.Close();
        menu.OnChangeEmailClick();
        ChangeEmail mail = Shown<ChangeEmail>();
        EngineHost.Frame();
        mail.email.text = "sara@example.com";
        mail.OnClickModify();
        Assert.True(Run(() => mail.Modify.interactable));
        Assert.Equal(Text(Sentence.MailAlreadyRegistered), mail.EmailMessage.text);
        mail.email.text = "pia @example.com";
        mail.OnClickModify();
        Assert.True(Run(() => mail.Modify.interactable));
        Assert.Equal(Text(Sentence.SentMailSuccessfully), mail.EmailMessage.text);
        Assert.Equal(("pia@example.com", "pia@example.com"), (p.Email, menu.Email.text));
        // After a new mail is set, the confirm-mail button is shown.
        Assert.True(menu.ConfirmEmail.gameObject.activeSelf);
        NoErrors();
    }
}
