using UnityEngine;

/// <summary>
/// Holds no behaviour in this form.
/// </summary>
public class MtxManager : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}
}
