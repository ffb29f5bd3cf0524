/*
 * Chooses a screen resolution at startup, then plays two splash videos in turn before loading the
 * HellGateV3Proto scene. Start reads the windowed preference and picks and caps a resolution
 * index. It stores that index and the quality level in player prefs, applies the resolution, sizes
 * the splash texture and starts loadStartScreen. That coroutine creates each splash prefab under
 * anchorObj, destroys it after a fixed wait, fades ScreenBlackCover in and loads the scene.
 * Pressing Escape in Update stops any splash video and the coroutine, then loads the same scene at
 * once.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System.Linq;
using System;

public class SplashScreenController : MonoBehaviour
{
    public UIRoot mRoot;
    public GameObject splashObj, anchorObj;
    public GameObject zalleliaSplashObj, daylightSplashObj;

    private UITexture splashTex;
    private TweenAlpha tweenA;
	private CommonScreenObject commonScreenObject;
	private bool escapePressed = false;

	// Use this for initialization
	void Start ()
    {
        Cursor.visible = false;
		commonScreenObject = GameObject.Find("CommonScreenObject").GetComponent<CommonScreenObject>();
        splashTex = splashObj.gameObject.GetComponent<UITexture>();
        tweenA = splashObj.GetComponent<TweenAlpha>();
        
		// The windowed preference defaults to 1; only a stored 0 turns windowed off for
		// SetResolution, and every other value leaves the game windowed.
		int fullscreen = CommonAPI.getPlayerPrefsInt("windowed", 1);
		bool windowed = true;
		if(fullscreen == 0) 
		{
			windowed = false;
		}
		
		List<Resolution> resList = CommonAPI.getResolutionList();
		int desiredRes = -1;
		int resMax1080 = 0;
		List<int> alternativeRes = new List<int>();
		
		int indexCount = 0;
		// One pass counts entries no wider than 1920, records the index of an exact match with the
		// current screen size, and collects every index matching only the width or only the
		// height.
		foreach (Resolution res in resList) 
		{
			if(res.width <= 1920) 
			{
				resMax1080 += 1;
			}
			
			if(res.width == Screen.width && res.height == Screen.height) 
			{
				desiredRes = indexCount;
			}
			else if(res.width == Screen.width || res.height == Screen.height) 
			{
				alternativeRes.Add(indexCount);
			}
			indexCount += 1;
		}
		
		// Preference order: the exact match, then the last partial match, then the final list
		// entry.
		int optionNum = 0;
		if(desiredRes >= 0) 
		{
			optionNum = desiredRes;
		}
		else if(alternativeRes.Count > 0) 
		{
			optionNum = alternativeRes[alternativeRes.Count-1];
		}
		else
		{
			optionNum = resList.Count-1;
		}
		
		// Example: with 10 entries, 7 of them at most 1920 wide, and no match, optionNum 9 exceeds
		// 7 and becomes 6; a count of 0 or 1 gives 0.
		if(optionNum > resMax1080) // Autodetect 1080p monitor or lower. Limit the screen resolution to 1080p.
		{
			if(resMax1080-1 <= 0) 
			{
				optionNum = 0;
			}
			else 
			{
				optionNum = resMax1080-1;
			}
		}
		
		CommonAPI.setPlayerPrefsInt("resolution", optionNum);
		Screen.SetResolution(resList[optionNum].width, resList[optionNum].height, windowed);
        
		int qualityLevel = QualitySettings.GetQualityLevel();
		
		CommonAPI.setPlayerPrefsInt("quality", qualityLevel);

        escapePressed = false;

        //keep aspect ratio of fadeout rect fullscreen
        float texRatio = 8f/5f;
        // Height comes out at about mRoot.activeHeight and width at 8:5 of it, so 720 gives 1152.
        float scaleFactor = (float)mRoot.activeHeight / (float)Screen.height;

        int height = (int)Mathf.Ceil((float)Screen.height *   scaleFactor);
        int width = (int)Mathf.Ceil((float)height * texRatio);
            
        splashTex.width = width;
        splashTex.height = height;

        StartCoroutine(loadStartScreen());
    }

	// Update is called once per frame
	void Update ()
	{
	    // escapePressed is also set by the coroutine before its own load, so neither path loads
	    // the scene a second time.
	    if (!escapePressed && Input.GetKeyDown(KeyCode.Escape))
        {
            if (GameObject.Find("ZalleliaSplashVideo") != null)
            {
                GameObject.Find("ZalleliaSplashVideo").GetComponent<VideoController>().stopVideo();
            }

            if (GameObject.Find("DaylightSplashVideo") != null)
            {
                GameObject.Find("DaylightSplashVideo").GetComponent<VideoController>().stopVideo();
            }

            escapePressed = true;
            StopAllCoroutines();
            SceneManager.LoadScene("HellGateV3Proto");
        }
    }

    IEnumerator loadStartScreen() {
        yield return new WaitForSeconds(1.0f);
        GameObject currSplashObj = Instantiate(zalleliaSplashObj) as GameObject;
        // Each video is found again by this name, both when its wait ends and when Escape is
        // pressed.
        currSplashObj.name = "ZalleliaSplashVideo";
        currSplashObj.transform.parent = anchorObj.transform;
        currSplashObj.transform.localScale = Vector3.one;
        currSplashObj.transform.localPosition = Vector3.zero;

		yield return new WaitForSeconds(15.0f);
		
		if(GameObject.Find("ZalleliaSplashVideo") != null) 
		{
			DestroyImmediate(GameObject.Find("ZalleliaSplashVideo").gameObject);
		}
		yield return new WaitForSeconds(0.5f);
		currSplashObj = Instantiate(daylightSplashObj) as GameObject;
		currSplashObj.name = "DaylightSplashVideo";
		currSplashObj.transform.parent = anchorObj.transform;
		currSplashObj.transform.localScale = Vector3.one;
		currSplashObj.transform.localPosition = Vector3.zero;
		yield return new WaitForSeconds(10.0f);
        TweenAlpha aTween = GameObject.Find("ScreenBlackCover").GetComponent<TweenAlpha>();
        // The black cover fades from 0 to 1 over 0.75 s after a 0.5 s delay, while the coroutine
        // waits 1 s before removing the video and loading the scene.
        tweenAlpha(aTween, 0f, 1.0f, 0.75f, 0.5f, UITweener.Style.Once, null, String.Empty);
        yield return new WaitForSeconds(1.0f);
		if(GameObject.Find("DaylightSplashVideo") != null) 
		{
			DestroyImmediate(GameObject.Find("DaylightSplashVideo").gameObject);
		}
        escapePressed = true;
        SceneManager.LoadScene("HellGateV3Proto");
    }

    // Function that tweens the alpha of the given TweenAlpha from aStartAlpha to aEndAlpha over a given time after a delay.
    public void tweenAlpha(TweenAlpha aTween, float aStartAlpha, float aEndAlpha, float aDuration, float aDelay, UITweener.Style tweenStyle, GameObject aTarget, string aCompletionHandler) {
        
        aTween.duration = aDuration;
        aTween.delay = aDelay;
        aTween.from = aStartAlpha;
        aTween.to = aEndAlpha;
        aTween.style = tweenStyle;
        aTween.eventReceiver = aTarget;
        aTween.callWhenFinished = aCompletionHandler;

        aTween.PlayForward();
    }
}
