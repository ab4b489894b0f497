using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// contol button for mobile
/// </summary>
public class ControlButton : MonoBehaviour, IPointerDownHandler                                                      // control button if mobile version run
{
    public Vector3 value;
    private Vector3 screenPoint;
    private bool presset;
    private void Update()
    {
        if (presset)
        {
            // Offset from the press point is scaled so that a drag of a quarter of the button
            // width gives 1. For example, width 200 and a 50 px drag give 1.
            value = (Input.mousePosition - screenPoint) * 4f / gameObject.GetComponent<RectTransform>().rect.width;                 // slide distance from button x 4
            value = Vector3.ClampMagnitude(value, 1f);
        }
        else
        {
            value = Vector3.zero;
        }
        // Release is checked after the value is computed, so the value returns to zero on the next
        // frame.
        if (Input.GetMouseButtonUp(0))
        {
            presset = false;
        }
    }
    
    /// <summary>
    /// pressed on button
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerDown(PointerEventData eventData)
    {
        screenPoint = eventData.position;
        presset = true;
    }
}
