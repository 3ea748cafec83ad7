/*
 * Persistent menu whose button handlers use SendMessage to call StartLoad, Rate or LeaderBoard on
 * the GameObject named by receiver; a second tagged instance destroys itself in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuCanvasManager : MonoBehaviour {
    public string receiver;

    private void Awake()
    {
        GameObject[] objs = GameObject.FindGameObjectsWithTag("MenuCanvasManager");
        if (objs.Length > 1)
        {
            name = "trash";
            Destroy(this.gameObject);
        }
    }

    // Use this for initialization
    void Start () {
        
        DontDestroyOnLoad(gameObject);
    }


	public void PlayGame() {
        GameObject.Find(receiver).SendMessage("StartLoad");
	}
		
	public void RateGame() {
        GameObject.Find(receiver).SendMessage("Rate");
    }


	public void LeaderBoard() {
        GameObject.Find(receiver).SendMessage("LeaderBoard");
	}
		
}    
