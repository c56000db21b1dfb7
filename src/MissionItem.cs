/*
 * Builds one mission marker: a line grows out to a length set by difficulty and angle, then an
 * icon pops in with a springy scale and becomes clickable. SetupItem stores the type, difficulty,
 * angle, delay and click handler, and it must run before Generate. Generate sizes the line and
 * starts ShowLine, which in turn starts ShowIcon. Icon sprites load from Resources under a name
 * built by GetImage; HVT markers are white and all others take the theme color.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MissionItem : MonoBehaviour

{
    public E_MissionType missionType;
    public E_MissionDifficulty missionDif;

    public GameObject missionIcon;
    public GameObject missionLine;

    float lineDistance = 0;
    float startTimeDelay = 0;
    public float rotateImages;




    private void Awake()
    {
        // The line and icon stay hidden, and the button disabled, until the reveal coroutines
        // switch them on.
        missionLine.SetActive(false);
        missionIcon.SetActive(false);
        missionIcon.GetComponent<Button>().interactable = false;

    }

    public void ChangeColor()
    {

        // Reloads the sprite from the stored type and difficulty before recoloring, so SetupItem
        // must have set those first.
        missionIcon.GetComponent<Image>().sprite = Resources.Load<Sprite>("Themes/Shared/Targets/" + GetImage(missionType, missionDif));
        missionIcon.GetComponent<Image>().SetNativeSize();
        Color col = missionType == E_MissionType.HVT ? Color.white : PlayerPreferences.pp.themeColor;
        missionIcon.GetComponent<Image>().color = col;
        missionLine.GetComponent<Image>().color = col;

    }

    public void Generate()
    {
        RectTransform myRT = GetComponent<RectTransform>();

        AdjustLineSize(lineDistance, myRT);

        StartCoroutine(ShowLine());

    }

    public void SetupItem(float imgRotationAngle, E_MissionType mt, E_MissionDifficulty md, MobileHandler mh , float delay)
    {    
        rotateImages = -imgRotationAngle;

        missionIcon.GetComponent<Image>().sprite = Resources.Load<Sprite>("Themes/Shared/Targets/" + GetImage(mt, md));
        missionIcon.GetComponent<Image>().SetNativeSize();

        missionType = mt;
        missionDif = md;


        // The angle is in degrees. The length is the random base times 2 times (1 + |sin angle|)
        // times 0.65, so markers at steeper angles reach further: an Easy base of 120 gives 156 at
        // 0° and 312 at 90°.
        lineDistance = LineDistance(md) * 2 * (1+ Mathf.Abs(Mathf.Sin(imgRotationAngle * Mathf.PI / 180)))* 0.65f;

        startTimeDelay = delay;

        RectTransform myRT = GetComponent<RectTransform>();
        myRT.localScale = new Vector3(1, 1, 1); 

        // The click hands this whole marker's GameObject to ButtonPressed, not the icon.
        missionIcon.GetComponent<Button>().onClick.AddListener(() => { mh.ButtonPressed(this.gameObject); });

        if(mt == E_MissionType.HVT)
        {
            missionIcon.GetComponent<Image>().color = Color.white; 
            missionLine.GetComponent<Image>().color = Color.white;
        }
        else
        {
            missionIcon.GetComponent<Image>().color = PlayerPreferences.pp.themeColor;
            missionLine.GetComponent<Image>().color = PlayerPreferences.pp.themeColor;
        }
    }

    static string GetImage(E_MissionType mt, E_MissionDifficulty md)
    {
        string toReturn = string.Empty;
        switch(mt)
        {
            // The name is a type prefix plus a size letter. Easy and Tutorial both add L, Normal
            // adds M and Hard adds S, so HVT at Hard loads highvaluetargetS.
            case E_MissionType.Email:
                toReturn = "Emailcircle" ;
                break;
            case E_MissionType.Network:
                toReturn = "Networkcircle";
                break;
            case E_MissionType.PC:
                toReturn = "Computercircle";
                break;
            case E_MissionType.Profile:
                toReturn = "Personalcircle";
                break;
            case E_MissionType.SMS:
                toReturn = "Smscircle";
                break;
            case E_MissionType.Social:
                toReturn = "Socialmediacircle";
                break;
            case E_MissionType.HVT:
                toReturn = "highvaluetarget";
                break;
        }
        switch(md)
        {
            case E_MissionDifficulty.Easy:
                toReturn += "L";
                break;
            case E_MissionDifficulty.Normal:
                toReturn += "M";
                break;
            case E_MissionDifficulty.Hard:
                toReturn += "S";
                break;
            case E_MissionDifficulty.Tutorial:
                toReturn += "L";
                break;
        }

        return toReturn;
    }

    static float LineDistance(E_MissionDifficulty md)
    {
        float toReturn = 0;
        // The float overload of Range includes both ends. This gives bases of 55–160 for Hard,
        // 70–165 for Normal, 110–140 for Easy and 110–120 for Tutorial; any other difficulty gives
        // 0.
        switch(md)
        {
            case E_MissionDifficulty.Hard:
                toReturn = 60 + Random.Range(-5, 100f); 
                break;
            case E_MissionDifficulty.Normal:
                toReturn = 75 + Random.Range(-5, 90f);
                break;
            case E_MissionDifficulty.Easy:
                toReturn = 120 + Random.Range(-10, 20f);
                break;
            case E_MissionDifficulty.Tutorial:
                toReturn = 120 + Random.Range(-10, 0f);
                break;
        }

        return toReturn ; 
    }

    void AdjustLineSize(float lineDistance, RectTransform rt)
    {
        // The marker's own rect is resized too, to the line length by 50 units high.
        rt.sizeDelta = new Vector2(lineDistance, 50);
        RectTransform lineRT = missionLine.GetComponent<RectTransform>();
        lineRT.sizeDelta = new Vector2(lineDistance, lineRT.sizeDelta.y);
        missionIcon.GetComponent<Image>().SetNativeSize();
    }

    IEnumerator ShowLine()
    {
        yield return new WaitForSeconds(startTimeDelay);

        RectTransform lineRT = missionLine.GetComponent<RectTransform>();
        // The line starts at zero width. The t^6 curve at double speed keeps it short at first,
        // about 1/64 of its length at a quarter second, then reaches full length by half a second.
        lineRT.sizeDelta = new Vector2(0, lineRT.sizeDelta.y);

        missionLine.SetActive(true);
        float curTime = 0;
        while(curTime < 1)
        {
            curTime += Time.deltaTime*2;
            float lineSize = Mathf.Pow(curTime, 6)* lineDistance;

            lineRT.sizeDelta = new Vector2(lineSize, lineRT.sizeDelta.y);

            yield return null;
        }
        // Snaps to the exact length after the loop, then hands over to the icon.
        lineRT.sizeDelta = new Vector2(lineDistance, lineRT.sizeDelta.y);

        StartCoroutine(ShowIcon());
    }

    IEnumerator ShowIcon()
    {
        AudioHandler.ah.PlaySound(E_SoundType.Spawn);

        missionIcon.transform.Rotate(new Vector3(0, 0, rotateImages)); 
        RectTransform iconRT = missionIcon.GetComponent<RectTransform>();
        // The native width is used for both sides, so the icon ends square.
        float imgSize = iconRT.sizeDelta.x;
        iconRT.sizeDelta = new Vector2(0, 0);

        missionIcon.SetActive(true);
        float p = 0.3f;
        float curTime = 0;
        while (curTime <1)
        {
            curTime += Time.deltaTime;
            // An elastic ease-out with period p. It is 0 at t = 0, overshoots to about 1.35 at t =
            // 0.15 (2^-1.5 × sin(π/2) + 1), and settles near 1 by t = 1, so the icon springs past
            // full size first.
            float iconSize =  Mathf.Pow(2, -10 * curTime) * Mathf.Sin((curTime - p/4) * (2 * Mathf.PI) / p) + 1;
            iconRT.sizeDelta = new Vector2(iconSize* imgSize, iconSize* imgSize);

            yield return null;
        }
        iconRT.sizeDelta = new Vector2(imgSize, imgSize);

        // The icon accepts clicks only once it has fully grown.
        missionIcon.GetComponent<Button>().interactable = true;



    }
    
}
