using UnityEngine;
using UnityEngine.UI;

public class PointerScript : MonoBehaviour {
	public GameObject Target;
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Looked up every frame, so the pointer follows whichever active object is tagged "Dest".
		Target = GameObject.FindGameObjectWithTag ("Dest");
		transform.LookAt (Target.transform);
	
	}
}
