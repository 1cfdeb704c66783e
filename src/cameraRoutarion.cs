using UnityEngine;

public class cameraRoutarion : MonoBehaviour {
    public Transform target;
	// Use this for initialization
	void Start () {
		
	}

	// Update is called once per frame
	void Update () {
		transform.Translate(Vector3.right * 3*Time.deltaTime);
		transform.LookAt (target);
	}
}
