/*
 * Runs a Facebook panel that switches between a login view and a friends-ranking view. OnEnable
 * makes this object DataManager's FB event receiver and calls OnInit, which starts OnAuth when
 * already logged in. From OnAuth the steps are: LoadUserData, then OnUserDataLoaded requests the
 * score, then a successful OnUserScoreLoaded opens the rank view and loads friend info, then
 * OnFriendsDataLoaded builds the rows. Each failure entry point falls back to the login view.
 * Start also subscribes to focus changes, which stop and restart the game clock.
 */
using UnityEngine;

public class SocialControl : MonoBehaviour 
{
    /// <summary>
    /// Set to whichever instance last ran Awake; nothing checks for a second one.
    /// </summary>
    public static SocialControl instance;
    bool IsAuthenticated;
    public GameObject loginRoot;
    public GameObject rankRoot;
    public GameObject rankItem;
    public GameObject uiRankGrid;
    public GameObject popupPannel;
    public GameObject popupRequestFriend;
    public GameObject rewardDesc;


    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        Singleton<SPFacebook>.instance.addEventListener("game_focus_changed", OnFocusChanged);
    }

    void OnEnable()
    {
        DataManager.instance.FBEventReceiver = gameObject;
        // Cleared on every enable, so the login reward popup can only follow a login begun through
        // requestFBLogin while the panel is shown.
        hOperatedFBLogin = false;
        OnInit();
    }

    void OnDestroy()
    {
    }

    void setLoginState()
    {
        loginRoot.SetActive(true);
        rankRoot.SetActive(false);

        // The reward description is hidden once RcvFBLoginCps is true.
        if(DataManager.instance.RcvFBLoginCps)
        {
            rewardDesc.SetActive(false);
        }
        else
        {
            rewardDesc.SetActive(true);
        }
    }

    void setRankState()
    {
        loginRoot.SetActive(false);
        rankRoot.SetActive(true);
        // Old rows and cached friend data are cleared before LoadFriendsInfo(5000). The rows are
        // rebuilt later in setRanking.
        removeRankList();
        Singleton<SPFacebook>.instance.removeFriendsData();
        Singleton<SPFacebook>.instance.LoadFriendsInfo(5000);
    }

    public void OnInit()
    {
        if (Singleton<SPFacebook>.instance.IsLoggedIn)
        {
            OnAuth();
        }
        else
        {
            setLoginState();
        }
    }

    bool hOperatedFBLogin = false;
    public void OnAuth()
    {
        IsAuthenticated = true;
        // The popup needs two conditions: requestFBLogin was called since the last enable, and
        // RcvFBLoginCps is still false. A user already logged in when the panel opens sees no
        // popup.
        if(hOperatedFBLogin && !DataManager.instance.RcvFBLoginCps)
        {
            MenuControl.i.showRewardPopup(null, PopupReward.RewardType.Reward_FBLogin_Soul, DataManager.instance.FbLoginRwVale, "소울 보상", "bonussoul", DataManager.instance.FbLoginRwVale + " 소울", "soulbuttin", "보상받기");
        }
        Singleton<SPFacebook>.instance.LoadUserData();
    }

    public void requestFBLogin()
    {
        hOperatedFBLogin = true;
        Singleton<SPFacebook>.instance.Login("email,publish_actions,user_friends");
    }

    public void requestToFriends()
    {
        Singleton<SPFacebook>.instance.AppRequest();
        // The popup closes right after the request is issued, without waiting for a result.
        closePopupRequestFriend();
    }

    public void requestToFriend(string _id)
    {
        // Targets only the single given friend id; most optional arguments are empty or null.
        Singleton<SPFacebook>.instance.AppRequest("Friend DarkCorridor2 is running! Check it out.", new string[] { _id }, string.Empty, null, null, string.Empty, "Play Friend DarkCorridor2 with me!");
    }

    public void showPopupRequestFriend()
    {
        popupPannel.SetActive(true);
        popupRequestFriend.SetActive(true);
    }

    public void closePopupRequestFriend()
    {
        popupPannel.SetActive(false);
        popupRequestFriend.SetActive(false);
    }

    public void appRequestResult(bool isSuccess)
    {
    }

    void showLeaderBoard()
    {
        Singleton<GooglePlayManager>.instance.showLeaderBoardById(DataManager.LEADERBOARD_ID);
    }

    void submitScoreById(int score)
    {
        Singleton<GooglePlayManager>.instance.submitScoreById(DataManager.LEADERBOARD_ID, score);
    }

    void setRanking()
    {
        removeRankList();
        // This counter only positions rows; the shown rank comes from o.rank. Each row sits 160
        // units below the previous one, so the third row (counter 2) lands at y = -320.
        int rank = 0;
        foreach (var o in Singleton<SPFacebook>.instance.friendsRank)
        {
            GameObject item = NGUITools.AddChild(uiRankGrid, rankItem);
            item.SendMessage("setName", o.name);
            item.SendMessage("setRank", o.rank);
            item.SendMessage("setScore", o.score);
            item.SendMessage("setPicture", o.GetProfileUrl(FacebookProfileImageSize.large));
            item.transform.localPosition = new Vector3(0f, -160f * rank, 0f);
            // Each row reports its events back to this object.
            item.GetComponent<RankItem>().EventReceiver = gameObject;
            rank++;
        }
    }

    void removeRankList()
    {

        if (uiRankGrid.transform.GetChildCount() > 0)
        {
            // The loop walks backward so the remaining indices stay valid. Detaching a child
            // before Destroy removes it from the grid at once, because Destroy only takes effect
            // at the end of the frame. A rebuild in the same frame therefore starts from an empty
            // grid.
            for (int i = uiRankGrid.transform.GetChildCount() - 1; i >= 0; i--)
            {
                Transform child = uiRankGrid.transform.GetChild(i);
                child.parent = null;
                Destroy(child.gameObject);
            }
        }
    }

    void showAchivmentsUI()
    {
        Singleton<GooglePlayManager>.instance.showAchivmentsUI();
    }

    public void OnUserDataLoaded()
    {
        // This object is registered with SPFacebook before the score request is made.
        Singleton<SPFacebook>.instance.setEventReceiver(gameObject);
        Singleton<SPFacebook>.instance.LoadUserScore();
    }

    public void OnUserScoreLoaded(bool isSuccess)
    {
        if(isSuccess)
        {
            // The rank view is opened only when the score load succeeds; any failure returns to
            // the login view.
            setRankState();
        }
        else
        {
            setLoginState();
        }
    }

    public void OnUserDataLoadFailed()
    {
        setLoginState();
    }

    public void OnFriendDataLoadFailed()
    {
        setLoginState();
    }

    public void OnFriendsDataLoaded()
    {
        setRanking();
    }

    public void OnPost()
    {
    }

    public void OnPostFailed()
    {
        setLoginState();
    }

    public void OnFocusChanged( CEvent e )
    {
        // e.data must hold a bool, or the cast throws. Losing focus sets timeScale to 0. Regaining
        // focus always sets it to 1, whatever it was before.
        var focusState = ( bool )e.data;
        if( !focusState ) {
            Time.timeScale = 0f;
        } else {
            Time.timeScale = 1f;
        }
    }

    public void receivedSoul(int rewardValue)
    {
        // The reward amount is passed unchanged to MenuControl.
        MenuControl.i.receivedSoul(rewardValue);
    }

    public void receivedRewardFBReqFriend()
    {
    }
}
