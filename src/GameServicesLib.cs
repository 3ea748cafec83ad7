/*
 * Acts as one hub for platform services: a network probe gates startup, and after it leaderboard
 * sign-in and score posting, OpenIAB billing, AdMob interstitials, a server-fetched self-promotion
 * config and Google Analytics page hits each start only when their enable flag is set. Init starts
 * the probe and schedules InitAll four seconds later, and a successful probe may also call
 * InitAll, so startup can run twice. Leaderboard and score calls that arrive before sign-in set
 * pending flags that the authentication callback replays. Screenshot and share coroutines hand
 * data through shared fields (picturePathToPost, imageToPost, gotToLoadImage, the post flags), so
 * they rely on rendering happening before writing and sharing.
 */
using System;
using UnityEngine;
using System.Collections;
using GoogleMobileAds.Api;
using UnityEngine.UI;
using System.IO;
using System.Collections.Generic;
using GooglePlayGames;

public class GameServicesLib : MonoSingleton<GameServicesLib>
{

	/// <summary>
	/// GetProductPurchase switches on these SKUs to grant rewards; on Android the pack SKUs map to
	/// store ids equal to themselves.
	/// </summary>
	private const string SKU_NO_ADS = "no_ads";
	private const string SKU_PORSHE = "porshe";
    private const string SKU_PACK_A = "packa";
    private const string SKU_PACK_B = "packb";
    private const string SKU_PACK_C = "packc";
    private const string SKU_PACK_D = "packd";
    private const string SKU_PACK_E = "packe";



	/// <summary>
	/// Feature switches read by InitAll and by each service method, which returns early when its
	/// flag is off.
	/// </summary>
	public bool enableGameServices = false;
	public bool enableInApp = false;
	public bool enableAdMob = false;
	public bool enablePersonalAds = false;
	public bool enableGoogleAnalytics = false;

	
	/// <summary>
	/// Interstitial unit ids, chosen by runtime platform in InitAdMob.
	/// </summary>
	public string AndroidInterstitialUnityId;
	public string IOSInterstitialUnityId;
	private LogoAnim _anim;
	
	
	public bool initOnStart = true;
	
	
	
	/// <summary>
	/// Default board, used by showLeaderBoard when HasSeveralLeaderboad is false and by
	/// submitScore(string) when the score has no "id/" prefix.
	/// </summary>
	public string LEADERBOARD_ID="YOUR_LEADERBOARD_ID";
	public bool HasSeveralLeaderboad=false;
	public List<string> LeaderBoardIds = new List<string>();

	public string appKeyBase64 = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
	
    /// <summary>
    /// mWaitingForAuth blocks a second Authenticate while one is pending; the two mode flags record
    /// an action to replay after sign-in, and lastRankScore holds the deferred score as
    /// "leaderboardId/score" for submitScore(string) to split.
    /// </summary>
    private bool mWaitingForAuth = false;
    private bool showRankConnectionMode=false;
    private bool postScoreToRankMode=false;
	private string lastRankScore="";

    /// <summary>
    /// The probe takes about two seconds, so the four-second delay lets InitAll read its result; if
    /// the probe failed, InitAll does nothing and has to be triggered again later.
    /// </summary>
    public override void Init()
    {
        StartCoroutine("checkInternetConnection");
        Invoke("InitAll", 4f);
    }

    /// <summary>
    /// Returns without starting anything while HasNetworkConnection is false, so every service
    /// depends on a successful probe first.
    /// </summary>
    public void InitAll()
    {
        if (!HasNetworkConnection)
            return;

        if (enableGameServices)
            InitGameServices();

        if (enableInApp)
            InitInAppPurchase();

        if (enableAdMob)
            InitAdMob();

        if (enablePersonalAds)
            InitPersonalAds();

        if (enableGoogleAnalytics)
            InitGoogleAnalytics();
    }

	private void Start()
	{
		// The logo object must exist when Start runs, because its component is cached here and
		// used by LoadData.
		_anim = GameObject.Find("logo_dorrara").GetComponent<LogoAnim>();
		StartCoroutine("LoadData");
	}

	private IEnumerator LoadData()
	{
		yield return new WaitForSeconds(0.25f);
		_anim.DelayedStart();
	}

    public void ConnectToGameService()
    {
        // Returning here keeps one authentication callback per attempt, so queued actions replay
        // only once.
        if (mWaitingForAuth)
            return;
		
        if (!Social.localUser.authenticated){
            mWaitingForAuth = true;
            // The callback runs whether sign-in succeeded or not; the replayed calls check
            // authentication themselves, so after a failed sign-in a queued leaderboard display is
            // dropped and a queued score is dropped unless the network is gone, in which case it
            // is queued again.
            Social.localUser.Authenticate((bool success) => {
                mWaitingForAuth = false;
				
               	if(showRankConnectionMode){
					showRankConnectionMode=false;
					showLeaderBoard();
				}
				
				if(postScoreToRankMode){
					postScoreToRankMode=false;	
					submitScore(lastRankScore);
				}
				
            });
        }
    }
	
	

