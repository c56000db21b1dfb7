/*
 * On-screen joystick. Pointer down and drag turn the touch point into a vector clamped to the
 * sensitivity length and move the knob image to match. Release zeroes both. GetXCoord and
 * GetYCoord divide by sensitivity, so callers get values in about -1 to 1.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;




public class JoyStick : MonoBehaviour, IDragHandler, IPointerDownHandler, IPointerUpHandler
{


    private Image bgImg;
    private Image joyImg;

    private Vector3 inputVector;

    private float sensitivity;

    private void Start()
    {
        bgImg = GetComponent<Image>();
        joyImg = transform.GetChild(0).GetComponent<Image>();
        if (PlayerPreferences.pp.lastMissionType == E_MissionType.HVT)
        {
            joyImg.color = Color.white;
        }
        else
        {
            joyImg.color = PlayerPreferences.pp.themeColor;
        }
        sensitivity = CampaignData.GetSensitivity();
        // Scales the background by the campaign sensitivity, so a larger sensitivity gives a
        // larger pad.
        bgImg.rectTransform.sizeDelta *= sensitivity;
    }

    public void OnDrag(PointerEventData eventData)
    {
        Vector2 pos;   
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(bgImg.rectTransform,eventData.position,eventData.pressEventCamera,out pos))
        {
            // Divides by the pad size to get fractions of its width and height.
            pos.x = (pos.x / bgImg.rectTransform.sizeDelta.x);
			pos.y = (pos.y / bgImg.rectTransform.sizeDelta.y);
            
            // x maps -0.5..0.5 to -1..1, and y maps 0..1 to -1..1. A touch at the top centre
            // therefore gives (0, 0, 1).
            inputVector = new Vector3(pos.x*2,0,pos.y*2-1);
            // Clamps the length to sensitivity: with sensitivity 1.5, (2, 0, 0) becomes (1.5, 0,
            // 0), and GetXCoord then returns 1.
            inputVector =  (inputVector.magnitude > 1.0f*sensitivity) ? inputVector.normalized*sensitivity : inputVector;


            // Each unit of input moves the knob half the pad size from the centre.
            joyImg.rectTransform.anchoredPosition = new Vector3(inputVector.x*(bgImg.rectTransform.sizeDelta.x/2),inputVector.z*(bgImg.rectTransform.sizeDelta.y/2),0);
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        OnDrag(eventData);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        inputVector = Vector3.zero;
        joyImg.rectTransform.anchoredPosition = Vector3.zero;
    }




    public float GetXCoord()
    {
        return (inputVector.x/sensitivity);
    }

    public float GetYCoord()
    {
        return (inputVector.z/sensitivity);
    }

}
