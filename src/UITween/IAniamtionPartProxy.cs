/*
 * Contract for an animated UI part: report whether it is open, change its status, and get or set
 * its animation duration.
 */
using UnityEngine;
using AnimationOrTween;

namespace  UITween
{
 
	public interface IAniamtionPartProxy
	{
				
		bool IsObjectOpened(  );
		
		void ChangeStatus();
		
		void  SetAniamtioDuration(float duration);
		
		float  GetAnimationDuration();
	}
	 

}
