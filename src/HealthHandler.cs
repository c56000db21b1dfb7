/*
 * Draws a row of shield icons for the player's lives, which are kept in the shared
 * PlayerPreferences.pp state, and refills them over time. Start builds a grey background row and a
 * fillable shield row, and lives holds both. Update adds one life each time regenTimeLimit seconds
 * have passed since regenCurTime, showing the progress as a radial fill on the next empty shield.
 * LooseHealth's blink coroutine sets coroutineRunning, which changes the shield Update draws that
 * progress on. SetHealth, GainHealth and GetAllHealth change the count and redraw or animate the
 * shields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class HealthHandler : MonoBehaviour
{
    public Sprite sheildGrey;
    public Sprite shield;
    public GameObject healthItem;

    private int maxHealth;
    public Image[] lives;

    Coroutine looseLife;

    float refTime;

    bool coroutineRunning;

    // Start is called before the first frame update
    void Start()
    {
        coroutineRunning = false;

        maxHealth = PlayerPreferences.pp.maxLives;

        refTime = PlayerPreferences.pp.regenCurTime;



        // Slots sit 50 units apart starting at x = 10, so slot 2 is at x = 110. Both rows use the
        // same positions, and each shield is added later than its grey slot, so it draws on top of
        // it.
        for (int i = 0; i < maxHealth ; ++i)
        {
            GameObject obj = Instantiate(healthItem, new Vector3(0, 0, 0), Quaternion.identity);
            obj.transform.SetParent(this.transform);
            obj.transform.SetAsLastSibling();
            Image img = obj.GetComponent<Image>();
            img.sprite = sheildGrey;
            img.SetNativeSize();
            RectTransform rt = obj.GetComponent<RectTransform>();
            rt.anchoredPosition = new Vector3(10 + (50 * i), 0, 0);
            rt.localScale = Vector3.one;
            

        }
        for (int i = 0; i < maxHealth; ++i)
        {
            GameObject obj = Instantiate(healthItem, new Vector3(0, 0, 0), Quaternion.identity);
            obj.transform.SetParent(this.transform);
            obj.transform.SetAsLastSibling();
            Image img = obj.GetComponent<Image>();
            img.sprite = shield;
            img.SetNativeSize();
            img.type = Image.Type.Filled;
            img.fillMethod = Image.FillMethod.Radial360;
            RectTransform rt = obj.GetComponent<RectTransform>();
            rt.anchoredPosition = new Vector3(10 + (50 * i), 0, 0);
            rt.localScale = Vector3.one;


        }
        // Every index below assumes lives holds the maxHealth grey slots first and the maxHealth
        // shields after them. This holds while no other Image comes before them under this object.
        // With maxHealth 3, lives[0..2] are grey and the shield for life k is lives[3 + k].
        lives = GetComponentsInChildren<Image>();

        ChangeColor();

    }

    private void Update()
    {
        if (!coroutineRunning)
        {
            

            // On the results screen after a failed mission with at least two lives missing. This
            // runs once the loss blink has emptied the lost shield, so, as below, the slot at the
            // count is the one refilling.
            if (SceneManager.GetActiveScene().name == "Menu_Results" && PlayerPreferences.pp.lastMissionSucceeded == false && PlayerPreferences.pp.lives <= PlayerPreferences.pp.maxLives - 2)
            {
                // Regeneration runs only with at least one life and fewer than the maximum, so
                // zero lives never refills here. The refilling shield is the first empty one, at
                // maxLives + count; indexing by pp.maxLives relies on it still equaling the
                // maxHealth read in Start.
                if (PlayerPreferences.pp.lives < PlayerPreferences.pp.maxLives && PlayerPreferences.pp.lives > 0)
                {
                    Image obj;
                    obj = lives[PlayerPreferences.pp.maxLives + (PlayerPreferences.pp.lives)];
                    float diff = (Time.time - PlayerPreferences.pp.regenCurTime);

                    if(PlayerPreferences.pp.lives < PlayerPreferences.pp.maxLives - 1)
                    {
                        // Forces the shield after the refilling one to empty, so only one shield
                        // shows partial fill.
                        lives[PlayerPreferences.pp.maxLives + (PlayerPreferences.pp.lives + 1)].fillAmount = 0;
                    }

                    // regenCurTime is advanced by the limit rather than set to now, so leftover
                    // time carries to the next life. With a limit of 60 and regenCurTime 100,
                    // Time.time 130 gives a fill of 0.5. At 175 the count rises and regenCurTime
                    // becomes 160, so the next shield starts at 15 / 60 = 0.25. Only one life is
                    // added per frame, so a gap of several limits is caught up over that many
                    // frames.
                    if (diff >= (PlayerPreferences.pp.regenTimeLimit))
                    {
                        PlayerPreferences.pp.lives++;
                       
                        PlayerPreferences.pp.regenCurTime += PlayerPreferences.pp.regenTimeLimit;
                        obj.fillAmount = 1;

                    }
                    else
                    {
                        obj.fillAmount = (diff) / PlayerPreferences.pp.regenTimeLimit;

                    }
                }
            }
            else
            {

                // Off the results screen the same steps run, so regeneration behaves alike on
                // every screen while no blink runs.
                if (PlayerPreferences.pp.lives < PlayerPreferences.pp.maxLives && PlayerPreferences.pp.lives > 0)
                {
                    Image obj;
                    obj = lives[PlayerPreferences.pp.maxLives + (PlayerPreferences.pp.lives)];
                    float diff = (Time.time - PlayerPreferences.pp.regenCurTime);

                    if (PlayerPreferences.pp.lives < PlayerPreferences.pp.maxLives - 1)
                    {
                        lives[PlayerPreferences.pp.maxLives + (PlayerPreferences.pp.lives + 1)].fillAmount = 0;
                    }

                    if (diff >= (PlayerPreferences.pp.regenTimeLimit))
                    {
                        PlayerPreferences.pp.lives++;
                        
                        PlayerPreferences.pp.regenCurTime += PlayerPreferences.pp.regenTimeLimit;
                        obj.fillAmount = 1;

                    }
                    else
                    {
                        obj.fillAmount = (diff) / PlayerPreferences.pp.regenTimeLimit;

                    }
                }

            }
            



        }
        else
        {
            // While the blink runs, progress stays on the slot at count + 1, the one that was
            // refilling before the loss lowered the count, because the slot at the count is
            // blinking. With exactly one life missing, nothing is drawn or regenerated during the
            // blink.
            if (PlayerPreferences.pp.lives <= PlayerPreferences.pp.maxLives - 2 && PlayerPreferences.pp.lives < PlayerPreferences.pp.maxLives && PlayerPreferences.pp.lives > 0)
            {
                Image obj;
                obj = lives[PlayerPreferences.pp.maxLives + (PlayerPreferences.pp.lives + 1)];

                float diff = (Time.time - PlayerPreferences.pp.regenCurTime);
                if (diff >= (PlayerPreferences.pp.regenTimeLimit))
                {
                    PlayerPreferences.pp.lives++;
                   
                    PlayerPreferences.pp.regenCurTime += PlayerPreferences.pp.regenTimeLimit;
                    obj.fillAmount = 1;


                }
                else
                {
                    obj.fillAmount = (diff) / PlayerPreferences.pp.regenTimeLimit;

                }
            }

        }


    }

    public void SetHealth(int curHealth)
    {

        // The check reads the stored count before it is overwritten. On the results screen with a
        // nonzero stored count, one extra shield stays full: the one at maxHealth + curHealth,
        // which LooseHealth blinks. With maxHealth 3 and curHealth 1, lives[3] and lives[4] fill
        // and lives[5] empties; elsewhere only lives[3] fills.
        if (SceneManager.GetActiveScene().name == "Menu_Results" && PlayerPreferences.pp.lives != 0)
        {
            PlayerPreferences.pp.lives = curHealth;
            Color themeCol = PlayerPreferences.pp.themeColor;
            for (int i = maxHealth; i < lives.Length; ++i)
            {
                lives[i].color = themeCol;
                if (i >= maxHealth + (curHealth +1))
                {
                    lives[i].fillAmount = 0;
                }
                else
                {
                    lives[i].fillAmount = 1;
                }
            }
        }
        else
        {
            PlayerPreferences.pp.lives = curHealth;
            Color themeCol = PlayerPreferences.pp.themeColor;
            for (int i = maxHealth; i < lives.Length; ++i)
            {
                lives[i].color = themeCol;
                if (i >= maxHealth + curHealth)
                {
                    lives[i].fillAmount = 0;
                }
                else
                {
                    lives[i].fillAmount = 1;
                }
            }
        }
    }

    public void ChangeColor()
    {
        // Only the shield row, from index maxHealth onward, takes the theme color.
        for (int i = maxHealth; i < lives.Length; ++i)
        {
            lives[i].color = PlayerPreferences.pp.themeColor;

        }
    }

    public void LooseHealth()
    {

        // Does nothing after a successful mission. The coroutine handle is kept so that
        // GainHealth, GetAllHealth and StopRunningCoroutine can stop the blink.
        if (PlayerPreferences.pp.lastMissionSucceeded == false)
        {
            Debug.Log("Loosing health: " + (maxHealth + PlayerPreferences.pp.lives));
            // The count was already lowered by the failed mission, so the shield at the count is
            // the one just lost, and the blink runs on that slot.
            Image lostHealth = lives[maxHealth + PlayerPreferences.pp.lives];
            looseLife = StartCoroutine(HealthBlick(lostHealth));
        }
    }

    public void GainHealth()
    {
        // If not already full, adds one life, saves it and stops any blink. It then fades in the
        // shield for the new count, at maxHealth + count - 1; going from 1 to 2 lives with
        // maxHealth 3 animates lives[4].
        if (PlayerPreferences.pp.lives != maxHealth)
        {
            PlayerPreferences.pp.lives++;
            PlayerPreferences.pp.SaveData();
            if (looseLife != null)
            {
                StopCoroutine(looseLife);
            }
            StartCoroutine(HealthGet(lives[maxHealth + PlayerPreferences.pp.lives - 1]));
        }
        
    }
    

    public void HideHealth()
    {
        this.gameObject.SetActive(false);
    }

    public void ShowHealth()
    {
        this.gameObject.SetActive(true);
    }

    public void FirstTimePlayedShow()
    {
        // Makes every grey slot and shield transparent before showing the object, so ShowHealthBar
        // can fade them in pair by pair.
        for (int i = 0; i < lives.Length; ++i)
        {
            lives[i].color = new Color(1, 1, 1, 0);   
        }
        this.gameObject.SetActive(true);
        StartCoroutine(ShowHealthBar());


    }

    public void GetAllHealth()
    {
        if (looseLife != null)
        {
            StopCoroutine(looseLife);
        }

        StartCoroutine(HealthGetAll());
    }

    IEnumerator ShowHealthBar()
    {
        Color col = PlayerPreferences.pp.themeColor;
        // Fades each grey slot and its shield in together, left to right, taking about 0.71 s per
        // pair at rate 1.4, and ends on the exact theme color. Every shield is colored whatever
        // the count, and shield fill amounts are not changed here.
        for (int i = 0; i < maxHealth; ++i)
        {
            lives[i + maxHealth].color = PlayerPreferences.pp.themeColor;
            lives[i].fillAmount = 1;
            float curTime = 0;
            while(curTime < 1)
            {
                curTime += Time.deltaTime*1.4f;
                lives[i].color = new Color(col.r, col.g, col.b, curTime);
                lives[i + maxHealth].color = new Color(col.r, col.g, col.b, curTime);
                yield return null;
            }
            lives[i].color = col;
            lives[i + maxHealth].color = col;
        }


    }



    IEnumerator HealthGetAll()
    {
        // The count is set to the maximum before the animation starts, so Update stops
        // regenerating at once. The loop runs maximumHealth - curHealth times over the empty
        // shields in order: with 3 and 1 it fills lives[4], then lives[5], each fading in over 0.5
        // s with a sound.
        int maximumHealth = PlayerPreferences.pp.maxLives;
        int curHealth = PlayerPreferences.pp.lives;
        PlayerPreferences.pp.lives = PlayerPreferences.pp.maxLives;

        Color curCol = PlayerPreferences.pp.themeColor;

        for (int i = 0; i < 2*(maximumHealth) - (maximumHealth + curHealth); ++i)
        {


            Image healthGained = lives[ maximumHealth + curHealth + i ];
            healthGained.fillAmount = 1;
            float curTime = 0;


            Color col = PlayerPreferences.pp.themeColor;
            AudioHandler.ah.PlaySound(E_SoundType.Spawn);
            while (curTime < 1)
            {
                curTime += Time.deltaTime*2;
                healthGained.color = new Color(curCol.r, curCol.g, curCol.b, curTime);
                yield return null;
            }
            healthGained.color = col;

        }
    }

    IEnumerator HealthGet(Image healthGained)
    {
        AudioHandler.ah.PlaySound(E_SoundType.Spawn);
        Color curCol = PlayerPreferences.pp.themeColor;
        // The shield fills at once, and only its alpha animates, from 0 up to the theme color over
        // one second.
        healthGained.color = new Color(curCol.r, curCol.g, curCol.b, 0);
        float curTime = 0;

        float curFill = healthGained.fillAmount;

        healthGained.fillAmount = 1;

        while (curTime < 1)
        {
            curTime += Time.deltaTime;
            healthGained.color = new Color(curCol.r, curCol.g, curCol.b, curTime);
            yield return null;
        }

        healthGained.color = curCol;



    }


    IEnumerator HealthBlick(Image healthLost)
    {
        // The flag makes Update draw regeneration on the next slot until this coroutine reaches
        // its end.
        coroutineRunning = true;

        healthLost.color = PlayerPreferences.pp.themeColor;

        healthLost.fillAmount = 1;

        yield return new WaitForSeconds(0.6f);
        Color col = PlayerPreferences.pp.themeColor;
        AudioHandler.ah.PlaySound(E_SoundType.Negative);
        Image healthLost2 = healthLost;
        // With at least two lives missing, the slot above the lost one also flashes; that slot
        // holds the regeneration progress during the blink.
        if(PlayerPreferences.pp.lives < PlayerPreferences.pp.maxLives - 1)
        {
            healthLost2 = lives[maxHealth + (PlayerPreferences.pp.lives + 1)];
        }

        // After the 0.6 s hold come three off-on cycles with random pauses: 0.1 to 0.3 s off and
        // 0.1 to 0.2 s on. The whole blink takes between 1.2 and 2.1 s.
        for (int i = 0; i < 3; ++i)
        {
            float waitTime = UnityEngine.Random.Range(0.1f, 0.3f);
            if (PlayerPreferences.pp.lives < PlayerPreferences.pp.maxLives - 1)
            {
                healthLost2.color = new Color(col.r, col.g, col.b, 0);
            }
            healthLost.color = new Color(col.r, col.g, col.b, 0);
            yield return new WaitForSeconds(waitTime);

            waitTime = UnityEngine.Random.Range(0.1f, 0.2f);
            if (PlayerPreferences.pp.lives < PlayerPreferences.pp.maxLives - 1)
            {
                healthLost2.color = new Color(col.r, col.g, col.b, 1);

            }
            healthLost.color = new Color(col.r, col.g, col.b, 1);

            yield return new WaitForSeconds(waitTime);


        }
        // Empties the flashed slots and restores full theme alpha, then refills every shield below
        // the count so the row matches the stored lives.
        if (PlayerPreferences.pp.lives < PlayerPreferences.pp.maxLives - 1)
        {
            healthLost2.fillAmount = 0;
            healthLost2.color = col;
        }
        healthLost.fillAmount = 0;
        healthLost.color = col;

        for (int i = 0; i <(PlayerPreferences.pp.lives); ++i)
        {
            lives[i + maxHealth].fillAmount = 1;
        }


        coroutineRunning = false;

    }

    public void StopRunningCoroutine()
    {
        // Stops only the blink; shield fade-ins started elsewhere keep running.
        if (looseLife != null)
        {
            StopCoroutine(looseLife);
        }
    }
}
