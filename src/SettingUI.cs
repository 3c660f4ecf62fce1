/*
 * Settings screen that loads text, language, audio and lock choices from PlayerPrefs on Start,
 * keeps them as flags, and each frame shows the matching on/off indicator objects. The toggle
 * methods flip a flag and write it back at once, so other scenes read the stored keys rather than
 * this object.
 */
using UnityEngine;

public class SettingUI : MonoBehaviour {

	public GameObject showtextTrue;
	public GameObject showtextFalse;
	
	public GameObject setchineseTrue;
	private bool setenglish;
	public GameObject setenglishTrue;
	
	public GameObject audiobgTrue;
	public GameObject audiobgFalse;
	
	public GameObject audioallTrue;
	public GameObject audioallFalse;
	
	private bool showtext = true;
	private bool setchinese = true;
	
	/// <summary>
	/// TextState codes: 0 hides text, 1 shows Chinese, 2 shows English; LanguageState mirrors the
	/// language as 1 for Chinese and 0 for English.
	/// </summary>
	private int textstate = 1;
	private int audioBgState = 1;
	private int audioAllState = 1;
	
	private bool audio_bg = true;
	private bool audio_all = true;

	private int lockNum = 0;
	public GameObject unLockPlane;

	// Use this for initialization
	void Start () {
		
		
		if(PlayerPrefs.HasKey("TextState")){
			textstate = PlayerPrefs.GetInt("TextState");
		}
		
		// The key names must stay spelled as they are, since they are what earlier sessions
		// stored.
		if(PlayerPrefs.HasKey("AduioBg")){
			audioBgState = PlayerPrefs.GetInt("AduioBg");
		}
		
		if(PlayerPrefs.HasKey("AduioAll")){
			audioAllState = PlayerPrefs.GetInt("AduioAll");
		}

		if(PlayerPrefs.HasKey("lock")){
			lockNum = PlayerPrefs.GetInt("lock");
		}
		
		// With TextState 0 the language flags keep their defaults, so the indicator shows Chinese.
		if(textstate == 0){
			showtext = false;



		}else if(textstate == 1){
			showtext = true;
			setchinese = true;
			setenglish = false;
			
			PlayerPrefs.SetInt("LanguageState",1);
		}else if(textstate == 2){
			showtext = true;
			setchinese = false;
			setenglish = true;
			PlayerPrefs.SetInt("LanguageState",0);
		}
		
		if(audioBgState == 0){
			audio_bg = false;
		}else if(audioBgState == 1){
			audio_bg = true;
		}
		
		if(audioAllState == 0){
			audio_all = false;
		}else if(audioAllState == 1){
			audio_all = true;
		}


		if(lockNum == 1){
			unLockPlane.SetActive(true);
		}else{
			unLockPlane.SetActive(false);
		}
	

	}
	
	// Update is called once per frame
	void Update () {
		if(setchinese ==true && setenglish ==false ){
			setchineseTrue.SetActive(true);
			setenglishTrue.SetActive(false);
		}else if(setchinese ==false && setenglish ==true ){
			setchineseTrue.SetActive(false);
			setenglishTrue.SetActive(true);
		}
		
		
		if(showtext){
			showtextTrue.SetActive(true);
			showtextFalse.SetActive(false);
		}else{
			showtextTrue.SetActive(false);
			showtextFalse.SetActive(true);
		}
		
		
		if(audio_bg){
			audiobgTrue.SetActive(true);
			audiobgFalse.SetActive(false);
		}else{
			audiobgTrue.SetActive(false);
			audiobgFalse.SetActive(true);
		}
		
		
		if(audio_all){
			audioallTrue.SetActive(true);
			audioallFalse.SetActive(false);
		}else{
			audioallTrue.SetActive(false);
			audioallFalse.SetActive(true);
		}


		// Read from PlayerPrefs every frame rather than from lockNum, so a lock value stored
		// elsewhere while this screen is open shows up.
		if(PlayerPrefs.GetInt("lock") == 1){
			unLockPlane.SetActive(true);
		}else{
			unLockPlane.SetActive(false);
		}


	}
	
	/// <summary>
	/// Turning text back on writes TextState 1 or 2 from the current language, restoring both keys
	/// after a hidden period.
	/// </summary>
	public void showText(){
		if(showtext){
			showtext = false;
			
			PlayerPrefs.SetInt("TextState",0);
		}else{
			showtext = true;
			
			if(setchinese == true && setenglish == false){
				PlayerPrefs.SetInt("TextState",1);
				PlayerPrefs.SetInt("LanguageState",1);
			}else if(setchinese == false && setenglish == true){
				PlayerPrefs.SetInt("TextState",2);
				PlayerPrefs.SetInt("LanguageState",0);
			}
			
		}
	}
	
	public void SetChinese(){
		
		if(!setchinese){
			setchinese = true;
			setenglish = false;
			
			if(showtext){
				PlayerPrefs.SetInt("TextState",1);
				PlayerPrefs.SetInt("LanguageState",1);
			}else{
				PlayerPrefs.SetInt("TextState",0);
			}
			
			
		}
		
		
	}
	
	public void SetEnglish(){
		
		if(!setenglish){
			setenglish = true;
			setchinese = false;
			
			if(showtext){
				PlayerPrefs.SetInt("TextState",2);
				PlayerPrefs.SetInt("LanguageState",0);
			}else{
				PlayerPrefs.SetInt("TextState",0);
			}
		}
		
	}
	
	/// <summary>
	/// Stored as 1 for on and 0 for off, matching the values Start reads.
	/// </summary>
	public void SetBgAudio(){
		if(audio_bg){
			audio_bg = false;
			
			PlayerPrefs.SetInt("AduioBg",0);
		}else{
			audio_bg = true;
			
			PlayerPrefs.SetInt("AduioBg",1);
		}
	}
	

	public void SetAllAudio(){
		if(audio_all){
			audio_all = false;
			
			PlayerPrefs.SetInt("AduioAll",0);
		}else{
			audio_all = true;
			

			PlayerPrefs.SetInt("AduioAll",1);
		}		
	}
}
