using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class VehicleManager : EntityManager {
	
	/*
	 * Okay, so vehicles need to determine their own heading.  When we place them, here, they all need to go out facing forward
	 * so that they can be moved to the correct heading once activated.
	 * 
	 * We should also disable them so they don't show up right at the start.
	 */
	
	void Awake() {
		InitializeManager();
		// The spawn loop runs for the life of the manager.
		StartCoroutine(PlaceVehicleIEnumerator());
	} // ends Awake
	
	public override GameEntity PlaceGameEntity(GameEntity gameEntityToPlace) {
		// Instances start at the origin and inactive; InitializeVehicle sets their real position
		// and heading.
		Transform t = (Transform)Instantiate(gameEntityToPlace.transform,new Vector3(0,0,0),Quaternion.identity);
		VehicleEntity placedEntity = t.GetComponent<VehicleEntity>();
		placedEntities.Add(placedEntity);
		placedEntity.gameObject.SetActive(false);
		return placedEntity;
	} // ends PlaceGameEntity
	
	IEnumerator PlaceVehicleIEnumerator() {
		// The integer Random.Range excludes its upper bound, so the wait is 3, 4 or 5 seconds.
		yield return new WaitForSeconds(Random.Range(3,6));
		ActivateVehicle();
		StartCoroutine(PlaceVehicleIEnumerator());
	} // ends PlaceVehicleIEnumerator
	
	/// <summary>
	/// Picks a random inactive vehicle from the fixed pool; if all are active, this tick spawns
	/// nothing.
	/// </summary>
	void ActivateVehicle() {
		List<VehicleEntity> list = new List<VehicleEntity>();
		for(int i=0;i<placedEntities.Count;i++) {
			if(!placedEntities[i].gameObject.activeSelf) list.Add((VehicleEntity)placedEntities[i]);
		} // ends for i loop
		if(list.Count > 0) {
			VehicleEntity entityToActivate = list[Random.Range(0,list.Count)];
			// Activated first because coroutines cannot start on an inactive object, and
			// InitializeVehicle starts one.
			entityToActivate.gameObject.SetActive(true);
			// Random.Range(0,2) returns 0 or 1, giving an even chance of either direction.
			if(Random.Range(0,2)==1) {
				entityToActivate.InitializeVehicle(true);
			} else {
				entityToActivate.InitializeVehicle(false);
			}
		} // ends if we have placedEntities to use.
	} // ends ActivateVehicle
	
} // ends VehicleManager Class
