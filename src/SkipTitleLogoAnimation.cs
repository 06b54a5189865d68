/*
 * Skips ahead in the title logo clip by moving its playback time to 3.85 seconds.
 */
using UnityEngine;

public class SkipTitleLogoAnimation : MonoBehaviour {

	public Animation SkipAnimation;

	public SkipTitleLogoAnimation () {
			
	}
	 
	public void SkipTitleLogo () {
		SkipAnimation["TitleLogoAnimation"].time = 3.85F;

	} 

}
