using UnityEngine;

/// <summary>
/// Game-wide state that the scripts share: the music and sound switches, the gallery's picture,
/// the list's centred item, the social dialog's state and the Twitter action it performs.
/// </summary>
public class GameManager : MonoBehaviour
{
    public bool MUSIC = true;
    public bool SOUND = true;
    public int IMAGE_INDEX;
    public int MAX_IMAGES;
    public int CURR_ITEM_INDEX;
    public GameObject CURR_OBJECT;
    public bool IsSocialDialogOpen;
    public TWITTER_ACTION_FSM TWITTER_ACTION_STATE;

    /// <summary>
    /// Finds the first GameManager in the scene on first use, or creates a new game object holding
    /// one, so the getter never returns null.
    /// </summary>
    public static GameManager Instance
    {
        get
        {
            if(instance == null)
            {
                instance = FindObjectOfType<GameManager>();
                if(instance == null)
                {
                    var go = new GameObject("GameManager");
                    instance = go.AddComponent<GameManager>();
                }
            }
            return instance;
        }
    }
    static GameManager instance;

    /// <summary>
    /// Shows an interstitial ad.
    /// </summary>
    public void showAdmobAd()
    {
        AdMob.ShowInterstitial();
    }
}
