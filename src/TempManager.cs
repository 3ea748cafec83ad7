/*
 * Drives the home screen: Start finds the loading text and canvas, StartLoad shows the canvas and
 * loads the CarShop scene asynchronously, and Update shows the progress once started is set.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TempManager : MonoSingleton<TempManager> {

	public AsyncOperation async;
	public Text loadingTEXT;
	public bool started;
    public Image CheatPanel;

    public Canvas loadingCanvas;

	
	void OnGUI(){

	}
	
	void Start(){
		// An assigned loadingTEXT is kept; only an empty field falls back to the object named
		// LoadingTEXTHome.
		if(loadingTEXT == null)
		{
			loadingTEXT = GameObject.Find("LoadingTEXTHome").GetComponent<Text>();

		}
        loadingCanvas = GameObject.Find("LoadingCanvas").GetComponent<Canvas>();
		Debug.Log("Home Loaded");
	}
	
	public void StartLoad(){
        loadingCanvas.enabled =true;
         StartCoroutine("loadGame");
	}

    public void showCheatCode()
    {
        CheatPanel.gameObject.SetActive(true);
    }

    public void LeaderBoard()
    {
        GameServicesLib.instance.showLeaderBoard();
    }

    public void Rate()
    {
        GameServicesLib.instance.RateGame();
    }


	IEnumerator loadGame()
	{
		loadingTEXT.gameObject.SetActive(true);
		async=Application.LoadLevelAsync("CarShop");
		started=true;
		
		yield return async;
	}
	
	void Update(){
		if(started){
			// A progress of 0.456 rounds to 46, shown as Loading with 46% on the next line.
			loadingTEXT.text="Loading\n"+ Mathf.RoundToInt(async.progress * 100) +"%";
		}
	}
	
}
