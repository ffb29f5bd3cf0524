/*
 * Shows and hides a group of child elements by playing every TweenPosition and TweenScale under
 * this object forward or in reverse together. Awake gathers the tweens and rewinds them, so the
 * first toggleTween plays forward.
 */
using UnityEngine;

public class QualityListTweenController : MonoBehaviour {

    private bool _isShown;


    private TweenPosition[] tweenPosList;
    private TweenScale[] tweenScaleList;

	// Use this for initialization
	void Awake () {
        _isShown = false;

        // Gathered once here, so tweens added under this object later are not driven by
        // toggleTween.
        tweenPosList = gameObject.GetComponentsInChildren<TweenPosition>();
        tweenScaleList = gameObject.GetComponentsInChildren<TweenScale>();
        
        resetTween();
    }

    private void resetTween()
    {
        foreach (TweenPosition tweenPos in tweenPosList)
        {
            tweenPos.ResetToBeginning();
        }
        foreach (TweenScale tweenScale in tweenScaleList)
        {
            tweenScale.ResetToBeginning();
        }
    }
    public void toggleTween()
    {
        if (_isShown)
        {
            foreach (TweenPosition tweenPos in tweenPosList)
            {
                tweenPos.PlayReverse();
            }
            foreach (TweenScale tweenScale in tweenScaleList)
            {
                tweenScale.PlayReverse();
            }
        }
        else
        {
            foreach (TweenPosition tweenPos in tweenPosList)
            {
                tweenPos.PlayForward();
            }
            foreach (TweenScale tweenScale in tweenScaleList)
            {
                tweenScale.PlayForward();
            }
        }
        // Flipped once the tweens start, so isShown reports the target state even while a tween is
        // still running.
        _isShown = !_isShown;
    }

    public bool isShown()
    {
        return _isShown;
    }
	
}
