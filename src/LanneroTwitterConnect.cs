using System;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using Soomla.Profile;

/// <summary>
/// Twitter connect. Soomla Profile is used.
/// Login is performed.
/// Posting Feed using UpdateStory
/// Updating posting feed using UpdateStatus
/// Invtinf friends using Invite
/// Liking a pag using Like
/// Uploading curent screenShot using UploadCurrentScreenShot
/// </summary>
public class LanneroTwitterConnect : MonoBehaviour
{
    #region Constants
    /// <summary>
    /// The timeout.
    /// </summary>
    private const float timeout = 1f;
    #endregion

    #region Public Attributes
    /// <summary>
    /// The message panel.
    /// </summary>
    public GameObject messagePanel;
    #endregion

    #region Private Attributes
    /// <summary>
    /// The title menu manager.
    /// </summary>
    private TitleMenuManager titleMenuManager;

    /// <summary>
    /// Whether gameobject is intialized or not.
    /// </summary>
    private bool isInitialized;

    /// <summary>
    /// The start time.
    /// </summary>
    private float startTime;
    #endregion

    #region Protected Attributes
    /// <summary>
    /// The last response.
    /// </summary>
    protected string lastResponse = string.Empty;

    /// <summary>
    /// Display status flag
    /// </summary>
    public bool displayStatusWindowFlag = true;

    /// <summary>
    /// Display login flag.
    /// </summary>
    public bool displayLoginWindowFlag = true;
    #endregion

    /// <summary>
    /// Called once the script is enabled.
    /// Responsible for connecting to twitter
    /// Checks for internet availability.
    /// Attaches different events to twitter login + posting
    /// Initializes soomla profile.
    /// </summary>
    public void OnEnable()
    {
        titleMenuManager = FindObjectOfType<TitleMenuManager>();
        if (titleMenuManager != null)
            titleMenuManager.LoadMessagePanel("Loading Twitter...");

        GameManager.Instance.IsSocialDialogOpen = true;
        if (Util.IsInternetAvailable())
        {
            // Handlers are attached before Initialize so that events raised during initialization
            // still reach this component. They are attached only when internet is available, and
            // OnDisable removes the same set.
            ProfileEvents.OnLoginFinished += OnLoginFinished;
            ProfileEvents.OnLoginCancelled += OnLoginCancelled;
            ProfileEvents.OnLoginFailed += OnLoginFailed;
            ProfileEvents.OnLogoutFinished += OnLogoutFinished;
            ProfileEvents.OnSocialActionStarted += OnSocialActionStarted;
            ProfileEvents.OnSocialActionFailed += OnSocialActionFailed;
            ProfileEvents.OnSocialActionFinished += OnSocialActionFinished;
            ProfileEvents.OnSocialActionCancelled += OnSocialActionCancelled;
            ProfileEvents.OnSoomlaProfileInitialized += OnSoomlaProfileInitialized;
            SoomlaProfile.Initialize();
            // Both flags and the close timer are reset on every opening so that the next opening
            // logs in and posts again.
            displayStatusWindowFlag = true;
            displayLoginWindowFlag = true;
            startTime = 0;
        }
        else
        {
            if (titleMenuManager != null)
                titleMenuManager.LoadMessagePanel("No Internet Available");

            // Without internet, nothing is subscribed, the login step is skipped and only the close
            // timer is started, so the message shows for about one second.
            displayLoginWindowFlag = false;
            startTime = Time.realtimeSinceStartup;
        }
    }

    /// <summary>
    /// Raises the soomla profile initialized event.
    /// </summary>
    private void OnSoomlaProfileInitialized()
    {
        isInitialized = true;
        Debug.Log("OnSoomlaProfileInitialized " + Provider.TWITTER);
    }

    /// <summary>
    /// Raises the login finished event.
    /// </summary>
    /// <param name="profile">Profile.</param>
    /// <param name="message">Message.</param>
    private void OnLoginFinished(UserProfile profile, string message)
    {
        // No close timer is started here, so the dialog stays open for the posting step in Update.
        if (titleMenuManager != null)
            titleMenuManager.LoadMessagePanel("Login Succesfull");

        Debug.Log("Twitter logged In");
    }

    /// <summary>
    /// Raises the login cancelled event.
    /// </summary>
    /// <param name="provider">Provider.</param>
    /// <param name="message">Message.</param>
    private void OnLoginCancelled(Provider provider, string message)
    {
        if (titleMenuManager != null)
            titleMenuManager.LoadMessagePanel("Login Cancelled");

        // A cancelled login starts the one-second close, the same as a failure.
        startTime = Time.realtimeSinceStartup;
        Debug.Log("Twitter login cancelled");
    }

