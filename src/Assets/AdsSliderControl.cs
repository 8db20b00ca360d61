/*
 * Plays the AdsAgain animation when OpenStop opens the slider. A second call only clears
 * SliderOpen, so the call after that plays the animation again.
 */
using UnityEngine;

public class AdsSliderControl : MonoBehaviour {
    public bool SliderOpen = false;
    public Animation Anim;
    public GameObject SliderGameObject;
	void Start () {
        Anim.Stop();
	}
	
	public void OpenStop() {
        if (!SliderOpen)
        {
            SliderOpen = true;
            Anim.Play("AdsAgain");
            

        }
        else if (SliderOpen == true)
        {
            
            SliderOpen = false;
        }
       
    }
}
