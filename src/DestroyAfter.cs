/*
 * Fades a UI Image in or out over duration seconds, then destroys its GameObject once that same
 * duration has passed.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class DestroyAfter : MonoBehaviour {

	private Image me;
	public float duration;
	public bool fadeIn = true;

	// Use this for initialization
	void Start () {

		me = GetComponent<Image> ();

		me.canvasRenderer.SetAlpha (fadeIn ? 0 : 1);
		me.CrossFadeAlpha (fadeIn ? 1 : 0, duration, false);

		StartCoroutine("DestroyMe");
	}
	
	IEnumerator DestroyMe () {

		yield return new WaitForSeconds(duration);
		Destroy(gameObject);
	}
}