    /// <summary>
    /// Raises the login failed event.
    /// </summary>
    /// <param name="provider">Provider.</param>
    /// <param name="errorMsg">Error message.</param>
    /// <param name="message">Message.</param>
    private void OnLoginFailed(Provider provider, string errorMsg, string message)
    {
        if (titleMenuManager != null)
            titleMenuManager.LoadMessagePanel("Login Failed");

        Debug.Log("Twitter login failed");
        startTime = Time.realtimeSinceStartup;
    }

    /// <summary>
    /// Raises the logout finished event.
    /// </summary>
    /// <param name="provider">Provider.</param>
    private void OnLogoutFinished(Provider provider)
    {
    }

    /// <summary>
    /// Raises the social action started event.
    /// </summary>
    /// <param name="provider">Provider.</param>
    /// <param name="action">Action.</param>
    /// <param name="message">Message.</param>
    private void OnSocialActionStarted(Provider provider, SocialActionType action, string message)
    {
        Debug.Log("Twitter action started");
    }

    /// <summary>
    /// Raises the social action finished event.
    /// </summary>
    /// <param name="provider">Provider.</param>
    /// <param name="action">Action.</param>
    /// <param name="message">Message.</param>
    private void OnSocialActionFinished(Provider provider, SocialActionType action, string message)
    {
        // Any finished social action shows this text, whatever the action type was.
        if (titleMenuManager != null)
            titleMenuManager.LoadMessagePanel("Tweet Successful");
        Debug.Log("Twitter tweet successful");
        startTime = Time.realtimeSinceStartup;
    }

    /// <summary>
    /// Raises the social action failed event.
    /// </summary>
    /// <param name="provider">Provider.</param>
    /// <param name="action">Action.</param>
    /// <param name="message">Message.</param>
    /// <param name="msg">Message.</param>
    private void OnSocialActionFailed(Provider provider, SocialActionType action, string message, string msg)
    {
        if (titleMenuManager != null)
            titleMenuManager.LoadMessagePanel("Duplicate/Failed Tweet");

        Debug.Log("Twitter Duplicate or failed tweet");
        startTime = Time.realtimeSinceStartup;
    }

    /// <summary>
    /// Raises the social action cancelled event.
    /// </summary>
    /// <param name="provider">Provider.</param>
    /// <param name="action">Action.</param>
    /// <param name="message">Message.</param>
    private void OnSocialActionCancelled(Provider provider, SocialActionType action, string message)
    {
        if (titleMenuManager != null)
            titleMenuManager.LoadMessagePanel("Tweet Cancelled");

        Debug.Log("Twitter tweet cancelled");
        startTime = Time.realtimeSinceStartup;
    }

    /// <summary>
    /// Raises the disable event.
    /// </summary>
    private void OnDisable()
    {
        // GoBack and DisableMessagePanel run only when a TitleMenuManager was found in OnEnable.
        // Otherwise the menu state is left as it is.
        if (titleMenuManager != null)
        {
            titleMenuManager.GoBack();
            titleMenuManager.DisableMessagePanel();
        }

        // Logging out on every close means IsLoggedIn is false when the dialog opens again, so the
        // login step runs again.
        SoomlaProfile.Logout(Provider.TWITTER);

        // Removing a handler that was never added, as in the no-internet case, has no effect on a
        // C# event, so these removals are always done.
        ProfileEvents.OnLoginFinished -= OnLoginFinished;
        ProfileEvents.OnLoginCancelled -= OnLoginCancelled;
        ProfileEvents.OnLoginFailed -= OnLoginFailed;
        ProfileEvents.OnLogoutFinished -= OnLogoutFinished;
        ProfileEvents.OnSocialActionStarted -= OnSocialActionStarted;
        ProfileEvents.OnSocialActionFinished -= OnSocialActionFinished;
        ProfileEvents.OnSocialActionCancelled -= OnSocialActionCancelled;
        ProfileEvents.OnSocialActionFailed -= OnSocialActionFailed;
        ProfileEvents.OnSoomlaProfileInitialized -= OnSoomlaProfileInitialized;
        // This matches the true set in OnEnable, so the flag is cleared whenever the dialog
        // closes, whatever the outcome.
        GameManager.Instance.IsSocialDialogOpen = false;
    }

