using UnityEngine;
using System.Collections;

public class VehicleEntity : GameEntity {
	
	bool headingLeft = false;
	
	/// <summary>
	/// Left-bound vehicles start 50 past the last building in the z -22 lane, and right-bound ones
	/// start at x 50 in the z -28 lane.
	/// </summary>
	public void InitializeVehicle(bool faceLeft) {
		headingLeft = faceLeft;
		
		//Move it to the correct starting point.
		if(headingLeft) {
			transform.position = new Vector3(GetBuildingManager().GetLastEntity().transform.position.x + 50,0,-22);
			transform.LookAt(transform.position + new Vector3(-1f,0,0));
		} else {
			transform.position = new Vector3(50,0,-28);
			transform.LookAt(transform.position + new Vector3(1f,0,0));
		}
		
		// A recycled vehicle may still have a check loop running, so it is stopped before starting
		// a new one.
		StopAllCoroutines();
		StartCoroutine(CoreChecksIEnumerator());
	} // ends InitializeVehicle
	
	IEnumerator CoreChecksIEnumerator() {
		// Rechecks every 3 seconds by restarting itself until the vehicle passes the far end of
		// the street.
		yield return new WaitForSeconds(3);
		//Deactivate once past the end of the street.  If not, we will continue.
		if(headingLeft) {
			if(transform.position.x < 50) {
				StopAllCoroutines();
				gameObject.SetActive(false);
			} else {
				StartCoroutine(CoreChecksIEnumerator());
			} // ends if we're not past the end
		} else {
			if(transform.position.x > GetBuildingManager().GetLastEntity().transform.position.x + 50) {
				StopAllCoroutines();
				gameObject.SetActive(false);
			} else {
				StartCoroutine(CoreChecksIEnumerator());
			} // ends if we're not 50 to the right
		} // ends if heading left
	} // ends CoreChecksIEnumerator
	
	void Update() {
		// Moves 10 units per second along the heading set by LookAt.
		transform.Translate(Vector3.forward * Time.deltaTime * 10);
	} // ends Update
	
} // ends VehicleEntity Class
