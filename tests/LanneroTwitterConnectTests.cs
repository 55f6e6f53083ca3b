/*
 * Each test opens the Twitter dialog from a built title menu, advances the Engine clock frame by
 * frame or in seconds, and checks the menu's message text, the posts recorded in
 * SoomlaProfile.Posts and when the dialog shuts. The state starts on the first frame after
 * opening, and the post follows on the second. Each close comes between 0.9 and 1.1 seconds after
 * the last message. Every test begins with Engine.Reset and an empty post list, so no login, post
 * or log line carries over between tests.
 */
using Soomla.Profile;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LanneroTwitterConnectTests
{
    readonly TitleMenuManager menu;
    readonly LanneroTwitterConnect dialog;

    public LanneroTwitterConnectTests()
    {
        Engine.Reset();
        SoomlaProfile.Posts.Clear();
        menu = new GameObject("TitleMenu").AddComponent<TitleMenuManager>();
        menu.titleMenuPanel = new GameObject("TitlePanel");
        menu.messagePanel = new GameObject("MessagePanel");
        menu.messageText = menu.messagePanel.AddComponent<Text>();
        var dialogObject = new GameObject("TwitterDialog");
        // The object is inactive while the component is added and disabled. Activating it
        // afterwards leaves the dialog idle until Open sets enabled, as the title menu's button
        // would.
        dialogObject.SetActive(false);
        dialog = dialogObject.AddComponent<LanneroTwitterConnect>();
        dialog.enabled = false;
        dialogObject.SetActive(true);
    }

    /// <summary>As the title menu's button opens the dialog.</summary>
    void Open(TWITTER_ACTION_FSM action)
    {
        // The action is stored before enabling, so it is already in place when the dialog starts
        // on its first frame.
        GameManager.Instance.TWITTER_ACTION_STATE = action;
        menu.titleMenuPanel.SetActive(false);
        dialog.enabled = true;
    }

    [Fact]
    public void StatusIsPostedAndTheDialogClosesAndOpensAgain()
    {
        Open(TWITTER_ACTION_FSM.UPDATE_STATUS);
        Assert.True(GameManager.Instance.IsSocialDialogOpen);
        // The first frame performs the login; the post only appears after the second frame.
        Engine.RunFrame();
        Assert.Equal("Login Succesfull", menu.messageText.text);
        Engine.RunFrame();
        Assert.Equal(new[] { "UPDATE_STATUS: My New Status" }, SoomlaProfile.Posts);
        Assert.Equal("Tweet Successful", menu.messageText.text);
        // The close timer is checked on both sides: the dialog is still enabled at 0.9 seconds and
        // disabled by 1.1 seconds.
        Engine.RunFor(0.9f);
        Assert.True(dialog.enabled);
        Engine.RunFor(0.2f);
        Assert.False(dialog.enabled);
        // Closing logs out of Twitter and shows the title panel again. It also hides the message
        // panel and clears IsSocialDialogOpen, so a second Open starts fresh.
        Assert.False(SoomlaProfile.IsLoggedIn(Provider.TWITTER));
        Assert.True(menu.titleMenuPanel.activeSelf);
        Assert.False(menu.messagePanel.activeSelf);
        Assert.False(GameManager.Instance.IsSocialDialogOpen);

        SoomlaProfile.Posts.Clear();
        Open(TWITTER_ACTION_FSM.UPDATE_STATUS);
        Engine.RunFrame();
        Engine.RunFrame();
        Assert.True(dialog.enabled);
        Assert.Equal("UPDATE_STATUS: My New Status", SoomlaProfile.Posts[0]);
    }

    /// <summary>
    /// UPLOAD_IMAGE passes no strings, so params yields an empty array and the test expects nothing
    /// to be posted.
    /// </summary>
    [Theory]
    [InlineData(TWITTER_ACTION_FSM.UPDATE_STORY, "UPDATE_STORY: Rescue Birds from cages and be a 'BIRD SAVIOR'")]
    [InlineData(TWITTER_ACTION_FSM.LIKE_PAGE, "LIKE: examplesoft.page")]
    [InlineData(TWITTER_ACTION_FSM.INVITE, "INVITE: Welcome to Examplesoft")]
    [InlineData(TWITTER_ACTION_FSM.UPDATE_SCREENSHOT, "UPLOAD_IMAGE: Title Screen Shot")]
    [InlineData(TWITTER_ACTION_FSM.UPLOAD_IMAGE)]
    public void EachActionPostsOnlyWhatItChoseAndCloses(TWITTER_ACTION_FSM action, params string[] posts)
    {
        Open(action);
        Engine.RunFrame();
        Engine.RunFrame();
        Assert.Equal(posts, SoomlaProfile.Posts);
        Engine.RunFor(1.1f);
        Assert.False(dialog.enabled);
    }

    [Fact]
    public void WithoutInternetNothingIsPostedAndTheDialogCloses()
    {
        // With no network, the message is set as soon as the dialog is enabled, before any frame
        // runs, and no login line is ever logged.
        Application.internetReachability = NetworkReachability.NotReachable;
        Open(TWITTER_ACTION_FSM.UPDATE_STATUS);
        Assert.Equal("No Internet Available", menu.messageText.text);
        Engine.RunFrame();
        Assert.DoesNotContain("SoomlaProfile: Login TWITTER", Debug.History);
        Engine.RunFor(1.1f);
        Assert.False(dialog.enabled);
        Assert.Empty(SoomlaProfile.Posts);
        Assert.False(GameManager.Instance.IsSocialDialogOpen);
    }

    [Fact]
    public void FailedLoginShowsItsMessageAndCloses()
    {
        // NextLogin decides the outcome of the next login attempt only.
        SoomlaProfile.NextLogin = SoomlaProfile.LoginResult.Failed;
        Open(TWITTER_ACTION_FSM.UPDATE_STATUS);
        Engine.RunFrame();
        Assert.Equal("Login Failed", menu.messageText.text);
        Engine.RunFor(1.1f);
        Assert.False(dialog.enabled);
        Assert.Empty(SoomlaProfile.Posts);
    }

    [Fact]
    public void EscapeClosesTheDialogWhileNotLoggedIn()
    {
        SoomlaProfile.NextLogin = SoomlaProfile.LoginResult.Cancelled;
        Open(TWITTER_ACTION_FSM.UPDATE_STATUS);
        Engine.RunFrame();
        Assert.Equal("Login Cancelled", menu.messageText.text);
        // Escape closes the dialog within one frame, instead of waiting for the one-second timer.
        Input.PressKey(KeyCode.Escape);
        Engine.RunFrame();
        Assert.False(dialog.enabled);
        Assert.Empty(SoomlaProfile.Posts);
    }
}
