/*
 * Runs the menu scene. Start restores the sound setting, seeds the unlock and score prefs, hides
 * lock overlays for unlocked levels and shows the total score. A return from a finished level,
 * where "nextLevel" is above 1, opens the stage panel directly and shifts the stage strip. Each
 * level button stores its number under "level" and shows the truck picker. play_level then shows
 * the loading text, and Update fills the bar, shows two ads and loads scene stage once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ManMenueManager : MonoBehaviour {

	//play game
	private int level_play;
	public GameObject man_panal,play_panal;
	public GameObject stage_panal;
	public GameObject txt_loading;
	public GameObject btn_back;

	public AudioClip game_sound,button_sound;
	AudioSource Sound_Source,Sound;
	//sound
	public GameObject btn_musicON,btn_musicOFF,btn_soundON,btn_soundOFF;
	//quit
	bool music_on=true,level,menue=true,btns=true;
	public GameObject btn_quit,panal_menur_btn;

	public Text ScoreText;
	int stage;
	public GameObject load_2,load_3,load_4,load_5,load_6,load_7,load_8,load_9,load_10;
	// Use this for initialization
	void Start () {
		Time.timeScale = 1;
		// Reset to 0 so a later plain menu load starts on the main panel. Value 1 never passes
		// this test, so fromNext's case 1 is not reached from here.
		if (PlayerPrefs.GetInt ("nextLevel") > 1) {
			LEVEL_NEXT = PlayerPrefs.GetInt ("nextLevel");
			PlayerPrefs.SetInt("nextLevel", 0);
			stage_panal.SetActive (true);
			man_panal.SetActive (false);
			level = true;
			menue = false;
			fromNext ();
		}
		Sound_Source = GetComponent<AudioSource> ();
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		// Sound_Source must already be assigned here, because game_soundOF plays a click.
		// "game_sount" values other than 1 or 2 change nothing.
		check_sound ();
		if (!Sound_Source.isPlaying) {
			Sound_Source.PlayOneShot (game_sound);
		}
		LockOrUnlockCheck ();
		initializePlayerPrefs ();
		ScoreText.text = PlayerPrefs.GetInt ("totalScore").ToString ();
		AdsManager.Instance.HideAllAdsExclBanner ();

	}



	#region loading var

	public float loadingTime;
	public Slider loadingBar;
	public GameObject loading_bar;
	public Text percent;
	private float time1;
	private AsyncOperation ao;
	bool loaded=false,levelBtn_on,ads1,ads2;

	#endregion
	void Update () {
		// The level, menue and btns flags step through states. From main (level false, menue true,
		// btns true), Escape shows the quit prompt. From the prompt, Escape hits the second
		// branch, which sets btns false, and the third branch then restores the menu buttons.
		if (Input.GetKeyDown(KeyCode.Escape) && (man_panal.activeSelf || stage_panal.activeSelf)) {
			if (stage_panal.activeSelf) {
				man_panal.SetActive (true);
				stage_panal.SetActive (false);
			}
			if (level == true && menue == false) {
				man_panal.SetActive (true);
				play_panal.SetActive (false);
				menue = true;
				level = false;
				btns = false;
			} 
			if (btns == false) {
				btn_quit.SetActive (false);
				panal_menur_btn.SetActive (true);
				btns = true;
			} else if (level == false && menue == true) {
				btn_quit.SetActive (true);
				panal_menur_btn.SetActive (false);
				menue = false;
				level = true;
			}
		}

		//loading bar work....
		if (loadingBar.value <= 1 && txt_loading.activeSelf) {
			loadingBar.value += (1.0f / loadingTime) * Time.deltaTime;
			if (loadingBar.value > .05f) {
				if (!ads1) {
					ads1=true;
					print ("Ad");
					AdsManager.Instance.ShowAdmobNative ();
				}
			} 
			if (loadingBar.value > .4f) {
				if (!ads2) {
					ads2 = true;
					print ("Ad");
					AdsManager.Instance.ShowAdmobInterstitial ();
				}
			}
			if (loadingBar.value == 1 && loaded == false) {
				loaded = true;
				Application.LoadLevel (stage);
			}
		}

	}

	public void play(){
		Sound_Source.PlayOneShot (button_sound);
		stage_panal.SetActive (true);
		man_panal.SetActive (false);
		level = true;
		menue = false;
	}

	public void click_stage_1(){
		Sound_Source.PlayOneShot (button_sound);
		play_panal.SetActive (true);
	}

	public void click_stage_2(){
		Sound_Source.PlayOneShot (button_sound);
	}
	public void click_stage_3(){
	}
	public void music_ON(){
		Sound_Source.PlayOneShot (button_sound);
		Sound_Source.mute = true;
		btn_musicOFF.SetActive (true);
		btn_musicON.SetActive (false);
	}
	public void music_Off(){
		Sound_Source.PlayOneShot (button_sound);
		if (!Sound_Source.isPlaying) {
			Sound_Source.Play ();
		}
		Sound_Source.mute = false;
		btn_musicOFF.SetActive (false);
		btn_musicON.SetActive (true);
	}

	public void check_sound(){
		if (PlayerPrefs.GetInt ("game_sount") == 1) {
			game_soundOn ();
		}
		if (PlayerPrefs.GetInt ("game_sount") == 2) {
			game_soundOF ();
		}
	}
	/// <summary>
	/// AudioListener.pause silences all audio, not just this source. The click is played first and
	/// the choice persists as 2.
	/// </summary>
	public void game_soundOF(){
		Sound_Source.PlayOneShot (button_sound);
		PlayerPrefs.SetInt ("game_sount", 2);
		AudioListener.pause = true;
		btn_soundON.SetActive(false);
		btn_soundOFF.SetActive(true);
	}

	public void game_soundOn(){
		PlayerPrefs.SetInt ("game_sount", 1);
		AudioListener.pause = false;
		btn_soundON.SetActive(true);
		btn_soundOFF.SetActive(false);
		PlayerPrefs.SetInt ("game_sount",1);


	}

	public void back_stage(){
		Sound_Source.PlayOneShot (button_sound);
		man_panal.SetActive (true);
		stage_panal.SetActive (false);
	}
	public void back(){
		Sound_Source.PlayOneShot (button_sound);
		play_panal.SetActive (false);
	}

	//quit
	public void quit(){
		Sound_Source.PlayOneShot (button_sound);
		Application.Quit ();
	}
	public void no_quit(){
		Sound_Source.PlayOneShot (button_sound);
		btn_quit.SetActive (false);
		panal_menur_btn.SetActive (true);
	}
	public void more(){
		Sound_Source.PlayOneShot (button_sound);
		Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Game+Studio");
	}
	public void rateUS(){
		Sound_Source.PlayOneShot (button_sound);
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.truckgame");
	}
	//Game play level work getting staart

	public GameObject bg,bacck_truck;
	public void newTRuck(){
		stage_panal.SetActive (false);
		bacck_truck.SetActive (true);
	}
	public void newTRuck_back(){
		stage_panal.SetActive (true);
		bg.SetActive (true);
		bacck_truck.SetActive (false);
	}
	public void play_level(){
		txt_loading.SetActive (true);
		bacck_truck.SetActive (false);
	}

	IEnumerator play_game(){
		Time.timeScale = 1;
		Sound_Source.PlayOneShot (button_sound);
		newTRuck ();
		yield return new WaitForSeconds (1);
	}
	/// <summary>
	/// Every level button loads scene 2; only the "level" pref, read by Gamemanager.Start, tells
	/// the levels apart.
	/// </summary>
	public void level_1(){
		stage = 2;
		PlayerPrefs.SetInt ("level", 1);
		StartCoroutine (play_game ());
	}
	public void level_2(){
		stage = 2;
		PlayerPrefs.SetInt ("level", 2);
		StartCoroutine (play_game ());
	}
	public void level_3(){
		stage = 2;
		PlayerPrefs.SetInt ("level", 3);
		StartCoroutine (play_game ());
	}
	public void level_4(){
		stage = 2;
		PlayerPrefs.SetInt ("level", 4);
		StartCoroutine (play_game ());
	}
	public void level_5(){
		stage = 2;
		PlayerPrefs.SetInt ("level", 5);
		StartCoroutine (play_game ());
	}
	public void level_6(){
		stage = 2;
		PlayerPrefs.SetInt ("level", 6);
		StartCoroutine (play_game ());
	}
	public void level_7(){
		stage = 2;
		PlayerPrefs.SetInt ("level", 7);
		StartCoroutine (play_game ());
	}
	public void level_8(){
		stage = 2;
		PlayerPrefs.SetInt ("level", 8);
		StartCoroutine (play_game ());
	}
	public void level_9(){
		stage = 2;
		PlayerPrefs.SetInt ("level", 9);
		StartCoroutine (play_game ());
	}
	public void level_10(){
		stage = 2;
		PlayerPrefs.SetInt ("level", 10);
		StartCoroutine (play_game ());
	}

	/// <summary>
	/// First-run defaults. LockOrUnlockCheck runs before this, but a missing "un_lock" reads 0 and
	/// hides no overlay, the same result as 1.
	/// </summary>
	void initializePlayerPrefs(){
		if (!PlayerPrefs.HasKey ("un_lock")) {
			PlayerPrefs.SetInt ("un_lock",1);
		}
		if (!PlayerPrefs.HasKey ("totalScore")) {
			PlayerPrefs.SetInt ("totalScore", 100);
		}

	}
	/// <summary>
	/// Each load_N overlay is hidden when un_lock is at least N; for example, un_lock 4 hides
	/// overlays 2, 3 and 4.
	/// </summary>
	void LockOrUnlockCheck(){
	if (PlayerPrefs.GetInt ("un_lock") >= 2)
		load_2.SetActive (false);
	if (PlayerPrefs.GetInt ("un_lock") >= 3)
		load_3.SetActive (false);
	if (PlayerPrefs.GetInt ("un_lock") >= 4)
		load_4.SetActive (false);
	if (PlayerPrefs.GetInt ("un_lock") >= 5)
		load_5.SetActive (false);
	if (PlayerPrefs.GetInt ("un_lock") >= 6)
		load_6.SetActive (false);
	if (PlayerPrefs.GetInt ("un_lock") >= 7)
		load_7.SetActive (false);
	if (PlayerPrefs.GetInt ("un_lock") >= 8)
		load_8.SetActive (false);
	if (PlayerPrefs.GetInt ("un_lock") >= 9)
		load_9.SetActive (false);
	if (PlayerPrefs.GetInt ("un_lock") >= 10)
		load_10.SetActive (false);
	}


	//menu panning next level

	int LEVEL_NEXT;
	public GameObject panalStages;
	/// <summary>
	/// Shifts the stage strip left by a fixed amount per level so that level's button is in view.
	/// Levels 9 and 10 share one shift. The Vector2 assignment also sets z to 0.
	/// </summary>
	void fromNext(){
		switch (LEVEL_NEXT) {

		case 1:
			panalStages.transform.position=new Vector2(panalStages.transform.position.y,panalStages.transform.position.y );
			print ("next wala chala ha");
			break;
		case 2:
			panalStages.transform.position=new Vector2(panalStages.transform.position.x,panalStages.transform.position.y );

			break;
		case 3:
			panalStages.transform.position=new Vector2(panalStages.transform.position.x-754,panalStages.transform.position.y );

			break;
		case 4:
			panalStages.transform.position=new Vector2(panalStages.transform.position.x-990,panalStages.transform.position.y );
			break;
		case 5:
			panalStages.transform.position=new Vector2(panalStages.transform.position.x-1277,panalStages.transform.position.y );

			break;
		case 6:
			panalStages.transform.position=new Vector2(panalStages.transform.position.x-1477,panalStages.transform.position.y );
			break;
		case 7:
			panalStages.transform.position=new Vector2(panalStages.transform.position.x-1874,panalStages.transform.position.y );

			break;
		case 8:
			panalStages.transform.position=new Vector2(panalStages.transform.position.x-2174,panalStages.transform.position.y );
			break;
		case 9:
			panalStages.transform.position=new Vector2(panalStages.transform.position.x-2390,panalStages.transform.position.y );
			break;
		case 10:
			panalStages.transform.position=new Vector2(panalStages.transform.position.x-2390,panalStages.transform.position.y );
			break;
		default:
			panalStages.transform.position=new Vector2(panalStages.transform.position.x,panalStages.transform.position.y );

			break;
		}
	}
}
