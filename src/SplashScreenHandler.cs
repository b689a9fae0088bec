/*
 * Fades a splash texture in, holds it for splashTime, fades it out, then loads nextScene. Start
 * allows only landscape in the scene named SplashScreenH and only portrait elsewhere, then waits
 * startDelay. Alpha changes by deltaTime times splashVel each frame, so with splashVel 2 each fade
 * takes about half a second.
 */
using UnityEngine;
using System.Collections;

public class SplashScreenHandler : MonoBehaviour {
	public float splashVel;
	public float splashTime;
	public float startDelay;
	public UITexture splash;
	public string nextScene;
	private Color alpha;
	// Use this for initialization
	IEnumerator Start () {
		if (Application.loadedLevelName == "SplashScreenH") {
			Screen.autorotateToLandscapeLeft=true;
			Screen.autorotateToLandscapeRight=true;
			Screen.autorotateToPortrait=false;
			Screen.autorotateToPortraitUpsideDown=false;
		} else {
			Screen.autorotateToLandscapeLeft=false;
			Screen.autorotateToLandscapeRight=false;
			Screen.autorotateToPortrait=true;
			Screen.autorotateToPortraitUpsideDown=true;
		}
		alpha = new Color(1,1,1,0);
		yield return new WaitForSeconds (startDelay);
		StartCoroutine (FadeIn ());
	}
	IEnumerator FadeIn(){
		while (true) {
			alpha.a += Time.deltaTime*splashVel;
			splash.color = alpha;
			yield return null;
			// Checked after the frame, so an overshoot past 1 is clamped before holding.
			if(alpha.a >= 1){
				alpha.a = 1;
				splash.color = alpha;
				yield return new WaitForSeconds(splashTime);
				StartCoroutine(FadeOut());
				yield break;
			}
		}

	}
	IEnumerator FadeOut(){
		while (true) {
			alpha.a -= Time.deltaTime*splashVel;
			splash.color = alpha;
			yield return null;
			// An overshoot below 0 is clamped before the scene loads.
			if(alpha.a <= 0){
				alpha.a = 0;
				splash.color = alpha;
				Application.LoadLevel(nextScene);
				yield break;
			}
		}
	}
}
