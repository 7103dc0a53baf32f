/*
 * Drives the login screen through a chain of callbacks. It connects to Google Play and has
 * DataManager load local save data. It then starts Facebook and, if a session exists, loads the
 * user's data and score before handing off to the loading screen. DataManager's GGcEventReceiver
 * and FBEventReceiver are pointed at this object so each stage can call back into it, and each
 * stage hands over from one receiver to the next. Failures fall back to the login buttons via
 * setLoginState, and the buttons call requestGuestLogin and requestFBLogin to retry or continue
 * the chain.
 */
using System.Collections.Generic;

using UnityEngine;

public class LoginControl : MonoBehaviour
{
	/// <summary>
	/// Set in Awake to the most recently awakened instance.
	/// </summary>
	public static LoginControl instance;
	public GameObject LoadingControll;
	public GameObject btnGuestLogin;
	public GameObject btnFBLogin;
	public GameObject loading;
	public UILabel guestLoginLabel;

	/// <summary>
	/// Makes sure the Play services store page is opened at most once per instance.
	/// </summary>
	private bool isGPSReqUpdate = false;
	/// <summary>
	/// True once Google Play has connected; decides whether the guest button proceeds or retries
	/// the connection.
	/// </summary>
	private bool isGConnected = false;
	/// <summary>
	/// Set when the user presses the Facebook button, so OnAuth can tell a manual login from an
	/// already existing session.
	/// </summary>
	private bool hOperatedFBLogin;

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		// Both buttons stay hidden behind the loading indicator until a connection result decides
		// which ones to show.
		btnFBLogin.SetActive(false);
		btnGuestLogin.SetActive(false);
		loading.SetActive(true);

		// - Adding Event Listeners -
		Singleton<GooglePlayConnection>.instance.addEventListener("player_connected", OnPlayerConnected);
		Singleton<GooglePlayConnection>.instance.addEventListener("player_disconnected", OnPlayerDisconnected);
		Singleton<GooglePlayConnection>.instance.addEventListener("connection_result_received", OnConnectionResult);

		// When already connected no connection event will arrive, so the success path is run
		// directly.
		if (GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
		{
			OnPlayerConnected();
		}
		else
		{
			Singleton<GooglePlayConnection>.instance.connect();
		}

	}

	/// <summary>
	/// Google Play 연결 실패
	/// </summary>
	private void OnPlayerDisconnected()
	{
		btnFBLogin.SetActive(false);
		btnGuestLogin.SetActive(true);
		loading.SetActive(false);
		// Without a connection the guest button is relabelled and, through requestGuestLogin,
		// retries the Google Play connection.
		guestLoginLabel.text = "Google+";
		isGConnected = false;
	}

	/// <summary>
	/// Google Play 연결
	/// </summary>
	private void OnPlayerConnected()
	{
		isGConnected = true;

		// This object is registered for DataManager's load callbacks before the load starts, so
		// the ggc methods below can be reached.
		DataManager.instance.GGcEventReceiver = this.gameObject;
		DataManager.instance.LoadLocalSavedData();
	}

	/// <summary>
	/// Each of these four DataManager callbacks does the same hand-over: stop listening for
	/// save-data events, listen for Facebook events instead, then start Facebook initialisation.
	/// </summary>
	public void ggcDataInitialized()
	{
		DataManager.instance.GGcEventReceiver = null;
		DataManager.instance.FBEventReceiver  = this.gameObject;
		
		Singleton<SPFacebook>.instance.Init();
	}

	public void ggcDataAllLoaded()
	{
		DataManager.instance.GGcEventReceiver = null;
		DataManager.instance.FBEventReceiver = this.gameObject;
		
		Singleton<SPFacebook>.instance.Init();
	}

	public void ggcDataUploadedAll()
	{
		DataManager.instance.GGcEventReceiver = null;
		DataManager.instance.FBEventReceiver = this.gameObject;
		
		Singleton<SPFacebook>.instance.Init();
	}

	public void updatedGGCSlot3()
	{
		DataManager.instance.GGcEventReceiver = null;
		DataManager.instance.FBEventReceiver = this.gameObject;
		
		Singleton<SPFacebook>.instance.Init();
	}

