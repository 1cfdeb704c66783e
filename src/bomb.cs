/*
 * Spins a bomb and destroys it when it drifts past x ±6 or falls behind the truck. On contact with
 * the Player-tagged object, unless the level is complete, it shows fire and marks the CarAI game
 * over. It plays the hit sound and adds a point once, then calls Gamemanager.gameover.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class bomb : MonoBehaviour {
	AudioSource hit_sound;
	public GameObject fire,bombe;

	Transform truckB;
	Gamemanager gamemanager;
	CarAI truck_ai;
	// Use this for initialization
	void Start () {
		hit_sound = GetComponent<AudioSource>();
		gamemanager = GameObject.Find ("Game manager").GetComponent<Gamemanager>();
		truckB = GameObject.Find ("truck").transform;
		truck_ai = GameObject.Find ("truck").GetComponent<CarAI> ();
	}

	// Update is called once per frame
	void Update () {

		transform.Rotate(0f,5f,0f);
		if (transform.position.x > 6 || transform.position.x < -6) {
			Destroy (gameObject);
		}
		// Once behind the truck, a new coroutine starts every frame; the first to finish, 2
		// seconds later, destroys the bomb.
		if (transform.position.z < truckB.position.z) {
			StartCoroutine (DestroyBomb (2));
		}
	}
	bool collision;
	void OnTriggerEnter(Collider other){
		if (other.gameObject.tag== "Player") {
			if (truck_ai.gamecompleat == false) {
				fire.SetActive (true);
				bombe.SetActive (false);
				truck_ai.gameover = true;
				if (collision == false) {
					collision = true;
					hit_sound.Play ();
					gamemanager.scorAdd ();
					print ("ya lo janab....");
				}
				gamemanager.gameover ();
			}
		}
	}

	IEnumerator DestroyBomb(float sec){
		yield return new WaitForSeconds (sec);
		Destroy (gameObject);
	}
}
