using UnityEngine;

/// <summary>
/// What the shop and result buttons ask of the game services: purchases and the score share.
/// </summary>
public class ButtonActionManager : MonoSingleton<ButtonActionManager>
{
	private string scoreToPost = "0";

	public void Purchase(string productId)
	{
		GameServicesLib.instance.PurchaseProcess(productId);
	}

	public void SetScoreToPost(string score)
	{
		scoreToPost = score;
	}

	public void PostWithNativeShare()
	{
		GameServicesLib.instance.PostWithNativeShare("Score : " + scoreToPost);
	}
}
