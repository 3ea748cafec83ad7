/*
 * Runs one timed drift round, from spawning the car to crediting the player's cash. Awake spawns
 * the car chosen in PlayerPrefs at a random spawn point, aims the camera at it and enables one
 * random music source. Start then runs chrono, which shows a 3-2-1-GO countdown, sets Ctlr.Started
 * and starts Timer ticking once per second. While the round runs, Update, Crash and
 * CutCamScreenshot change Score and the drift distances. When TimeLeft reaches zero, ShowEndLevel
 * combines these values into a total that is added to PlayerCash, and the scene-leaving methods
 * may first schedule a banner through the GameServicesLib object.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;


[Serializable]
public class LevelManager : MonoBehaviour
{
	public Transform[] carPrefabs;
	public Transform SpawnContainer;
	public bool Started;
	public float Score;
	/// <summary>
	/// Speed in km/h, the same unit as carSpeed, that the car must exceed before drift points are
	/// scored.
	/// </summary>
	public float driftScoreLimit = 40;
	public CarControl CarScript ;
	public CarVisuals CarVisu;
	public Rigidbody CarBody;
	public float carSpeed ;	
	public ControllerJS Ctlr ;
	public Transform TheCar;
	public Text ScoreTxt;
	public Text carSpeedTXT;
	public Image PowerDriftIndicator;
	public Text MessageTxt;
	public Shop _shop;
	
	//Countdown
	public int TimeLeft= 180 ;
	public Text TimeText ;
	public Text chronoText ;
	/// <summary>
	/// Points added once per Update frame while the drift conditions hold.
	/// </summary>
	public int scoreIncrement = 4;
	/// <summary>
	/// Summed over the whole round and worth 20 cash per unit in ShowEndLevel; CurrentDriftDistance
	/// is cleared whenever a drift ends.
	/// </summary>
	public float TotalDriftDistance;
	public float CurrentDriftDistance;
	/// <summary>
	/// Set by any Crash call during the round and never cleared, so a single crash cancels the 1500
	/// end bonus.
	/// </summary>
	bool HasCrashed;
	
	GameManager _gameManager;
	GameObject _gameServicesLibObj;
	GameObject _buttonActionManagerObj;
	
	public GameObject _scoreScreenShot;
	
	/// <summary>
	/// Static, so every LevelManager shares it; CutCamScreenshot reads it to grant its bonus.
	/// </summary>
	[NonSerialized]
	public static bool isDrifting ;
	
	public bool hasTakenScreenshot;
	
	//Pub
	bool alreadyShowedPub = false;
	
	//buttons
    public  Button[] Buttons;
    public  ColorBlock cb;
	 
	// sounds
	public  AudioClip PickUpSound ;
	public  Transform EndBT;
	
	public AudioSource[] Musiques;
	
	Color savePressedColor;
	

	
	
	//score panel
	public Text sp_CrashBonusTXT;
	public Text sp_DriftPointTXT;
	public Text sp_TotalDriftTXT;
	public Text sp_TotalScoreTXT;
	public Transform EndGamePanel;
	public Image EndPanel;
	public Image ShareImage;
	
	/// <summary>
	/// Car position at the end of the previous frame; every non-drifting frame resets it, so a new
	/// drift measures only from its own first frame.
	/// </summary>
	Vector3 lastPosition;
	
	
	public bool gotToCapture ;
	/// <summary>
	/// Makes CaptureScreen send its message at most once per LevelManager instance.
	/// </summary>
	public bool once;
	
	public virtual void Awake()
	{
		_gameManager = GameManager.instance ; 
		
		_gameServicesLibObj = GameObject.Find("GameServicesLib");
		_buttonActionManagerObj = GameObject.Find("ButtonActionManagerObj");
		
		_scoreScreenShot = GameObject.Find("ScoreScreenshot");
		
		EndGamePanel.gameObject.SetActive(false);
		
		MessageTxt.transform.gameObject.SetActive(false);
		// PlayerPrefs.GetInt returns 0 when the key is absent, so carPrefabs[0] is spawned by
		// default.
		int SelectedCar =  PlayerPrefs.GetInt("CurrentCar") ;
		Debug.Log("SelectedCar "+SelectedCar);
		// The integer overload of Random.Range excludes its maximum, so any child of
		// SpawnContainer can be picked.
		Transform spawnPoint = SpawnContainer.GetChild( UnityEngine.Random.Range(0,SpawnContainer.transform.childCount));
		TheCar =  (Transform)Instantiate(carPrefabs [SelectedCar],spawnPoint.transform.position, spawnPoint.transform.rotation);
		TheCar.name = "Car";
		CarScript = TheCar.GetComponent<CarControl>();
		CarVisu = TheCar.GetComponent<CarVisuals>();
		// The spawned car starts with user input turned off.
		CarScript.readUserInput  = false ;
		CarBody = TheCar.GetComponent<Rigidbody>();
		GameObject.Find("Camera").SendMessage("SetTarget",TheCar.Find ("CamTarget"));
		// Sends StartCutCam to every object tagged CutCam.
		BroadCastToAll("StartCutCam","CutCam");
		
		// Only the chosen AudioSource is enabled, so a single track plays.
		int randomM = UnityEngine.Random.Range(0,Musiques.Length);
		Debug.Log("Jouer zik "+randomM);
		
		Musiques[randomM].enabled = true;
		
	}
	
	public virtual void Start ()
	{
		alreadyShowedPub = false;
		
		StartCoroutine( chrono() );
		if(_gameServicesLibObj == null)_gameServicesLibObj = GameObject.Find("GameServicesLib");
		
		// The counter is saved right away, so each round start counts even if the round is left
		// early. With Freq 3, games 3, 6 and 9 preload a banner on Android.
		_gameManager.NbGamePlayed++;
		_gameManager.SaveProgress();
		if(Application.platform == RuntimePlatform.Android && _gameManager.NbGamePlayed%_gameManager.Freq ==0)
		{
			
			 _gameServicesLibObj.SendMessage("PreloadBanner");
			 
		}
	}
	
	
	
	/// <summary>
	/// Waits 2 s, then shows each number for 0.75 s. ZoomLayer runs every 0.05 s, which is 15 calls
	/// per number, so each number grows from scale 1 to about 1.675 before the next reset. Timer's
	/// first tick comes 1 s after the GO text is hidden.
	/// </summary>
	public virtual IEnumerator chrono ()
	{
		yield return new WaitForSeconds(2);
		
		InvokeRepeating("ZoomLayer",0,0.05f);
		chronoText.transform.localScale = Vector3.one;
		chronoText.text = "3";
		yield return new WaitForSeconds(0.75f);
		chronoText.transform.localScale = Vector3.one;
		chronoText.text = "2";
		yield return new WaitForSeconds(0.75f);
		chronoText.transform.localScale = Vector3.one;
		chronoText.text = "1";
		yield return new WaitForSeconds(0.75f);
		chronoText.transform.localScale = Vector3.one;
		chronoText.text = "GO !";
		Ctlr.Started = true ;
		yield return new WaitForSeconds(0.75f);	
		chronoText.transform.gameObject.SetActive(false);
		InvokeRepeating("Timer",1,1);
		
		CancelInvoke("ZoomLayer");
	}
	
	public virtual void ZoomLayer()
	{
		Vector3 scale = chronoText.transform.localScale;
		scale.x = scale.x + 0.045f;
		scale.y = scale.y + 0.045f;
		chronoText.transform.localScale = scale;
	}
	
	public virtual void Timer ()
	{	
		// Below 1 the clock is clamped to zero, ticking stops, the car is stopped and the end
		// sequence starts.
		TimeLeft--; 
		if(TimeLeft <1 ) { TimeLeft = 0 ; Debug.Log("Fin du chrono");CancelInvoke("Timer");Ctlr.StopCar() ; StartCoroutine(ShowEndLevel()); }
		 // TimeLeft/60 is integer division, so 125 shows as 02:05.
		 string clock = string.Format("{0:00}:{1:00}", Mathf.Floor(TimeLeft /60),TimeLeft %60);
		
		//				Countdown 
		TimeText.text =clock ;
	}
	
	
	public virtual IEnumerator ShowEndLevel()
	{
		EndBT.gameObject.SetActive(false);
		Ctlr.SendMessage ("Reset");
		
		if(_gameServicesLibObj == null)_gameServicesLibObj = GameObject.Find("GameServicesLib");
		
		// The 1500 bonus is paid only when no crash happened this round.
		int crashscore = HasCrashed?0:1500;
		
		// With Score 800, TotalDriftDistance 37.4 and no crash, the total is 800 + 748 + 1500 =
		// 3048; the cast truncates any fraction.
		int totalScore =(int) (Score + TotalDriftDistance*20+ crashscore);

		
		if(_scoreScreenShot != null)_scoreScreenShot.GetComponent<TextMesh>().text = "Score : "+ totalScore.ToString();
		else Debug.Log("scoreScreenShot is null");
		
		
		// The score is posted and submitted only on Android.
		if(Application.platform == RuntimePlatform.Android)
		{
			 _buttonActionManagerObj.SendMessage("SetScoreToPost",totalScore.ToString());
			_gameServicesLibObj.SendMessage("submitScore",totalScore.ToString());
		}
		
		yield return new WaitForSeconds(0.15f);
		PopTween(EndPanel.transform);
		
		Debug.Log("Fin Niveau");
		yield return new WaitForSeconds(0.15f);
		EndGamePanel.gameObject.SetActive(true);
		yield return new WaitForSeconds(0.85f);
		sp_CrashBonusTXT.text = HasCrashed ? "NO CRASH BONUS  = 0 $" :"NO CRASH BONUS = 1500$";
		yield return new WaitForSeconds(0.85f);
		sp_DriftPointTXT.text = "Drift Points :"+Score;
		yield return new WaitForSeconds(0.85f);
		sp_TotalDriftTXT.text = "Total Drift Distance * 20 = "+Mathf.Round(TotalDriftDistance*20)+"$";
		yield return new WaitForSeconds(0.85f);
		sp_TotalScoreTXT.text = "Total Score = "+totalScore+" $";
		
		// Cash is credited and saved after about 3.7 s of reveal waits.
		_gameManager.PlayerCash += totalScore ;
		_gameManager.SaveProgress();
		
		yield return new WaitForSeconds(2);
		
		EndBT.gameObject.SetActive(true);
		// The button is placed below the view and then springs up to local y 14 with an elastic
		// ease.
		Vector3 pos = EndBT.transform.position;
		pos.y = -30;
		EndBT.transform.position = pos;
		
		EndBT.transform.DOLocalMoveY(14, 1.15f, true).SetEase(Ease.OutElastic);
	}
	
	//crash happend
	public virtual void Crash( float colforce)
	{
		HasCrashed = true;
		
		// For example, a colforce of 2.3 costs ceil(92.0) = 92, and the score is floored at zero.
		int crashingScore = Mathf.CeilToInt(colforce * 40);
		
		Debug.Log("Crash "+ crashingScore + " Score avant impact "+ Score);
		
		MessageTxt.text = "Crashed\n-"+crashingScore+"$";
		
		StartCoroutine( zoomandhide(MessageTxt.transform) );
		Score = Score-crashingScore >= 0 ? Score-crashingScore : 0;
		updateScore();
	}
	
	public virtual void Update()
	{
		// This is the forward component of velocity converted from m/s to km/h, so it is negative
		// when the car moves backwards.
		carSpeed = Vector3.Dot(CarBody.velocity, CarBody.transform.forward)*3.6f; // Remove doted for negatif value
		
		if(CarVisu.drifting > 0.25f && carSpeed > driftScoreLimit)
		{
			Score += scoreIncrement;
			updateScore();

			Color turnColor = PowerDriftIndicator.color;
			turnColor.a =  0.95f;
    		PowerDriftIndicator.color = turnColor ; 
			
			
			// The same step is added to both distances before lastPosition moves on.
			CurrentDriftDistance += Vector3.Distance(TheCar.transform.position,lastPosition);
			TotalDriftDistance += Vector3.Distance(TheCar.transform.position,lastPosition);
			
			lastPosition = TheCar.transform.position;
			
			isDrifting = true;
		}
		
		// At exactly 0.25 drifting or exactly driftScoreLimit neither branch runs, so the previous
		// state and lastPosition are kept for that frame.
		if(carSpeed < driftScoreLimit || CarVisu.drifting < 0.25f)
		{
			Color turnColor = PowerDriftIndicator.color;
			turnColor.a =  0.15f;
    		PowerDriftIndicator.color = turnColor ; 
			
			CurrentDriftDistance = 0;
			lastPosition = TheCar.transform.position;
			isDrifting = false;
		}
		
		
	}
	
	/// <summary>
	/// The distance is removed only while the same drift conditions used by Update currently hold.
	/// </summary>
	public virtual void SubstractSpawnDriftDistance(float distance)
	{
	
		if(CarVisu.drifting > 0.25f && carSpeed > driftScoreLimit)
		{
			Debug.Log("substract "+distance+" to "+TotalDriftDistance);
			TotalDriftDistance -= distance;
		}

	}

	// Visu design
	
	public virtual void ShowRank ()
	{
		if(_gameServicesLibObj == null)_gameServicesLibObj = GameObject.Find("GameServicesLib");
		if(_gameServicesLibObj != null)_gameServicesLibObj.SendMessage("showLeaderBoard");
	}
	
	public virtual void updateScore()
	{
		// Score is a float, so the display floors it.
		ScoreTxt.text =""+Mathf.FloorToInt(Score);
	}
	
	/// <summary>
	/// Shrinks t to zero and bounces it back to its current scale over 1.15 s.
	/// </summary>
	public virtual void PopTween(Transform t)
	{
		Vector3 saveScale = t.transform.localScale;
		
		t.transform.localScale = Vector3.zero;
		t.transform.DOScale(saveScale, 1.15f).SetEase(Ease.OutBounce);
	}
	
	/// <summary>
	/// The message is shown, scaled toward 1.1 after a 0.25 s delay, and hidden after 1 s while the
	/// 2 s tween is still running.
	/// </summary>
	public virtual IEnumerator zoomandhide(Transform t)
	{
		t.transform.gameObject.SetActive(true);
		t.transform.DOScale(new Vector3(1.1f,1.1f,1.1f), 2).SetDelay(0.25f).SetEase(Ease.OutCirc );
		
		yield return new WaitForSeconds(1);
		t.transform.gameObject.SetActive(false);
		
		
	}
	
	public virtual void WaitnHide (Transform t)
	{
	}
	
	//End Game
	
	
	
	public virtual void ShowBannerDelay()
	{
		_gameServicesLibObj.SendMessage("ShowBanner");
	}
	
	public virtual void ReplayLevel()
	{
		Debug.Log("Replay Level");
		// On a game whose count is a multiple of Freq, the first call only schedules the banner
		// after DelayPub seconds. Later calls reload the current scene.
		if(_gameManager.NbGamePlayed%_gameManager.Freq ==0 && alreadyShowedPub ==false)
		{
			if(_gameServicesLibObj == null)_gameServicesLibObj = GameObject.Find("GameServicesLib");
			alreadyShowedPub = true;
			Invoke("ShowBannerDelay",_gameManager.DelayPub);
		}
		else Application.LoadLevel( Application.loadedLevel );
	
	}
	
	public virtual void GoToGarage()
	{
		Debug.Log("GoToGarage");
		// Same banner gate as ReplayLevel; once it has been used, the call loads CarShop.
		if(_gameManager.NbGamePlayed%_gameManager.Freq ==0 && alreadyShowedPub ==false)
		{
			if(_gameServicesLibObj == null)_gameServicesLibObj = GameObject.Find("GameServicesLib");
			alreadyShowedPub = true;
			Invoke("ShowBannerDelay",_gameManager.DelayPub);
		}
		else Application.LoadLevel( "CarShop" );
		
	
	}
	
	
	public virtual void GoHome()
	{
		Debug.Log("GoHome");
		// Same banner gate; once it has been used, the call loads TempHome.
		if(_gameManager.NbGamePlayed%_gameManager.Freq ==0 && alreadyShowedPub==false)
		{
			if(_gameServicesLibObj == null)_gameServicesLibObj = GameObject.Find("GameServicesLib");
			alreadyShowedPub= true;
			Invoke("ShowBannerDelay",_gameManager.DelayPub);
		}
		else Application.LoadLevel( "TempHome" );
	}
	
	
	public virtual void BroadCastToAll(string message,string t){
       	GameObject[] go = GameObject.FindGameObjectsWithTag(t);
		foreach (GameObject g in go) {
			g.SendMessage (message);
		}
    }
	
	public virtual void CutCamScreenshot()
	{
		// The 500 bonus is granted only if a drift is in progress at the moment of the cut.
		if(isDrifting)
		{
			Debug.Log("feux d'artifice + 500 points");	
			int bnScreenShot = 500 ;
			MessageTxt.text = "Nice drift\n+"+bnScreenShot+"$";
			StartCoroutine( showandhideMessage(MessageTxt.transform) );
			Score += bnScreenShot;
			updateScore();
		}
	}
	
	public virtual IEnumerator  showandhideMessage(Transform t)
	{
		Vector3 saveScale = t.transform.localScale;
		t.transform.gameObject.SetActive(true);
		Debug.Log("take cut cam screenshot");
		t.transform.DOScale(new Vector3(0.4f,0.4f,0.4f), 2).SetDelay(0.25f).SetEase(Ease.OutCirc );
		
		yield return new WaitForSeconds(1);
		
		// The tween is stopped and the scale restored before hiding so the next message starts from
		// its original size.
		t.transform.DOKill();
		t.transform.localScale = saveScale ;
		
		t.transform.gameObject.SetActive(false);
	} 
	
	public virtual void OpenRateGame()
	{
		_gameServicesLibObj.SendMessage("RateGame");
	}
	
	public virtual void captureScreenShot()
	{
		CaptureScreen(_gameServicesLibObj);
	}
	
	public virtual void CaptureScreen(GameObject obj)
    {
        	if(!once)
        	{
				obj.SendMessage("CaptureScreenShot");
				once = true;
        	}
		
    }
}
