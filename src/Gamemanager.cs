/*
 * Runs one gameplay scene. Start reads the chosen level and truck from PlayerPrefs, enables the
 * matching objects, sets the CarAI limits and freezes time until a control scheme is picked. UI
 * buttons call pause, resume, accelerator, brake, restart and next. Crash and finish reports, such
 * as the one from bomb, open the failed or complete panel after a delay. Restart and next both
 * show loading_img; Update then fills loadingBar, triggers ads at set fractions and loads a scene
 * when the bar is full. Flags like game_over, game_compleat, next_level and restart_levelboo link
 * the coroutines to Update.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;

public class Gamemanager : MonoBehaviour {

	public GameObject gamPlay_panal, Panal_levelfaild,panal_compleate,panal_pause,loading_img;
	GameObject player;
	[SerializeField]
	public Text ScoreText;
	public AudioClip BG_music,button_sound,crashSound,breaksound;
	AudioSource hit_sound;
    /// <summary>
    /// CarAI found on the object named "truck" in Start; nearly every handler here reads or writes
    /// its fields, so none of them may run before Start.
    /// </summary>
    CarAI truck;
	private AsyncOperation ao;

	/// <summary>
	/// game_compleat is set by levelCompleat. It makes later gameover calls do nothing and stops
	/// the engine pitch from rising.
	/// </summary>
	bool game_compleat,music=true;
	public GameObject broken_glass;
	public Slider progbar;

	//touch panal 
	public GameObject tiltBtn,steeringBtn;
	public GameObject break1,break2;
	public GameObject acclator1,acclator2;
	public GameObject controPanal;

	#region variables

	[HideInInspector]
	public int level_loaded;
	public GameObject level_1,level_2,level_3,level_4,level_5,level_6,level_7,level_8,level_9,level_10;
	public GameObject[] truckBody,trucksterring;

	public float loadingTime;
	public Slider loadingBar;
	public GameObject loading_bar;
	public Text percent;
	private float time1;

	/// <summary>
	/// adnative and adrand fire each ad only once per scene load; nextadd and restartadd record
	/// which button started the loading.
	/// </summary>
	bool adnative=false;
	bool adrand=false;
	bool nextadd=false;
	bool restartadd=false;

	bool next_level=false;
	bool restart_levelboo=false;
	bool soundCrash=false;
	bool volume_waiting=false;
	bool escape=false;
	bool game_over=false;
	private int level_count;
	private float pause_speed;
	[HideInInspector]
	public int steringActive=0;
	private bool acclerator_dwn_press;

	private int scorepoint =0;
	#endregion
	void OnEnable(){
		
	}

	void Start () {
        truck = GameObject.Find("truck").GetComponent<CarAI>();
		level_loaded = PlayerPrefs.GetInt ("level");
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		loading_img.SetActive (false);
		hit_sound = GetComponent<AudioSource> ();
		truckActive ();
		open_level ();
		AdsManager.Instance.HideAllAdsExclBanner ();
		// Time stays frozen until tildbtnClick or touchbtnClick sets timeScale back to 1.
		Time.timeScale = 0;
	}


	void Update () {
		// Escape toggles pause only while no loading bar, complete panel or failed panel is
		// showing.
		if (Input.GetKeyDown (KeyCode.Escape) && !loadingBar.isActiveAndEnabled && !panal_compleate.activeSelf && !Panal_levelfaild.activeSelf) {
			if (!panal_pause.activeSelf) {
				pause ();
				escape = true;
			} else {
				Resume ();
				escape = false;
			}
		}
		// While the accelerator is held, pitch rises 0.005 per frame, about 0.3 per second at 60
		// fps. The volume coroutine resets it after 3 seconds, and volume_waiting keeps only one
		// of those pending.
		if (acclerator_dwn_press) {
			if (!game_over) {
				if (!game_compleat) {
					hit_sound.pitch += 0.005f;
					hit_sound.volume = 1;
					if (!volume_waiting) {
						StartCoroutine (volume ());
						volume_waiting = true;
					}
				}
			}
		}

		// The bar gains deltaTime/loadingTime each frame; with loadingTime 5 it fills in about 5
		// seconds. Restart and next set timeScale to 1 first, so deltaTime is not zero here.
		if (loadingBar.value <= 1 && loading_img.activeSelf) {
			loadingBar.value += (1.0f / loadingTime) * Time.deltaTime;

			if (loadingBar.value > .05f && !adnative) {
				adnative=true;
				print ("Ad");
				AdsManager.Instance.ShowAdmobNative ();
			}
			// Past 40% a Unity ad is shown if the loading came from next or restart.
			if (loadingBar.value > .4f && !adrand) {
				adrand = true;
				if (nextadd) {
					nextadd = false;
					int val = UnityEngine.Random.Range (0, 3);
					if (val == 0) {
						print ("Ad restart 1111 ");
						AdsManager.Instance.ShowUnityAds ();
					} else {
						print ("Ad restart 22222 ");
						AdsManager.Instance.ShowUnityAds ();
					}
				} if (restartadd) {
					restartadd = false;
					print ("next adds");
					AdsManager.Instance.ShowUnityAds ();
				}
			}
			// When the bar is full, restart reloads the current scene. Next stores level_loaded+1
			// as "nextLevel", which the menu scene's Start reads to jump to the stage panel.
			if (loadingBar.value == 1) {
				if (restart_levelboo == true) {
					Application.LoadLevel (Application.loadedLevel);
				}
				if (next_level == true) {
					PlayerPrefs.SetInt ("nextLevel", (level_loaded + 1));
					Application.LoadLevel (1);
				}
			}
		}
	}
	public void gameover(){
		// Ignored once the level is complete. soundCrash limits the crash sound to a single play
		// even if more hits report in.
		if (!game_compleat) {
			if (soundCrash == false) {
				soundCrash = true;
				hit_sound.PlayOneShot (crashSound);
			}
			broken_glass.SetActive (true);
			game_over = true;
			print ("game over");
			gamPlay_panal.SetActive (false);
			StartCoroutine (gameover1 ());
		}
    }
	/// <summary>
	/// Runs in scaled time, so the failed panel appears 3 game seconds after the crash. The panel
	/// also silences the engine and disables the CarAI.
	/// </summary>
	IEnumerator gameover1(){
		
		yield return new WaitForSeconds (3);
		Panal_levelfaild.SetActive (true);
		hit_sound.volume = 0;
		acclerator_dwn_press = false;
		truck.enabled = false;

	}


	public void levelCompleat(){
		gamPlay_panal.SetActive (false);
		game_compleat = true;

		// Raises "un_lock" only when the played level is at or beyond it. For example, un_lock 3
		// and level 3 gives 4, while replaying level 1 leaves it at 3.
		int un_lock1 = PlayerPrefs.GetInt ("un_lock");
		if (level_loaded >= un_lock1) {
			PlayerPrefs.SetInt ("un_lock", (un_lock1+1));
		}
		gamPlay_panal.SetActive (false);
		StartCoroutine (gamfinish());
	}

	/// <summary>
	/// Shows the complete panel 4 game seconds after the finish and stops the truck.
	/// </summary>
	IEnumerator gamfinish(){
		
		yield return new WaitForSeconds (4);
		truck.enabled = false;
		panal_compleate.SetActive (true);
		hit_sound.volume = 0;
	}

	IEnumerator play_next(){
		// timeScale is set before the wait; otherwise WaitForSeconds would not elapse from a
		// frozen state.
		Time.timeScale = 1;
		loading_img.SetActive (true);
		yield return new WaitForSeconds (1);
		next_play ();
	}

	/// <summary>
	/// Increments "level" so the next gameplay load reads the following level; next_level lets
	/// Update leave the scene when the bar is full.
	/// </summary>
	void next_play(){
		level_count = PlayerPrefs.GetInt ("level");
		PlayerPrefs.SetInt ("level", level_count + 1);
		Time.timeScale = 1;
		loading_img.SetActive (true);
		next_level = true;
	}

	public void next_btn(){
		nextadd = true;
		hit_sound.PlayOneShot (button_sound);
		StartCoroutine (play_next ());
	}

	/// <summary>
	/// Goes straight to scene index 1 without the loading bar.
	/// </summary>
	public void menue(){
		Time.timeScale = 1;
		hit_sound.PlayOneShot (button_sound);
		Application.LoadLevel (1);
	}

	IEnumerator play_Restart(){

		Time.timeScale = 1;
		loading_img.SetActive (true);
		yield return new WaitForSeconds (1);
		restart_level ();
	}

	void restart_level(){
		gamPlay_panal.SetActive (true);
		Time.timeScale = 1;
		loading_img.SetActive (true);
        restart_levelboo = true;

	}

	public void Restart(){
		Time.timeScale = 1;
		hit_sound.PlayOneShot (button_sound);
		StartCoroutine( play_Restart ());
		restartadd = true;
	}



	//Pause game
	public void pause(){
        // Saves the speed and zeroes it. Resume restores the saved value, which is 0 if Resume
        // runs without an earlier pause.
        pause_speed = truck.speed;

        truck.speed = 0;
		hit_sound.PlayOneShot (button_sound);
		gamPlay_panal.SetActive (false);
		panal_pause.SetActive (true);
		truck.psusepress = true;
		Time.timeScale = 0;
	}

	public void Resume(){
        
        hit_sound.PlayOneShot (button_sound);
		gamPlay_panal.SetActive (true);
		panal_pause.SetActive (false);
		Time.timeScale = 1;
		truck.psusepress = false;

        truck.speed = pause_speed;

    }

	/// <summary>
	/// truckSelected values 1–6 map to index 0–5 in truckBody, trucksterring and sA; any other
	/// value enables nothing.
	/// </summary>
	void truckActive(){
		if (PlayerPrefs.GetInt ("truckSelected") == 1) {
			truckBody [0].SetActive (true);
			trucksterring [0].SetActive (true);
			truck.sA = 0;
		}
		if (PlayerPrefs.GetInt ("truckSelected") == 2) {
			truckBody [1].SetActive (true);
			truck.sA = 1;
			trucksterring [1].SetActive (true);
		}
		if (PlayerPrefs.GetInt ("truckSelected") == 3) {
			truckBody [2].SetActive (true);
			trucksterring [2].SetActive (true);
			truck.sA = 2;
		}
		if (PlayerPrefs.GetInt ("truckSelected") == 4) {
			truckBody [3].SetActive (true);
			trucksterring [3].SetActive (true);
			truck.sA = 3;
		}
		if (PlayerPrefs.GetInt ("truckSelected") == 5) {
			truckBody [4].SetActive (true);
			trucksterring [4].SetActive (true);
			truck.sA = 4;
		}
		if (PlayerPrefs.GetInt ("truckSelected") == 6) {
			truckBody [5].SetActive (true);
			trucksterring [5].SetActive (true);
			truck.sA = 5;
		}
	}

	/// <summary>
	/// Levels 1–9 set MaxDistance from 4000 up to 20000. Level 10 instead sets lastLevel and leaves
	/// MaxDistance at its default.
	/// </summary>
	public void open_level(){
		if (level_loaded == 1) {
			level_1.SetActive (true);

			truck.MaxDistance = 4000;
		}
		if (level_loaded == 2) {
			level_2.SetActive (true);

			truck.MaxDistance = 5000;

		}
		if (level_loaded == 3) {
			level_3.SetActive (true);

			truck.MaxDistance = 7000;

		}
		if (level_loaded == 4) {
			level_4.SetActive (true);

			truck.MaxDistance = 8000;

		}
		if (level_loaded == 5) {
			level_5.SetActive (true);

			truck.MaxDistance = 10000;

		}
		if (level_loaded == 6) {
			level_6.SetActive (true);

			truck.MaxDistance = 11000;

		}
		if (level_loaded == 7) {
			level_7.SetActive (true);

			truck.MaxDistance = 12000;

		}
		if (level_loaded == 8) {
			level_8.SetActive (true);

			truck.MaxDistance = 15000;

		}
		if (level_loaded == 9) {
			level_9.SetActive (true);

			truck.MaxDistance = 20000;

		}
		if (level_loaded == 10) {
			level_10.SetActive (true);

			truck.lastLevel = true;

		}
	}

	#region acclerator and break

	public void acclerator_dwn(){
		truck.acclerator = true;
		acclerator_dwn_press = true;

	}
	/// <summary>
	/// Releasing the accelerator resets the engine pitch to 1 and the volume to 0.5, the same
	/// values the volume coroutine restores.
	/// </summary>
	public void acclerator_up(){
		acclerator_dwn_press = false;
		truck.acclerator = false;
		hit_sound.pitch = 1f;
		hit_sound.volume = .5f;
	}
	public void Break_dwn(){
		truck.Break = true;
		truck.Break_dwn ();

	}
	public void Break_up(){
		truck.Break = false;
		truck.Break_up ();
	}

	IEnumerator volume(){
		yield return new WaitForSeconds (3);
		hit_sound.pitch = 1f;
		hit_sound.volume = .5f;
		volume_waiting = false;
	}

	#endregion
	//touch panal and button
	public void scorAdd(){
		scorepoint += 1;
		ScoreText.text = scorepoint.ToString();
	
		PlayerPrefs.SetInt ("totalScore", PlayerPrefs.GetInt ("totalScore")+1);
	}
	/// <summary>
	/// The tilt scheme uses break1/acclator1 and the steering scheme uses break2/acclator2; the
	/// visible toggle button offers the other scheme.
	/// </summary>
	public void tiltControl(){
		tiltBtn.SetActive(false);
		steeringBtn.SetActive (true);
		truck.tiltControl = true;
		break1.SetActive (true);
		break2.SetActive (false);
		acclator1.SetActive (true);
		acclator2.SetActive (false);
	

	}
	public void steringControl(){
		tiltBtn.SetActive(true);
		steeringBtn.SetActive (false);
		truck.tiltControl = false;
		break1.SetActive (false);
		break2.SetActive (true);
		acclator1.SetActive (false);
		acclator2.SetActive (true);
	}

	/// <summary>
	/// Starts play after the first control choice: unfreezes time, hides the chooser, sets the
	/// truck speed to 0.5 and clears the pause flag.
	/// </summary>
	public void tildbtnClick(){
		Time.timeScale = 1;
		controPanal.SetActive(false);
		truck.tiltControl = true;
		break1.SetActive (true);
		break2.SetActive (false);
		acclator1.SetActive (true);
		acclator2.SetActive (false);
		truck.speed = .5f;
		gamPlay_panal.SetActive(true);
		truck.psusepress = false;
	}
	public void touchbtnClick(){
		Time.timeScale = 1;
		controPanal.SetActive (false);
		truck.tiltControl = false;
		break1.SetActive (false);
		break2.SetActive (true);
		acclator1.SetActive (false);
		acclator2.SetActive (true);
		truck.speed = .5f;
		gamPlay_panal.SetActive(true);
		truck.psusepress = false;
	}
}
