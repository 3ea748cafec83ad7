using UnityEngine;

/// <summary>
/// The player's progress (games played, cash, unlocked cars), saved with PlayerPrefs, and the ad settings
/// that the server config sends; kept across scene loads.
/// </summary>
public class GameManager : MonoSingleton<GameManager>
{
	public Camera screenshotCam;
	public int NbGamePlayed;
	public int PlayerCash;
	public int Freq = 3;
	public float DelayPub = 1;
	public AudioSource cashSound;

	public override void Init()
	{
		DontDestroyOnLoad(gameObject);
		NbGamePlayed = PlayerPrefs.GetInt("NbGamePlayed");
		PlayerCash = PlayerPrefs.GetInt("PlayerCash");
	}

	public void SaveProgress()
	{
		PlayerPrefs.SetInt("NbGamePlayed", NbGamePlayed);
		PlayerPrefs.SetInt("PlayerCash", PlayerCash);
		PlayerPrefs.Save();
	}

	public void AddMoney(int amount)
	{
		PlayerCash += amount;
		SaveProgress();
	}

	public void UnlockAllCars()
	{
		PlayerPrefs.SetInt("AllCarsUnlocked", 1);
		PlayerPrefs.Save();
	}
}
