using UnityEngine;
using DG.Tweening;

public class LogoAnim : MonoBehaviour
{
	/// <summary>
	/// Pops the logo in from zero to its scale.
	/// </summary>
	public void DelayedStart()
	{
		Vector3 size = transform.localScale;
		transform.localScale = Vector3.zero;
		transform.DOScale(size, 1f).SetEase(Ease.OutElastic);
	}
}
