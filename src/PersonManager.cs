using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// Keeps a pool of inactive people and sends one onto the street every few seconds.
/// </summary>
public class PersonManager : EntityManager {

	public string[] personChatter;

	public string GetPersonChatter()
	{
		// An empty personChatter array throws here.
		return personChatter[UnityEngine.Random.Range(0, personChatter.Length)];
	}
	
	// Initialize PersonEntity Holder with a Default Amount of Person Entities.
	void Awake()
	{
		InitializeManager();
		StartCoroutine(PlacePersonIEnumerator());
	}
	
	// Place the given GameEntity into the Map
	public override GameEntity PlaceGameEntity(GameEntity gameEntityToPlace)
	{
		// Instantiate a New Game Entity
		Transform clonedEntity = Instantiate(gameEntityToPlace.transform, new Vector3(0, 0, 0), Quaternion.identity) as Transform;
		
		// Get the PersonEntity Component
		PersonEntity newPersonEntity = clonedEntity.GetComponent<PersonEntity>();
		
		// Add it to the List
		placedEntities.Add(newPersonEntity);
		
		// Disable PersonEntity
		newPersonEntity.gameObject.SetActive(false);
		
		// Return PersonEntity Reference
		return newPersonEntity;
	}

	IEnumerator PlacePersonIEnumerator()
	{
		// Random.Range with ints excludes the maximum, so the wait is always exactly 4 seconds.
		yield return new WaitForSeconds(UnityEngine.Random.Range (4, 5));
		ActivatePerson();
		StartCoroutine(PlacePersonIEnumerator());
	}
	
	// Activate a Random Hidden Person
	void ActivatePerson()
	{
		// Create a List of Vaiable People
		System.Collections.Generic.List<PersonEntity> hiddenPeople = new System.Collections.Generic.List<PersonEntity>();

		// Search for Non-Visable People
		for(int i=0; i < placedEntities.Count; i++)
		{
			// Is Not Visable
			if(placedEntities[i].gameObject.activeSelf == false)
			{
				// Placed entities here are all PersonEntity, since PlaceGameEntity adds only
				// those.
				hiddenPeople.Add((PersonEntity)placedEntities[i]);
			}
		}

		// Check if There are Non-Visable People
		if(hiddenPeople.Count > 0)
		{
			// Get a Random Person to Activate
			PersonEntity personToInitialize = hiddenPeople[UnityEngine.Random.Range(0, hiddenPeople.Count)];

			// Activate Them
			personToInitialize.gameObject.SetActive(true);

			// Check Walk Direction
			if(UnityEngine.Random.Range(0,2) == 1)
			{
				// Equal chance of walking left or right.
				personToInitialize.InitializePerson(true);
			}
			else
			{
				personToInitialize.InitializePerson(false);
			}
		}
	}
}