	private void OnConnectionResult(CEvent e)
	{
		GooglePlayConnectionResult result = e.data as GooglePlayConnectionResult;
		
		SA_StatusBar.text = "OnConnectionResult :  " + result.code.ToString();
		
		if (result.code != GooglePlayConnectionResultCode.SUCCESS) {
			// - Connection is failed -
			setLoginState();

			// setLoginState shows both buttons, then the Facebook button is hidden again, leaving
			// only the guest button, which now retries Google Play.
			btnFBLogin.SetActive(false);
			loading.SetActive(false);
			guestLoginLabel.text = "Google+";

			isGConnected = false;

			// These codes mean Google Play services itself is missing, outdated or disabled, which
			// a retry cannot fix, so the services store page is opened and the app quits; other
			// failure codes leave the retry button in place.
			if (result.code == GooglePlayConnectionResultCode.SERVICE_VERSION_UPDATE_REQUIRED ||
				result.code == GooglePlayConnectionResultCode.SERVICE_MISSING ||
				result.code == GooglePlayConnectionResultCode.SERVICE_INVALID ||
				result.code == GooglePlayConnectionResultCode.SERVICE_DISABLED)
			{
				if (!isGPSReqUpdate)
				{
					isGPSReqUpdate = true;

					SA_StatusBar.text = "ConnectionResul Application.OpenURL : https://play.google.com/store/apps/details?id=com.google.android.gms";
					Application.OpenURL("https://play.google.com/store/apps/details?id=com.google.android.gms");
					Application.Quit();
				}
			}
		} else {
			// - Connection successful -
			isGConnected = true;
			guestLoginLabel.text = "guest login";
		}
	}

	private System.Collections.IEnumerable waitForTime()
	{
		yield return new WaitForSeconds(1000);
	}

	void OnDestroy()
	{
		// Listeners are removed only while the GooglePlayConnection singleton still exists.
		if (!Singleton<GooglePlayConnection>.IsDestroyed)
		{
			// Remove all event handlers
			Singleton<GooglePlayConnection>.instance.removeEventListener("player_connected", OnPlayerConnected);
			Singleton<GooglePlayConnection>.instance.removeEventListener("player_disconnected", OnPlayerDisconnected);
			Singleton<GooglePlayConnection>.instance.removeEventListener("connection_result_received", OnConnectionResult);
		}

		// Clearing both receivers stops DataManager from calling back into this object once it is
		// gone.
		DataManager.instance.FBEventReceiver  = null;
		DataManager.instance.GGcEventReceiver = null;
	}

	/// <summary>
	/// Guest 로그인 요청 버튼 콜백
	/// </summary>
	public void requestGuestLogin()
	{
		// Without a connection this button acts as a reconnect, whose outcome comes back through
		// the listeners registered in Start.
		if (isGConnected) {
			setLoadingState();
		} else {
			Singleton<GooglePlayConnection>.instance.connect();
		}
	}

	/// <summary>
	/// FB 초기화 완료
	/// </summary>
	private void OnInit()
	{
		// An existing Facebook session skips the login buttons and goes straight to loading user
		// data.
		if (Singleton<SPFacebook>.instance.IsLoggedIn) {
			OnAuth();
		} else {
			setLoginState();
		}
	}

	/// <summary>
	/// FB 인증
	/// </summary>
	private void OnAuth()
	{
        // The Facebook login present flag is set only when the login came from the button press,
        // and only if it was not already set.
        if (hOperatedFBLogin && !DataManager.instance.RcvFBLoginPresent) {
                DataManager.instance.RcvFBLoginPresent = true;
        }

			Singleton<SPFacebook>.instance.LoadUserData();
	}

	/// <summary>
	/// FB 인증 실패
	/// </summary>
	private void OnAuthFail()
	{
	}

	/// <summary>
	/// FB 데이터 로드 완료
	/// </summary>
	private void OnUserDataLoaded()
	{
		// This object is registered as the Facebook event receiver before the score load, so
		// OnUserScoreLoaded can receive the result.
		Singleton<SPFacebook>.instance.setEventReceiver(this.gameObject);
		Singleton<SPFacebook>.instance.LoadUserScore();
	}

	public void OnUserScoreLoaded(bool isSuccess)
	{
		if (isSuccess) {
			setLoadingState();
		} else {
			setLoginState();
		}
	}


	/// <summary>
	/// FB 데이터 로드 실패
	/// </summary>
	private void OnUserDataLoadFailed()
	{
		setLoginState();
	}

	/// <summary>
	/// FB 로그인 요청 버튼 콜백
	/// </summary>
	public void requestFBLogin()
	{
        hOperatedFBLogin = true;
        // The requested permissions are passed as one comma-separated string.
        Singleton<SPFacebook>.instance.Login( "email,publish_actions,user_friends" );
	}

	private void setLoginState()
	{
		btnFBLogin.SetActive(true);
		btnGuestLogin.SetActive(true);
		loading.SetActive(false);
		guestLoginLabel.text = "guest login";
	}

	private void setLoadingState()
	{
		// Hides the whole login screen and shows the loading screen, which ends the login chain on
		// success.
		this.gameObject.SetActive(false);
		LoadingControll.SetActive(true);
	}
}
