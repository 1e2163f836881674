using UnityEngine;

public class FadeInFog : MonoBehaviour {

	UnityStandardAssets.ImageEffects.GlobalFog gf;
	public float initFogHight;
	public float targetFogHight;

	public float duration;

	void Awake () {
		gf = GetComponent<UnityStandardAssets.ImageEffects.GlobalFog> ();
		Reset ();
	}

	void Update () {
		if(gf.height != targetFogHight)
		{
			gf.height = Mathf.Lerp(gf.height , targetFogHight , Time.deltaTime / duration);
		}
		else
		{
			this.enabled = false;
		}
	}

	public void Reset()
	{
		gf.height = initFogHight;
		this.enabled = false;
	}

	public void StartFadeIn()
	{
		this.enabled = true;
	}
}
