using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

// The on-screen steering wheel: a finger turns it about its centre by the angle it sweeps,
// counter-clockwise positive, up to maxAngle either way; let go, it turns back to straight.
public class mainSreering : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler {
	public float maxAngle = 90f;
	public float backSpeed = 180f;
	float wheelAngle;
	Vector2 lastDirection;
	bool held;

	public void OnPointerDown(PointerEventData eventData){
		held = true;
		lastDirection = eventData.position - (Vector2)transform.position;
	}

	public void OnDrag(PointerEventData eventData){
		Vector2 direction = eventData.position - (Vector2)transform.position;
		wheelAngle = Mathf.Clamp (wheelAngle + Vector2.SignedAngle (lastDirection, direction), -maxAngle, maxAngle);
		lastDirection = direction;
		transform.localEulerAngles = new Vector3 (0, 0, wheelAngle);
	}

	public void OnPointerUp(PointerEventData eventData){
		held = false;
	}

	// Update is called once per frame
	void Update () {
		if (!held && wheelAngle != 0) {
			wheelAngle = Mathf.MoveTowards (wheelAngle, 0, backSpeed * Time.deltaTime);
			transform.localEulerAngles = new Vector3 (0, 0, wheelAngle);
		}
	}
}
