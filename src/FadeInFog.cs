/*
 * Eases the GlobalFog height from initFogHight toward targetFogHight once StartFadeIn enables the
 * component. Each frame closes deltaTime/duration of the remaining gap, and Reset restores the
 * start height and pauses.
 */
using UnityEngine;

public class FadeInFog : MonoBehaviour {

	UnityStandardAssets.ImageEffects.GlobalFog globalFog;
	public float initFogHight;
	public float targetFogHight;

	public float duration;

	void Awake () {
		globalFog = GetComponent<UnityStandardAssets.ImageEffects.GlobalFog> ();
		Reset ();
	}

	void Update () {
		if(globalFog.height != targetFogHight)
		{
			globalFog.height = Mathf.Lerp(globalFog.height , targetFogHight , Time.deltaTime / duration);
		}
		else
		{
			this.enabled = false;
		}
	}

	public void Reset()
	{
		globalFog.height = initFogHight;
		this.enabled = false;
	}

	public void StartFadeIn()
	{
		this.enabled = true;
	}
}
