/// <summary>
/// The action that the Twitter connect dialog performs once logged in.
/// </summary>
public enum TWITTER_ACTION_FSM
{
    UPDATE_STORY,
    UPDATE_STATUS,
    LIKE_PAGE,
    INVITE,
    UPDATE_SCREENSHOT,
    UPLOAD_IMAGE
}