	public void InitGameServices()
	{
		// Activate makes Play Games the Social.Active platform, which the casts to
		// PlayGamesPlatform in the leaderboard methods rely on.
		PlayGamesPlatform.Activate ();
		ConnectToGameService();
	}
	
    /// <summary>
    /// Opens the given board only when HasSeveralLeaderboad is set; when signed out with network it
    /// queues a display and starts sign-in, but the replay goes through showLeaderBoard, which
    /// opens the full list or the default board rather than leaderboardId.
    /// </summary>
    public void showLeaderBoardMulti(string leaderboardId)
    {
		if (Social.localUser.authenticated)
        {
            
		    Debug.Log("authentified");						
			
		    if(HasSeveralLeaderboad){
				((PlayGamesPlatform) Social.Active).ShowLeaderboardUI(leaderboardId);
			}
			
        }
       	else
        {
			
			Debug.Log("non ident");
			if(HasNetworkConnection){
				Debug.Log("Connection internet");
				showRankConnectionMode = true;
             	ConnectToGameService();
			}
       	}
    }
		
    /// <summary>
    /// With several boards it opens the list of all boards, otherwise the default one; when signed
    /// out it only logs and queues nothing.
    /// </summary>
    public void showLeaderBoard()
    {

        if (Social.localUser.authenticated)
        {
            Debug.Log("authentified");
            if (HasSeveralLeaderboad)
            {
                ((PlayGamesPlatform)Social.Active).ShowLeaderboardUI();
            }
            else
            {
                ((PlayGamesPlatform)Social.Active).ShowLeaderboardUI(LEADERBOARD_ID);
            }

        }
        else
        {
            Debug.Log("non ident");
        }

    }
	
	
	
	/// <summary>
	/// Accepts a bare score or "leaderboardId/score". Example: "board1/250" splits into two parts
	/// and posts 250 to board1; "250" gives one part and goes to LEADERBOARD_ID; "a/b/250" gives
	/// three parts and is sent whole to the default board.
	/// </summary>
	public void submitScore(string score)
	{
		Debug.Log("submitScore");			
		string[] splitScore=score.Split('/');
		if(splitScore.Length==2){
			submitScore(splitScore[0],splitScore[1]);
		}
		else{
			submitScore(LEADERBOARD_ID,score);
		}
	}
	
	
    public void submitScore(string leaderboardId,string score)
    {
		
		// Only the latest deferred score is kept, since lastRankScore is overwritten; it is
		// replayed only by the next sign-in callback, not when the probe succeeds.
		if(!HasNetworkConnection){
			lastRankScore=leaderboardId+"/"+score;
			postScoreToRankMode=true;
			ReCheckConnection();
			return;
		}
		
        // Signed-out calls with network are neither posted nor queued.
        if (!Social.localUser.authenticated)
		{
		    return;
		}
		
		// long.Parse throws FormatException on non-numeric text, so the score must be digits only.
		long scoreLong = long.Parse(score);
		  
        Social.ReportScore(scoreLong, leaderboardId, (bool success) => {
            Debug.Log("Score Posted");
        });
    }

	#region IAB


    /// <summary>
    /// Consumes each purchase the inventory reports without granting any reward; rewards are
    /// granted only in purchaseSucceededEvent.
    /// </summary>
    public void queryInventorySucceededEvent(OnePF.Inventory inventory)
    {
       
		Debug.Log("queryInventorySucceededEvent: " + inventory);
        if (inventory != null)
        {
            Debug.Log(inventory.ToString());

            List<OnePF.Purchase> purchases = inventory.GetAllPurchases();
            foreach (OnePF.Purchase p in purchases)
            {
                OnePF.OpenIAB.consumeProduct(p);
            }
        }
		
		

    }

    public void queryInventoryFailedEvent(string inv)
    {
        Debug.Log("inventory fail : " + inv);
    }

