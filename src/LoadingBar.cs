/*
 * Fills a slider over loadingTime seconds on the splash scene and shows the fill as a percentage.
 * It shows a splash ad once the bar passes 70%. When the bar is full it loads scene index 1, which
 * receives "nextLevel" from Gamemanager.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LoadingBar : MonoBehaviour
{

	public float loadingTime;
	public Slider loadingBar;
	public Text percent;
	private float time;
	public GameObject img,img_2;
	private bool ads1,ads2;
	// Use this for initialization
	void Start ()
	{
		loadingBar.value = 0;
		time = loadingTime;
	}

	// Update is called once per frame
	void Update () {
		if (loadingBar.value <= 1) {
			loadingBar.value += (1.0f / loadingTime) * Time.deltaTime;
			if (loadingBar.value > .7f) {
				if (!ads1) {
					ads1=true;
					print ("Ad1 at inital ");
					AdsManager.Instance.ShowStartAppSplash ();
				}
			} 
			if (loadingBar.value == 1) {
				Application.LoadLevel (1);
			}
		
			percent.text = loadingBar.value.ToString ("0%");	// To get as percentage value 
		}
	}
}