    /// <summary>
    /// Update this script instance.
    /// Checks for internet availability and logout state of twitter.
    /// Calls the right call method to be called.
    /// </summary>
    private void Update()
    {
        // startTime stays zero until a result or a missing connection sets it, so no close is
        // scheduled before then. Once set, the component disables itself on the first frame more
        // than one second later in real time, ignoring timeScale. Example: a result at 12.3 s
        // closes the dialog after 13.3 s. This check comes first; once a close is pending, only
        // Escape can still close the dialog sooner.
        if (startTime > 0 && Time.realtimeSinceStartup - startTime > timeout)
        {
            this.enabled = false;
        }
        else if (!SoomlaProfile.IsLoggedIn(Provider.TWITTER) && displayLoginWindowFlag)
        {
            // displayLoginWindowFlag is cleared right after this call, so the login prompt is
            // requested only once per opening even though Update runs every frame.
            SoomlaProfile.Login(Provider.TWITTER);
            GameManager.Instance.IsSocialDialogOpen = true;
            displayLoginWindowFlag = false;
        }
        else if (SoomlaProfile.IsLoggedIn(Provider.TWITTER) && displayStatusWindowFlag)
        {
            // The chosen action is read from GameManager on the first logged-in frame.
            // displayStatusWindowFlag is cleared afterwards so the post is not repeated on later
            // frames.
            switch (GameManager.Instance.TWITTER_ACTION_STATE)
            {
                case TWITTER_ACTION_FSM.UPDATE_STORY:
                    {
                        UpdateStory();
                        break;
                    }
                case TWITTER_ACTION_FSM.UPDATE_STATUS:
                    {
                        UpdateStatus();
                        break;
                    }
                case TWITTER_ACTION_FSM.LIKE_PAGE:
                    {
                        LikePage();
                        break;
                    }
                case TWITTER_ACTION_FSM.INVITE:
                    {
                        Invite();
                        break;
                    }
                case TWITTER_ACTION_FSM.UPDATE_SCREENSHOT:
                    {
                        UploadCurrentScreenShot();
                        break;
                    }
                case TWITTER_ACTION_FSM.UPLOAD_IMAGE:
                    {
                        UploadImage();
                        break;
                    }
            }
            displayStatusWindowFlag = false;
            GameManager.Instance.IsSocialDialogOpen = true;
        }
        else if (Input.GetKeyDown(KeyCode.Escape) && !SoomlaProfile.IsLoggedIn(Provider.TWITTER))
        {
            this.enabled = false;
        }
    }

    /// <summary>
    /// Implements UpdateStory method of Soomla Profile.
    /// This responsible for posting to feed.
    /// </summary>
    private void UpdateStory()
    {
        SoomlaProfile.UpdateStory(Provider.TWITTER, "Rescue Birds from cages and be a 'BIRD SAVIOR'", "BIRD SAVIOR HAS ARRIVED", "Create Social Awareness against caging Birds.", "I saved 100 Birds.", "https://play.google.com/store/apps/details?id=com.examplesoft.birdsavior", "http://www.examplesoft.example/images/GameIcons/Icon_BirdSavior.png");
    }

    /// <summary>
    /// Implements Status Update method of Soomla Profile.
    /// This responsible for posting to feed.
    /// </summary>
    private void UpdateStatus()
    {
        SoomlaProfile.UpdateStatus(Provider.TWITTER, "My New Status");
    }

    /// <summary>
    /// Implements LikePage method of Soomla Profile.
    /// This responsible for liking the page.
    /// </summary>
    private void LikePage()
    {
        SoomlaProfile.Like(Provider.TWITTER, "examplesoft.page");
    }

    /// <summary>
    /// Implements Invite method of Soomla Profile.
    /// This responsible for inviting friends from twitter.
    /// </summary>
    private void Invite()
    {
        SoomlaProfile.Invite(Provider.TWITTER, "Welcome to Examplesoft");
    }

    /// <summary>
    /// Implements UploadCurrentScreenShot of Soomla Profile.
    /// This responsible for taking screenshot + posting screenshot on twitter.
    /// </summary>
    private void UploadCurrentScreenShot()
    {
        SoomlaProfile.UploadCurrentScreenShot(this, Provider.TWITTER, "Title Screen Shot", "Message it");
    }

    /// <summary>
    /// Uploading a new image is not performed, so the close timer starts at once.
    /// </summary>
    private void UploadImage()
    {
        startTime = Time.realtimeSinceStartup;
    }
}
