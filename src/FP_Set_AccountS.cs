/*
 * Loads sound and music volumes and the autoLogin preference into the settings controls, then
 * saves changes through their callbacks. Toggling autologin stores 1 or 0 and slides
 * button_Amation with a fresh SpringPosition to 32 right of button_Bg when off or 34 left when on.
 */
using UnityEngine;

public class FP_Set_AccountS : MonoBehaviour {
	
	public UISlider soundSlider;
	public UISlider musicSlider;
	public UICheckbox autologin;
	public GameObject button_Amation;
	public GameObject button_Bg;
	
	SpringPosition to;
	
	// Use this for initialization
	void Awake()
	{
		soundSlider.sliderValue = SoundsManager._soundvol;
		musicSlider.sliderValue = SoundsManager._musicvol;
		// autoLogin defaults to 1, so the box starts ticked when nothing has been saved.
		autologin.isChecked = (PlayerPrefs.GetInt ("autoLogin", 1) == 1);
        // Runs OnAutoLogin with the loaded state after 0.2 seconds, which moves the knob to it.
        Invoke("tart",0.2f);
        

	}

    void tart()
    {
        OnAutoLogin(autologin.isChecked);
    }
	
	void OnAutoLogin(bool act){
		PlayerPrefs.SetInt ("autoLogin", act == true ? 1 : 0);
		
		// Only one spring is kept: the previous one is removed at once before the new one is
		// added.
		if (to != null)
		{
			DestroyImmediate(to);
			to = null;
		}
			
		to = button_Amation.AddComponent<SpringPosition>();
		to.strength = 10;
		if(autologin.isChecked== false)
		{
			to.target = new Vector3(button_Bg.transform.localPosition.x + 32, button_Bg.transform.localPosition.y, 0);
			to.onFinished = destroyAnimation;
		}
		else
		{
			to.target = new Vector3(button_Bg.transform.localPosition.x - 34, button_Bg.transform.localPosition.y, 0);
			to.onFinished = destroyAnimation;
		}
		to.onFinished = destroyAnimation;
	}
	
	/// <summary>
	/// Reads the field rather than sp, so it removes whichever spring is current half a second
	/// after this one finishes.
	/// </summary>
	void destroyAnimation(SpringPosition sp)
	{
		Destroy(to,0.5f);
	}	
	
	
	
	void OnHasEffect(bool act){
		PlayerPrefs.SetInt ("hasEffect", act == true ? 1 : 0);
	}
	
	void OnSliderChange(float vol){
		Debug.LogWarning ("OnSliderChange:" + vol);
		SoundsManager.setSoundVolume (vol);
	}
	
	void OnSliderChangeMusic(float vol){
		Debug.LogWarning ("OnSliderChangeMusic:" + vol);
		SoundsManager.setMusicVolume (vol);
	}
}
