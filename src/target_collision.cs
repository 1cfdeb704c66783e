using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// A lane's spawn target ahead of the truck: CarAI spawns traffic in the lane only while collision
// is true, that is while no traffic car is inside this trigger.
public class target_collision : MonoBehaviour {
	public bool collision = true;
	int trafic_inside;

	void OnTriggerEnter(Collider other){
		if (other.gameObject.tag == "trafic") {
			trafic_inside += 1;
			collision = false;
		}
	}

	void OnTriggerExit(Collider other){
		if (other.gameObject.tag == "trafic") {
			trafic_inside -= 1;
			collision = trafic_inside == 0;
		}
	}
}
