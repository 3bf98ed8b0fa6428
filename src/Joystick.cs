/*
 * Implements an on-screen joystick. Pointer events record the press point and the current drag
 * point. Each physics step moves the knob toward the drag by at most maxMove pixels and publishes
 * a unit direction in moveDirection, which GameMenu reads.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Joystick : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
{

    private bool isGrabbed;
    private Vector2 restingPos;

    private Vector2 startPos;
    private Vector2 currentPos;
    private float maxMove;
    public Vector2 moveDirection;


    // Use this for initialization
    void Awake()
    {
        moveDirection = Vector2.zero;
        isGrabbed = false;

        // The travel limit scales with screen width: 50 px on a 1920-wide screen, 25 px on a
        // 960-wide one.
        maxMove = 50.0f * (Screen.width / 1920.0f);
        restingPos = transform.position;
    }

    public void Reset()
    {
        isGrabbed = false;
        transform.position = restingPos;
        moveDirection = Vector2.zero;
    }

    void FixedUpdate()
    {
        if (isGrabbed)
        {
            Vector2 fromCenter = (currentPos - startPos);
            if (fromCenter.magnitude > maxMove)
            {
                // Clamps the knob offset: a 120 px drag with maxMove 50 leaves the knob 50 px out
                // along the same line.
                fromCenter = fromCenter.normalized * maxMove;
            }

            transform.position = restingPos + fromCenter;

            // Normalized, so speed does not depend on drag distance; a zero offset gives a zero
            // vector.
            moveDirection = fromCenter.normalized;
        }
        else
        {
            transform.position = restingPos;
            moveDirection = Vector2.zero;
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        isGrabbed = true;
        startPos = eventData.position;
        currentPos = eventData.position;
    }

    public void OnDrag(PointerEventData eventData)
    {
        currentPos = eventData.position;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        isGrabbed = false;
    }
}
