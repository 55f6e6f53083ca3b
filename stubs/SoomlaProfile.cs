// Plain stand-in for the Soomla Profile social SDK (Soomla.Profile): no social network is reached.
// Login, logout and the social actions raise ProfileEvents as the SDK reports them, and what each
// action posted is kept in SoomlaProfile.Posts.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soomla.Profile
{
    public enum Provider { TWITTER }

    public enum SocialActionType { UPDATE_STATUS, UPDATE_STORY, UPLOAD_IMAGE, LIKE, INVITE }

    public class UserProfile
    {
    }

    public static class ProfileEvents
    {
        public static Action OnSoomlaProfileInitialized;
        public static Action<UserProfile, string> OnLoginFinished;
        public static Action<Provider, string> OnLoginCancelled;
        public static Action<Provider, string, string> OnLoginFailed;
        public static Action<Provider> OnLogoutFinished;
        public static Action<Provider, SocialActionType, string> OnSocialActionStarted;
        public static Action<Provider, SocialActionType, string> OnSocialActionFinished;
        public static Action<Provider, SocialActionType, string> OnSocialActionCancelled;
        public static Action<Provider, SocialActionType, string, string> OnSocialActionFailed;
    }

    public static class SoomlaProfile
    {
        public enum LoginResult { Finished, Cancelled, Failed }

        /// <summary>Stand-in only, set by a test: how the next login ends.</summary>
        public static LoginResult NextLogin = LoginResult.Finished;

        /// <summary>Stand-in only: each action posted, as "ACTION: text".</summary>
        public static readonly List<string> Posts = new List<string>();

        static readonly HashSet<Provider> loggedIn = new HashSet<Provider>();

        public static void Initialize()
        {
            ProfileEvents.OnSoomlaProfileInitialized?.Invoke();
        }

        /// <summary>Fails without a network connection.</summary>
        public static void Login(Provider provider)
        {
            Debug.Log("SoomlaProfile: Login " + provider);
            LoginResult result = Application.internetReachability == NetworkReachability.NotReachable ? LoginResult.Failed : NextLogin;
            NextLogin = LoginResult.Finished;
            if (result == LoginResult.Cancelled)
            {
                ProfileEvents.OnLoginCancelled?.Invoke(provider, "");
            }
            else if (result == LoginResult.Failed)
            {
                ProfileEvents.OnLoginFailed?.Invoke(provider, "Login failed", "");
            }
            else
            {
                loggedIn.Add(provider);
                ProfileEvents.OnLoginFinished?.Invoke(new UserProfile(), "");
            }
        }

        public static void Logout(Provider provider)
        {
            loggedIn.Remove(provider);
            ProfileEvents.OnLogoutFinished?.Invoke(provider);
        }

        public static bool IsLoggedIn(Provider provider)
        {
            return loggedIn.Contains(provider);
        }

        public static void UpdateStatus(Provider provider, string status)
        {
            Post(provider, SocialActionType.UPDATE_STATUS, status);
        }

        /// <summary>
        /// Only the message is posted; name, caption, description, link and pictureUrl are ignored
        /// here, whereas the real SDK sends them with the story.
        /// </summary>
        public static void UpdateStory(Provider provider, string message, string name, string caption, string description, string link, string pictureUrl)
        {
            Post(provider, SocialActionType.UPDATE_STORY, message);
        }

        public static void Like(Provider provider, string pageId)
        {
            Post(provider, SocialActionType.LIKE, pageId);
        }

        public static void Invite(Provider provider, string inviteMessage)
        {
            Post(provider, SocialActionType.INVITE, inviteMessage);
        }

        /// <summary>
        /// No screenshot is taken, and caller and message are ignored; only the title is recorded,
        /// whereas the real SDK captures and uploads the screen.
        /// </summary>
        public static void UploadCurrentScreenShot(MonoBehaviour caller, Provider provider, string title, string message)
        {
            Post(provider, SocialActionType.UPLOAD_IMAGE, title);
        }

        static void Post(Provider provider, SocialActionType action, string text)
        {
            if (!IsLoggedIn(provider))
            {
                ProfileEvents.OnSocialActionFailed?.Invoke(provider, action, "Not logged in", "");
                return;
            }
            ProfileEvents.OnSocialActionStarted?.Invoke(provider, action, "");
            Posts.Add(action + ": " + text);
            ProfileEvents.OnSocialActionFinished?.Invoke(provider, action, "");
        }
    }
}
