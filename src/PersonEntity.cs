/*
 * Walks a pedestrian along the street in a straight line at 2 units per second, starting at one
 * end of the town and disabling itself once past the other end. A check every five seconds decides
 * whether it has left the town and, if not, gives a one-in-ten chance of a chatter line.
 */
using UnityEngine;
using System.Collections;
using System;

public class PersonEntity : GameEntity {
	
	public Animator characterAnimator;
	private bool headingLeft;
	
	public void InitializePerson(bool faceLeft)
	{
		headingLeft = faceLeft;
		// Sets the animator's Speed_f parameter to 0.3.
		characterAnimator.SetFloat("Speed_f", 0.3f);
		
		if(headingLeft == true)
		{
			// Left walkers start 50 units past the last building on the z = -17.5 lane and face
			// -x; right walkers start at x = 50 on z = -16 and face +x.
			transform.position = new Vector3(GetBuildingManager().GetLastEntity().transform.position.x + 50f, 0, -17.5f);
			transform.LookAt(transform.position + new Vector3(-1,0,0));
		}
		else
		{
			transform.position = new Vector3(50f, 0, -16f);
			transform.LookAt(transform.position + new Vector3(1,0,0));
		}
		
		// Stops a check loop left over from an earlier walk before starting a new one.
		StopAllCoroutines();
		StartCoroutine(CoreChecksIEnumerator());
	}

	IEnumerator CoreChecksIEnumerator()
	{
		yield return new WaitForSeconds(5f);

		if(headingLeft == true)
		{
			if(transform.position.x < 50f)
			{
				StopAllCoroutines();
				gameObject.SetActive(false);
			}
			else
			{
				// Range(0, 10) returns 0 to 9, so chatter appears on about one check in ten.
				if(UnityEngine.Random.Range (0, 10) == 0)
				{
					GetUIManager().coreUI.SpawnPeopleText(GetPersonManager().GetPersonChatter(), this);
				}

				// Restarts itself instead of looping, so the next check comes another 5 seconds
				// later.
				StartCoroutine(CoreChecksIEnumerator());
			}
		}
		else
		{
			if(transform.position.x > GetBuildingManager().GetLastEntity().transform.position.x + 50f)
			{
				StopAllCoroutines();
				gameObject.SetActive(false);
			}
			else
			{
				if(UnityEngine.Random.Range (0, 10) == 0)
				{
					GetUIManager().coreUI.SpawnPeopleText(GetPersonManager().GetPersonChatter(), this);
				}

				StartCoroutine(CoreChecksIEnumerator());
			}
		}
	}

	void Update () 
	{
		// Moves along the object's own forward axis, which LookAt has pointed left or right.
		transform.Translate(Vector3.forward * Time.deltaTime * 2f);
	}
}
