/*
 * Turns Player about its vertical axis while a UI button is held, using pointer events to set a
 * flag that Update reads each frame alongside ButtonName.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BtnControlBike : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    /// <summary>
    /// Only "Left" or "Right" turn the player; other values do nothing.
    /// </summary>
    public string ButtonName;
    public float TurnSpeed;


    private bool _isPressed;
    public GameObject Player;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

        switch (ButtonName)
        {
            case "Left":
                if (_isPressed == true)
                {
                    // Time.deltaTime makes this 10 degrees per second, so a 0.1 s frame turns 1
                    // degree.
                    Player.transform.Rotate(Vector3.up * Time.deltaTime * -10);
                }

                break;
            case "Right":
                if (_isPressed == true)
                {
                    Player.transform.Rotate(Vector3.up * Time.deltaTime * 10);
                }

                break;
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        _isPressed = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        _isPressed = false;
    }
}