    bool _isInAppInitialized;
    /// <summary>
    /// The guard flag is set only in billingSupportedEvent, after OpenIAB reports support
    /// asynchronously, not at the end of this method.
    /// </summary>
    void InitInAppPurchase()
    {
        if (_isInAppInitialized)
            return;

        // On iOS only the no-ads and porshe SKUs are mapped; on every other platform the five pack
        // SKUs are mapped to Google Play.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            OnePF.OpenIAB.mapSku(SKU_NO_ADS, OnePF.OpenIAB_iOS.STORE, "nameOfProductOnIOSStore");
            OnePF.OpenIAB.mapSku(SKU_PORSHE, OnePF.OpenIAB_iOS.STORE, "nameOfProductOnIOSStore");
        }
        else
        {
            OnePF.OpenIAB.mapSku(SKU_PACK_A, OnePF.OpenIAB_Android.STORE_GOOGLE, SKU_PACK_A);
            OnePF.OpenIAB.mapSku(SKU_PACK_B, OnePF.OpenIAB_Android.STORE_GOOGLE, SKU_PACK_B);
            OnePF.OpenIAB.mapSku(SKU_PACK_C, OnePF.OpenIAB_Android.STORE_GOOGLE, SKU_PACK_C);
            OnePF.OpenIAB.mapSku(SKU_PACK_D, OnePF.OpenIAB_Android.STORE_GOOGLE, SKU_PACK_D);
            OnePF.OpenIAB.mapSku(SKU_PACK_E, OnePF.OpenIAB_Android.STORE_GOOGLE, SKU_PACK_E);
        }

        // Attach to OpenIABEvent to be notified about billing events async
        OpenIABEventManager.billingSupportedEvent += billingSupportedEvent;
        OpenIABEventManager.billingNotSupportedEvent += billingNotSupportedEvent;
        OpenIABEventManager.purchaseSucceededEvent += purchaseSucceededEvent;
        OpenIABEventManager.purchaseFailedEvent += purchaseFailedEvent;
        OpenIABEventManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
        OpenIABEventManager.queryInventoryFailedEvent += queryInventoryFailedEvent;

		// The Base64 key from the inspector is registered for the Google store only; timeouts are
		// in milliseconds (20 s inventory, 10 s discovery) and the inventory check at init is
		// turned off.
		string key64 = appKeyBase64;
        var options = new OnePF.Options();
        options.checkInventoryTimeoutMs = 20000;
        options.discoveryTimeoutMs = 10000;
        options.checkInventory = false;
        options.verifyMode = OnePF.OptionsVerifyMode.VERIFY_ONLY_KNOWN;

