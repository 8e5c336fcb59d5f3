/*
 * Shows and tracks one fighter's health, defense and confidence. Damage first drains the defense
 * pool, and only the overflow reduces currentHp. The bar and text are then redrawn, the player's
 * health is synced to HealthManager, and OnKilled is raised at zero. setHpBar must run before the
 * other health methods, because every percentage divides by maxHp.
 */
using UnityEngine;
using System;

public class ConfidenceBarScript : MonoBehaviour {

    /// <summary>
    /// Raised from deductHp with the owning spinner's user whenever a deduction leaves hp at or
    /// below zero.
    /// </summary>
    public static event Action<GPC.User> OnKilled;

    public const float GREEN_AFTER = 0.6f;
    public const float ORANGE_AFTER = 0.4f;
    public const float RED_AFTER = 0.2f;

    public SpinnerScript parentSpinner;

    public GameObject hpBar;
    public TextMesh txtConfVal;
    public TextMesh txtDefenseVal;
    public GameObject defenseShield;

    private float maxHp;
    private float currentHp;
    private float defense;

    public tk2dSprite barSprite;

    public void setConfidence(float currentConfidence) {

        // The fraction of full confidence sets both the bar width and its colour. For example, 50
        // against a maximum of 100 gives 0.5, which is orange.
        float resulting_scale_x = (currentConfidence/CA.MAX_CONFIDENCE);

        // Colour bands: above 0.6 green, above 0.4 orange, above 0.2 red; at 0.2 or below the
        // previous colour is kept.
        if(resulting_scale_x > GREEN_AFTER) {
            barSprite.color = Color.green;
        } else if(resulting_scale_x > ORANGE_AFTER) {
            
            barSprite.color = new Color(1f,ORANGE_AFTER,0f);
        } else if(resulting_scale_x > RED_AFTER) {
            barSprite.color = Color.red;
        }

        LeanTween.scaleX(hpBar, resulting_scale_x, 1f).setUseEstimatedTime(true);

        string intermediate_text = currentConfidence.ToString();
        // Keeps only the first four characters of the number's text, so 12.345 shows as "12.3".
        if(intermediate_text.Length > 4) {
            txtConfVal.text = intermediate_text.Substring(0, 4);
        } else {
            txtConfVal.text = currentConfidence.ToString();
        }
    }


    public void setHealth()
    {
    }

    public float HealthPercentage
    {
        // With maxHp at zero, float division gives NaN or infinity rather than throwing.
        get { return currentHp / maxHp; }
    }

    public void setHpBar(float pCurrentHp, float pMaxHp)
    {
        currentHp = pCurrentHp;
        maxHp = pMaxHp;

        updateUI();
    }

    public void fillHp(float pHp)
    {
        currentHp += pHp;

        if (currentHp > maxHp)
        {
            currentHp = maxHp;
        }

        updateUI();
    }

    public void deductHp(float pHp)
    {
        Debug.Log("Start attack value : " + pHp);
        Debug.Log("Defense : " + defense);

        // Defense soaks the hit first. Defense 5 against a hit of 8 leaves 3 for hp, zeroes
        // defense and hides the shield. Defense 10 against 8 leaves defense 2, no hp loss, and the
        // shield stays.
        if (defense > 0f)
        {
            defense -= pHp;

            if (defense <= 0f)
            {
                pHp = Mathf.Abs(defense);
                defense = 0f;
                setDefenseText(false);
            }
            else
            {
                pHp = 0f;
                setDefenseText(true);
            }
        }

        Debug.Log("Final attack value : " + pHp);

        currentHp -= pHp;

        string strVal = (pHp > 0f ? "-" : string.Empty) + pHp;
        EyeCandyManager.Instance.playTextAnimation(strVal, 1, Color.red, parentSpinner);

        // Only the local player's side, outside debug mode, writes its health fraction back to
        // HealthManager, scaled to HealthValueMax.
        if (!GPC.isDebugMode && !GPC.isOpponent(parentSpinner))
        {
            float newconf = HealthPercentage * HealthManager.HealthValueMax;
            HealthManager.SetHealthValues(newconf);
        }

        // Clamps to zero and raises OnKilled before the final redraw.
        if (currentHp <= 0f)
        {
            currentHp = 0f;
            updateUI();

            if (OnKilled != null)
            {
                OnKilled(parentSpinner.currentUser);
            }
        }
            
        updateUI();
    }

    public void addDefenseValue(float pDef)
    {
        defense += pDef;
        setDefenseText(true);
    }

    public void setDefenseText(bool showShield)
    {
        txtDefenseVal.text = "+" + defense;
        defenseShield.SetActive(showShield);
    }

    private void updateUI()
    {
        // Bar width is the health fraction, tweened over 0.5 s; the label reads current/max, for
        // example "40/100".
        float currentValue = (currentHp / maxHp);

        LeanTween.scaleX(hpBar, currentValue, 0.5f);
        txtConfVal.text = currentHp + "/" + maxHp;
    }
}
