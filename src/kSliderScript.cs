/*
 * Makes a row of UI buttons into a carousel dragged with the mouse. Start spaces the buttons
 * spaceBetweenButtons apart from x = 0 and gives each a clamp range, so the row slides left only
 * until the last button reaches x = 0. Each frame resizer shrinks each button by its distance from
 * x = 0 divided by maxScale. mover then shifts all buttons by the viewport drag delta times
 * swipeMultiplyer.
 */
using UnityEngine;

public class kSliderScript : MonoBehaviour
{

	public GameObject[] buttons;
	public int spaceBetweenButtons;
	public float maxScale=1000, swipeMultiplyer = 1000;
	public Camera TestCamera;
	private Vector2[] clamp;

	private Vector3 mouseLastFramePosition;
	private bool isDragging = false;

	void Start ()
	{
		clamp = new Vector2[buttons.Length];
		int setter = 0;
		
		for (int i=0; i<buttons.Length; i++) {
			buttons [i].GetComponent<RectTransform> ().anchoredPosition = new Vector2 (setter, 0);
			setter += spaceBetweenButtons;
		}
		
		// Needs at least one button. Example: three buttons 100 apart sit at 0, 100 and 200,
		// giving ranges [-200, 0], [-100, 100] and [0, 200].
		float max = buttons [buttons.Length - 1].GetComponent<RectTransform> ().anchoredPosition.x;
		
		for (int j=0; j<buttons.Length; j++) {
			clamp [j].x = buttons [j].GetComponent<RectTransform> ().anchoredPosition.x - max;
			clamp [j].y = buttons [j].GetComponent<RectTransform> ().anchoredPosition.x;
			
		}
	}

	void Update ()
	{
		resizer ();
		mover ();	
	}
	
	
	void mover ()
	{
		
		if (Input.GetMouseButtonDown (0)) {
			mouseLastFramePosition = TestCamera.ScreenToViewportPoint (Input.mousePosition);
			isDragging = true;
		}
		
		
		if (isDragging == true) {
			Vector3 mouseDelta = TestCamera.ScreenToViewportPoint (Input.mousePosition) - mouseLastFramePosition;
			mouseLastFramePosition = TestCamera.ScreenToViewportPoint (Input.mousePosition);
			

			
			for (int i=0; i<buttons.Length; i++) {
			
				buttons [i].transform.Translate (mouseDelta.x * swipeMultiplyer, 0, 0);
				Vector2 clampthis = buttons [i].GetComponent<RectTransform> ().anchoredPosition;
				clampthis.x = Mathf.Clamp (clampthis.x, clamp [i].x, clamp [i].y);
				
				buttons [i].GetComponent<RectTransform> ().anchoredPosition = clampthis;
			
			}
		}
		
		if (Input.GetMouseButtonUp (0)) {
			isDragging = false;
		}
	}

	void resizer ()
	{
		for (int i=0; i<buttons.Length; i++) {
			Vector2 temp = buttons [i].GetComponent<RectTransform> ().anchoredPosition;
			
			if (temp.x < 0) {
				temp.x = -temp.x;
			}
			float scaleDown = temp.x / maxScale;
			
			buttons [i].transform.localScale = new Vector3 (transform.localScale.x - scaleDown, transform.localScale.y - scaleDown, transform.localScale.z - scaleDown);
		}
	}


}