        options.storeKeys = new System.Collections.Generic.Dictionary<string, string>
        {
            {OnePF.OpenIAB_Android.STORE_GOOGLE, key64},
        };
        // Store preference order used when more than one store is available.
        options.prefferedStoreNames = new[] {
              OnePF.OpenIAB_Android.STORE_GOOGLE, 
              OnePF.OpenIAB_Android.STORE_AMAZON, 
              OnePF.OpenIAB_Android.STORE_YANDEX};
              
              
        OnePF.OpenIAB.init(options);

    }

    /// <summary>
    /// Returns silently when offline or before billing support is reported; the outcome arrives
    /// later through purchaseSucceededEvent or purchaseFailedEvent.
    /// </summary>
    public void Purchase(string productId)
    {
		Debug.Log("["+_isInAppInitialized+"]");
        if (!HasNetworkConnection)
            return;

        if (!_isInAppInitialized)
            return;

		Debug.Log("["+productId+"]");
		
        OnePF.OpenIAB.purchaseProduct(productId, "");
    }


    /// <summary>
    /// Maps a bought SKU to its reward: packs A to D add 10000, 20000, 30000 and 50000 money, pack
    /// E unlocks all cars; no-ads, porshe and unknown SKUs grant nothing here.
    /// </summary>
    public void GetProductPurchase(string productId)
    {
        switch (productId)
        {
            
            case SKU_PACK_A:
                Debug.Log("bought packa");
                GameManager.instance.AddMoney(10000);
                break;

            case SKU_PACK_B:
                Debug.Log("bought packb");
                GameManager.instance.AddMoney(20000);
                break;

            case SKU_PACK_C:
                Debug.Log("bought packc");
                GameManager.instance.AddMoney(30000);
                break;

            case SKU_PACK_D:
                Debug.Log("bought packd");
                GameManager.instance.AddMoney(50000);
                break;

            case SKU_PACK_E:
                Debug.Log("bought packe");
                GameManager.instance.UnlockAllCars();
                break;

            default:

                break;
        }
    }
	
    /// <summary>
    /// If billingSupportedEvent has not fired yet, Purchase returns without buying, so a call made
    /// before support is reported has no effect.
    /// </summary>
    public void PurchaseProcess(string productId)
    {
        InitInAppPurchase();
        Purchase(productId);
    }


    void billingSupportedEvent()
    {
        _isInAppInitialized = true;
        Debug.Log("billingSupportedEvent");
    }

    void billingNotSupportedEvent(string error)
    {
        _isInAppInitialized = false;
        Debug.Log("billingNotSupportedEvent: " + error);
    }

    /// <summary>
    /// Runs analytics, sound and reward before consuming, so the reward is granted before the SKU
    /// becomes buyable again.
    /// </summary>
    void purchaseSucceededEvent(OnePF.Purchase purchase)
    {
        Debug.Log("purchaseSucceededEvent: " + purchase);

        LogPage("PurchaseSuccess: " + purchase.Sku);


        var url = "http://studio.example/statsgames/log.php";
        var www = new WWW(url);
	
		
		GameManager.instance.cashSound.Play();
		
		

		GetProductPurchase(purchase.Sku);
	
        OnePF.OpenIAB.consumeProduct(purchase);

    }
	
	

    /// <summary>
    /// Failures and cancellations both land here; they are only logged and sent as an analytics
    /// page.
    /// </summary>
    void purchaseFailedEvent(int errorCode, string errorMessage)
    {
        Debug.Log("purchaseFailedEvent: " + errorMessage);
        LogPage("PurchaseFailOrCancel : " + errorMessage);
    }

    #endregion
    #region AdMob

    /// <summary>
    /// The single ad object behind all the "banner" methods, which load and show this interstitial.
    /// </summary>
    private InterstitialAd _interstitialAd;

    /// <summary>
    /// The probe started here exits at once when once is already true, and the check below reads
    /// the earlier probe result either way.
    /// </summary>
    public void InitAdMob()
    {
        if (!enableAdMob)
            return;

        StartCoroutine("checkInternetConnection");
        if (!HasNetworkConnection)
            return;

        if (_interstitialAd != null)	//ça sert a r1 a priori a se que le unity s'efface bien
        {
            _interstitialAd.Destroy();
        }


        if (Application.platform == RuntimePlatform.Android)
        {
			
            _interstitialAd = new InterstitialAd(AndroidInterstitialUnityId);

        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            _interstitialAd = new InterstitialAd(IOSInterstitialUnityId);
        }
		
		if(_interstitialAd!=null){
            Debug.Log("init : "+_interstitialAd.ToString());
			
		}
    }

   /// <summary>
   /// Android only, and it assumes InitAdMob has already created _interstitialAd.
   /// </summary>
   public void PreloadBanner()	//sert a precharger les pubs
    {
        if (!enableAdMob)
            return;

        if (!HasNetworkConnection)
            return;

        if (Application.platform == RuntimePlatform.Android)
        {
            AdRequest request = new AdRequest.Builder().Build();
            _interstitialAd.LoadAd(request);
        }
    }

    public void ShowBanner()
    {
        if (!enableAdMob)
            return;

        if (!HasNetworkConnection)
            return;

        // Shows only an already loaded ad; an unloaded ad makes this a no-op and does not start a
        // load.
        if (Application.platform == RuntimePlatform.Android && _interstitialAd.IsLoaded())
        {
            _interstitialAd.Show();	//affiche la pub 
        }
    }

    public void DestroyBanner()
    {
        if (!enableAdMob)
            return;

        if (!HasNetworkConnection)
            return;

        if (_interstitialAd != null)
        {
            _interstitialAd.Destroy();
        }
    }

    /// <summary>
    /// HandleAdLoaded is attached before LoadAd so the loaded event can't be missed; unlike
    /// PreloadBanner this path is not limited to Android, though ShowBanner still shows only there.
    /// </summary>
    IEnumerator PreloadBannerCoRoutine()
    {
		Debug.Log("okokokok");
        AdRequest request = new AdRequest.Builder().Build();
        _interstitialAd.AdLoaded += HandleAdLoaded;
        _interstitialAd.LoadAd(request);
        yield return null;
    }

	/// <summary>
	/// Detaches itself first so each LoadAndShowBanner call produces at most one automatic show.
	/// </summary>
	private  void HandleAdLoaded (object sender, EventArgs e)
	{
	    Debug.Log ("Ad Loaded");
		_interstitialAd.AdLoaded -= HandleAdLoaded;

		ShowBanner();
	    Debug.Log ("showing first banner");
	}
	
	
	/// <summary>
	/// Loads the interstitial and lets HandleAdLoaded show it once loading completes.
	/// </summary>
	public void LoadAndShowBanner()
	{
        if (!enableAdMob)
            return;

        Debug.Log("enable admob");
        
        if (!HasNetworkConnection)
            return;

		
        Debug.Log("has network connection");
	    StartCoroutine("PreloadBannerCoRoutine");
	}

    #endregion

	/// <summary>
	/// Clearing once lets the probe run its full check again; otherwise checkInternetConnection
	/// ends at once after its first completed run.
	/// </summary>
	public void ReCheckConnection()
	{
		once = false;
        StartCoroutine("checkInternetConnection");
	}

	#region Social Sharing

	/// <summary>
	/// HasNetworkConnection is written only by checkInternetConnection; once marks that the probe
	/// has completed.
	/// </summary>
	public bool HasNetworkConnection;
	public bool once = false;
	private bool initToPostFB;
	private bool loginToPostFB;
	public void PostWithNativeShare(string message)
    {
        StartCoroutine("NativeShareCoRoutine", message);
    }

    /// <summary>
    /// Sets postToFacebookNow and starts TakeScreenshot, whose Facebook branch only clears that
    /// flag.
    /// </summary>
    private IEnumerator PostToFacebookCoRoutine(string message)
    {
        yield return new WaitForEndOfFrame();

        Camera screenCam = GameObject.Find("ScreenshotCam").GetComponent<Camera>();
        object[] args = new object[] { screenCam.pixelWidth, screenCam.pixelHeight, screenCam, message };
        postToFacebookNow = true;

        StartCoroutine("TakeScreenshot", args);

        yield return 0;
    }

    /// <summary>
    /// Order matters: the screenshot camera renders 480x320 into imageToPost, the one-second wait
    /// gives that coroutine time to finish, then TakeScreenshot writes the file and sends the share
    /// intent; the camera is turned off one frame later.
    /// </summary>
    private IEnumerator NativeShareCoRoutine(string message)
    {
        yield return new WaitForEndOfFrame();

        loadingCanvas.enabled = true;

        Camera screenCam = GameManager.instance.screenshotCam;
        screenCam.enabled = true;
        object[] args = new object[] { 480, 320, screenCam, message };

        StartCoroutine("LoadImageOnWallAndTakeScreenshot", args);
        yield return new WaitForSeconds(1.0f);
        postToNativeShare = true;

        StartCoroutine("TakeScreenshot", args);

        yield return 0;

        screenCam.enabled = false;
    }
    
        #endregion
	
    #region Personal Ads

    /*variables qui sont récupérées lors des appels php */

    public int GameID;
    public string AutoPromoMarketUrl;
    public string AutoPromoPicture;
    
    public string CurrentAdNetwork;
    public string ModeAgressif;
    public float Delayvar;
    public bool HomeAd = false;

    public GameObject BtPromoObj;
    public string defaultAdNetwork;

    public string defaultMarketUrl;
    public Texture defaultTexture;
    public WWW loadedtexture;

    
    /// <summary>
    /// GameID is appended to this path as the query value.
    /// </summary>
    private string ServerPath = "http://studio.example/adz/_call.php?game=";
    [HideInInspector]
    public bool hasNetwork = true;

    /// <summary>
    /// Replaced by the server value, or by 2 when the server data is incomplete.
    /// </summary>
    public int Frequence = 3;
    [HideInInspector]
    public bool serverDataCompleted;
    private bool isPersonalAdsInit;

    public Component[] BtUis;

    private MeshRenderer BtMoreMeshRender;

    /// <summary>
    /// The guard flag is set only after a successful fetch, so a failed fetch can be retried by
    /// calling this again.
    /// </summary>
    public void InitPersonalAds()
    {
        if (isPersonalAdsInit)
            return;

        if (BtPromoObj == null)
            BtPromoObj = GameObject.Find("BtPromo");

        StartCoroutine("GetDistantConfig");
    }

    private IEnumerator GetDistantConfig()
    {
        WWW www = new WWW(ServerPath + GameID);
        yield return www;

        if (www.error == null)
        {
            hasNetwork = true;
            Debug.Log("J'air récupérer les data serveur");
            // Example: "x###m###p###n###1###2.5###4###1" splits into 8 parts; part 0 is ignored
            // and parts 1 to 7 give promo URL, picture, network, aggressive mode "1", delay 2.5,
            // frequency 4 and HomeAd true.
            string[] arr = www.text.Split(new string[] { "###" }, StringSplitOptions.None);
            isPersonalAdsInit = true;

            int ij = 0;
            foreach (string t in arr)
            {
                Debug.Log(ij + " : " + t);
                ij++;
            }

            if (arr.Length >= 8)
            {
                serverDataCompleted = true;
                AutoPromoMarketUrl = arr[1];
                AutoPromoPicture = arr[2];
                CurrentAdNetwork = arr[3];
                ModeAgressif = arr[4];
                // The invariant culture keeps "2.5" valid on devices whose locale uses a comma; a
                // non-numeric delay or frequency throws and ends the coroutine before GameManager
                // is updated.
                Delayvar = float.Parse(arr[5], System.Globalization.CultureInfo.InvariantCulture);
            
                Frequence = int.Parse(arr[6]);
             
				// Any value other than "0" turns HomeAd on.
				HomeAd = arr[7] == "0" ? false : true;

                GameManager.instance.Freq = Frequence;
                GameManager.instance.DelayPub = Delayvar;
                Debug.Log("Frequence " + Frequence);

                StartCoroutine("loadDistantPromoPic");
            }
            else
            {
           
                // With fewer than eight parts, defaults are used and GameManager gets frequency 2
                // and a 1-second delay, while Delayvar keeps its previous value.
                serverDataCompleted = false;
                Debug.Log("Les datas récupérées sont incomplete : ");

                for (int i = 0; i < arr.Length; i++)
                {
                    Debug.Log("data " + (i + 1) + " : " + arr[i]);
                }

                AutoPromoMarketUrl = defaultMarketUrl;
				HomeAd = false;
                CurrentAdNetwork = defaultAdNetwork;
                ModeAgressif = "0";
                Frequence = 2;

                GameManager.instance.Freq = 2;
                GameManager.instance.DelayPub = 1.0f;
                                
            }

            Debug.Log("Je suis en mode agressif ?" + ModeAgressif);

        }
        else
        {
            Debug.Log("Pas de réseau");
            Debug.Log("WWW Error: " + www.error);

            // On a request error GameManager's frequency and delay are left as they were.
            hasNetwork = false;
			
            AutoPromoMarketUrl = defaultMarketUrl;
            CurrentAdNetwork = defaultAdNetwork;
            ModeAgressif = "0";
            isPersonalAdsInit = false;
        }
    }

    private IEnumerator loadDistantPromoPic()
    {
        loadedtexture = new WWW("http://" + AutoPromoPicture);
        Debug.Log("Loading assigné");

        yield return loadedtexture;

        if (loadedtexture.error == null)
        {
            Debug.Log("texture Chargée");
            if (BtPromoObj != null)
            {
                // SendMessage needs a receiver named UpdateBtPromo on the promo button object.
                BtPromoObj.SendMessage("UpdateBtPromo");
            }

            LogPage("Home");


        }
        else
        {
            Debug.Log("Erreur Chargement TEXTURE");
        }
    }



    #endregion

    #region Google Analytics

    public string productName = "";
    public string androidTrackingCode = "";
    public string bundleIdentifier = "";

    public string bundleVersion = "";

    public bool GooAnDebugLogMode = false;

    string screenRes = string.Empty;
    string clientID = string.Empty;
    /// <summary>
    /// The screen size and device id are cached here; the device id serves as the analytics client
    /// id.
    /// </summary>
    public void InitGoogleAnalytics()
    {

        screenRes = Screen.width + "x" + Screen.height;

        clientID = SystemInfo.deviceUniqueIdentifier;
    }

    string lastMessageToPost=string.Empty;
    /// <summary>
    /// Lazily initializes if either cache is empty, then builds a Measurement Protocol appview hit
    /// with the escaped title as the screen name; the request is sent by creating the WWW object,
    /// and nothing waits for it.
    /// </summary>
    public void LogPage(string title)
    {
        if (!enableGoogleAnalytics)
            return;

        if (screenRes == string.Empty || clientID == string.Empty)
        {
            InitGoogleAnalytics();

        }

        title = WWW.EscapeURL(title);

        // https://developers.google.com/analytics/devguides/collection/protocol/v1/parameters

        string url = "http://www.google-analytics.com/collect?v=1&ul=en-us&t=appview&sr=" + screenRes + "&an=" + WWW.EscapeURL(productName) + "" +
                     "&a=448166238&tid=" + androidTrackingCode + "&aid=" + bundleIdentifier + "&cid="
                     + WWW.EscapeURL(clientID) + "&_u=.sB&av=" + bundleVersion + "&_v=ma1b3&cd=" + title + "&qt=2500&z=185";


        Debug.Log(url);
        WWW www = new WWW(url);

		Debug.Log("LogPage "+ title);

		if(GooAnDebugLogMode){
        Debug.Log("Log Analytics");

        if (www.error == null)
        {
            if (www.responseHeaders.ContainsKey("STATUS"))
            {
                if (www.responseHeaders["STATUS"] == "HTTP/1.1 200 OK")
                {
                    Debug.Log("GA Success");
                }
                else
                {
                    Debug.LogWarning(www.responseHeaders["STATUS"]);
                }
            }
            else
            {
                Debug.LogWarning("Event failed to send to Google");
            }
        }
        else
        {
            Debug.LogWarning(www.error.ToString());
        }

		}
    }

    public void GALogScreen(string title)
    {
    }

    
    #endregion

    #region screenshot
    /// <summary>
    /// Waits a fixed two seconds, and a reply not finished by then counts as offline; for example,
    /// a reply taking 2.5 s leaves HasNetworkConnection false. After every full run once is set, so
    /// later starts end at once until ReCheckConnection clears it.
    /// </summary>
    private IEnumerator checkInternetConnection()
    {
        WWW www = new WWW("http://studio.example");

        if (once)
        {
            Debug.Log("ok");
            yield break;
        }
        yield return new WaitForSeconds(2f);


        if (www.error != null || !www.isDone)
        {
            HasNetworkConnection = false;
        }
        else
        {
            HasNetworkConnection = true;
            if (initOnStart)
                InitAll();
        }



        once = true;
        Debug.Log("finished");
    }

    /// <summary>
    /// An empty path means none has been chosen yet; the share coroutines then pick a new numbered
    /// file in persistentDataPath.
    /// </summary>
    public string picturePathToPost = "";
    public void LoadImageOnWall()
    {
        Debug.Log("loading image on wall");
        StartCoroutine("LoadImageOnWallCoRoutine");
    }

    public bool postToFacebookNow = false;

    public bool postToNativeShare = false;

    public byte[] imageToPost;

	public GameObject BtNext;
    /// <summary>
    /// The counter is not saved, so names restart at 0 each launch; CaptureScreenShotCoRoutine
    /// deletes any old file with the same name first.
    /// </summary>
    private int nameChange = 0;

    public Canvas loadingCanvas;

    public float screenshotPauseTime = 3.0f; 

    private Sprite shareSpriteToPost;

    public GameObject ShareImage;

    public Image ShareImageComponent;
	
	/// <summary>
	/// Does work only when gotToLoadImage was set by a finished capture and the file exists;
	/// choosing a new path resets gotToLoadImage, so a freshly chosen path never loads. The
	/// 3-second wait is followed by full texture scale, undoing the 0.6 vertical scale set in
	/// OnLevelWasLoaded.
	/// </summary>
	private IEnumerator LoadImageOnWallCoRoutine()
    {
        WWW loadedImage=null;

        if (picturePathToPost == "")
        {

            string filename = "driftdrivershow" + nameChange + ".png";
            nameChange++;
            string path = System.IO.Path.Combine(Application.persistentDataPath, filename);
            picturePathToPost = path;
            gotToLoadImage = false;
        }
        Debug.Log(gotToLoadImage+" "+picturePathToPost);

        if (gotToLoadImage && System.IO.File.Exists(picturePathToPost))
        {
            gotToLoadImage = false;
            Debug.Log("puting screenshot texture on the wall");
            loadedImage = new WWW("file://" + picturePathToPost);
            yield return loadedImage;

            textureToPost = loadedImage.texture;

			Debug.Log("set texture to post begin");
            yield return new WaitForSeconds(3f);
					planeImage.renderer.material.mainTexture = textureToPost;
			planeImage.renderer.material.mainTextureScale = Vector2.one;




            Debug.Log("ok");
        }

    }

    /// <summary>
    /// Renders the screenshot camera at screen size into imageToPost only; it neither writes a file
    /// nor turns the camera off.
    /// </summary>
    public void LoadAndDisplayShareImage()
    {
        Camera screenCam = GameManager.instance.screenshotCam;
        screenCam.enabled = true;

        object[] args = new object[] { Screen.width, Screen.height, screenCam,string.Empty };
        StartCoroutine("LoadImageOnWallAndTakeScreenshot", args);
    }

    /// <summary>
    /// Must be called while an object named ShareImage with an Image component is in the scene,
    /// otherwise GetComponent is called on null.
    /// </summary>
    public void SetShareImage()
    {
        ShareImage = GameObject.Find("ShareImage");
        ShareImageComponent = ShareImage.GetComponent<Image>();
		
		
    }

    /// <summary>
    /// Renders the camera in args into an offscreen texture and stores PNG bytes in imageToPost.
    /// The args layout is width, height, camera, message, and the message is not used here.
    /// </summary>
    private IEnumerator LoadImageOnWallAndTakeScreenshot(object[] args)
    {
        

        yield return new WaitForEndOfFrame();
       
        Debug.Log("start Image put on the plane");

        if (picturePathToPost == "")
        {

            string filename = "driftdrivershow" + nameChange + ".png";
            nameChange++;
            string path = System.IO.Path.Combine(Application.persistentDataPath, filename);
            picturePathToPost = path;
             gotToLoadImage = false;

        }
        Debug.Log("Image put on the plane");

        Camera screenshotCamera =(Camera)args[2];
        int width = (int)args[0];
        int height = (int)args[1];
		string message=(string)args[3];

        // A null camera falls back to the main camera.
        if (screenshotCamera == null)
            screenshotCamera = Camera.main;

        Texture2D screenshot = new Texture2D(width, height, TextureFormat.RGB24, false);

        RenderTexture renderTex = new RenderTexture(width, height, 24);

        // The camera target and active render texture are saved and restored afterward so other
        // rendering is unaffected; ReadPixels reads from RenderTexture.active, hence the switch
        // before it.
        RenderTexture saveRT = screenshotCamera.targetTexture;
        RenderTexture saveRTActive = RenderTexture.active;
        screenshotCamera.targetTexture = renderTex;

        screenshotCamera.Render();

        RenderTexture.active = renderTex;

        screenshot.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        screenshot.Apply(false);

        screenshotCamera.targetTexture = saveRT;
        RenderTexture.active = saveRTActive;
        // Both textures are created on every call, so they are destroyed here to release their
        // memory.
        Destroy(renderTex);

        Debug.Log("wtf");


        imageToPost = screenshot.EncodeToPNG();
        Destroy(screenshot);
        yield return new WaitForSeconds(.2f);

    }

    /// <summary>
    /// Needs a non-empty picturePathToPost and a filled imageToPost, or WriteAllBytes throws; when
    /// both post flags are set, the Facebook branch takes precedence and native share is not sent.
    /// </summary>
    private IEnumerator TakeScreenshot(object[] args)
    {
        

        string message=(string)args[3];


        System.IO.File.WriteAllBytes(picturePathToPost, imageToPost);
        yield return new WaitForSeconds(3f);
        loadingCanvas.enabled = false;

        if (postToFacebookNow)
        {
            postToFacebookNow = false;
        }
        else if (postToNativeShare)
        {
            postToNativeShare = false;
			if(Application.platform == RuntimePlatform.Android){

				// Builds an ACTION_SEND intent carrying the file URI as a stream and the message
				// as text, subject and title, then starts it from Unity's current activity.
				AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
                AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
                intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
                AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
                
                
                
                    string uriImage = "file:///" + picturePathToPost;
                	AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", uriImage);
                    
                
                
                
				
                intentObject.Call<AndroidJavaObject>("setType", "image/jpeg");
                intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
                // Setting the text

                
	                intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), message);
	                intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), message);
    	            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TITLE"), message);
                
				// Final call to Unity
				AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
				currentActivity.Call("startActivity", intentObject);
			}
			else if(Application.platform== RuntimePlatform.IPhonePlayer){
			}
        }
    }
    #endregion

    public Texture2D textureToPost;
    public GameObject planeImage;
    public AudioSource pictureSound;
    public bool pictureSoundPlayed;
	/// <summary>
	/// Resets per-scene state so a new capture and share can happen, then logs the scene name as an
	/// analytics page; every loaded scene needs a PlaneImage object, or setting the texture scale
	/// throws.
	/// </summary>
	public void OnLevelWasLoaded()
	{
        Debug.Log("OnLevelWasLoaded in GameServicesLib");
        loadingCanvas.enabled = false;
        

        if (planeImage == null)
        {
            planeImage = GameObject.Find("PlaneImage");
        }

		planeImage.renderer.material.mainTextureScale = new Vector2(1, .6f);



        hasTakenScreenShot = false;
        gotToLoadImage = false;
        postToFacebookNow = false;
        postToNativeShare = false;
        





        LogPage(Application.loadedLevelName);
	}

	
    #region RateGame

    public string RateGameUrl = "";

    public void RateGame()
    {
        Debug.Log("open rate game");
        Application.OpenURL(RateGameUrl);
    }

    #endregion

	#region Capture !

	public bool gotToLoadImage=false;

	private bool hasTakenScreenShot;

	/// <summary>
	/// The U key triggers a capture.
	/// </summary>
	private void Update()
	{

        if (Input.GetKeyDown(KeyCode.U))
        {
            CaptureScreenShot();
            
        }
	}


    /// <summary>
    /// Allows one capture per scene, because hasTakenScreenShot is cleared only in
    /// OnLevelWasLoaded.
    /// </summary>
    public void CaptureScreenShot()
    {
        if (!hasTakenScreenShot)
        {
            hasTakenScreenShot = true;


            planeImage = GameObject.Find("PlaneImage");


            StartCoroutine("CaptureScreenShotCoRoutine");
        }
    }

	private IEnumerator CaptureScreenShotCoRoutine()
	{
        yield return new WaitForEndOfFrame();
 
        string filename = "driftdrivershow" + nameChange + ".png";
		nameChange++;
		string path = System.IO.Path.Combine(Application.persistentDataPath, filename);

        // The old file is deleted so the later existence check shows only the new capture.
        if (File.Exists(path))
		{
            File.Delete(path);
			
		}

		// With a bare file name, mobile Unity writes into persistentDataPath, matching the path
		// built above; the file appears asynchronously, hence the 3-second wait before checking.
		Application.CaptureScreenshot(filename);



        // The flag keeps the shutter sound from overlapping during a capture and is cleared at the
        // end.
        if (!pictureSoundPlayed)
        {
            pictureSoundPlayed = true;
			pictureSound.PlayOneShot(pictureSound.clip);
            
        }

        Debug.Log("nimp nimp");

        yield return new WaitForSeconds(3.0f);

		     Debug.Log("passed");
	        if (File.Exists(path))
	        {
				Debug.Log(path + " exists");
				// These two fields hand the new file to LoadImageOnWallCoRoutine and
				// TakeScreenshot.
				gotToLoadImage = true;
			    picturePathToPost = path;
	        }
	        else
	        {
	            gotToLoadImage = false;
	        }
	       


		Debug.Log("path "+ path);
        pictureSoundPlayed = false;
	}
	#endregion
}
