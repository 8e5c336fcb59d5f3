/*
 * An energy bar button that shows one of several child sprites, a count label, and an enabled or
 * greyed state. The SlotItemDO overload of setButtonProperties binds the item, shows its sprite
 * and sets the count, while the string overload only swaps the sprite. Buttons flagged
 * isDefaultItem show the default sprite, hide the count and start disabled in Awake.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class eButtonScript : MonoBehaviour
{

    public string defaultSpriteName;
    [HideInInspector]
    public float defaultEnergyConsumption = 0;
    public bool isDefaultItem;
    public TextMesh txtCount;
    private const float TWEEN_TIME = .5f;
    private Vector3 TWEEN_VALUE = new Vector3(1.5f, 1.5f, 1.5f);
    /// <summary>
    /// setPosition scales energy over GPC.MAX_ENERGY to this range, so half the maximum energy
    /// gives 211.5.
    /// </summary>
    private const float MAX_X_POS = 423;


    public GameObject spriteParent;

    public tk2dSprite baseButton;

    List<tk2dSprite> sprites;
    tk2dSprite currentSprite;
    Color txtColor;

    public tk2dUIItem btn;

    SlotItemDO associatedItem;

    void Awake()
    {
        btn = GetComponent<tk2dUIItem>();
        // Keeps the label's starting colour so that setUseState can restore it after greying.
        txtColor = txtCount.color;
        saveSprites();
        if (isDefaultItem)
        {
            txtCount.gameObject.SetActive(false);
            setButtonProperties(defaultSpriteName, 0);
            setUseState(false);
        }
    }

    public tk2dUIItem UiItem { get { return btn; } }
    public SlotItemDO SlotItem { get { return associatedItem; } }

    /// <summary>
    /// Hides every child sprite and shows the one whose name equals the item id. If no child
    /// matches, currentSprite keeps whatever it held before.
    /// </summary>
    public void setButtonProperties(SlotItemDO item, int pCount)
    {
        associatedItem = item;
        saveSprites();
        for (int i = 0; i < sprites.Count; i++)
        {
            sprites[i].gameObject.SetActive(false);
            if (sprites[i].name.Equals(item.itemId))
            {
                currentSprite = sprites[i];
            }
        }

        setPosition(item.energyConsumed);

        currentSprite.gameObject.SetActive(true);
        setCount(pCount);
    }

    public void setButtonProperties(string itemId, float energyConsumed)
    {
        saveSprites();
        for (int i = 0; i < sprites.Count; i++)
        {
            sprites[i].gameObject.SetActive(false);
            if (sprites[i].name.Equals(itemId))
            {
                currentSprite = sprites[i];
            }
        }
        setPosition(energyConsumed);
        currentSprite.gameObject.SetActive(true);
    }

    public void setCount(int pQuantity)
    {
        txtCount.text = pQuantity.ToString();
        txtCount.gameObject.SetActive(true);
        // Each count update briefly pulses the label to 1.5x scale and back.
        applyTween();
    }

    public void setPosition(float energyConsume)
    {
        float xPos = (energyConsume / GPC.MAX_ENERGY) * MAX_X_POS;

        Vector3 temp = transform.localPosition;
    }

    /// <summary>
    /// Disabling turns off the collider and greys the button and label. Enabling is skipped while
    /// the game is over, so a greyed button stays greyed.
    /// </summary>
    public void setUseState(bool canBeUsed)
    {
        if (!canBeUsed)
        {
            GetComponent<Collider>().enabled = false;

            baseButton.color = Color.grey;
            txtCount.color = Color.gray;
        }
        else
        {
            if (!GPC.isGameOver)
            {
                GetComponent<Collider>().enabled = true;

                baseButton.color = Color.white;
                txtCount.color = txtColor;
            }
        }
    }

    bool spritesSaved = false;

    private void applyTween()
    {
        LeanTween.scale(txtCount.gameObject, TWEEN_VALUE, TWEEN_TIME).setRepeat(2).setLoopPingPong();
    }

    /// <summary>
    /// Collects the tk2dSprite of each direct child of spriteParent.
    /// </summary>
    private void saveSprites()
    {
        if (!spritesSaved)
        {
            sprites = new List<tk2dSprite>();
            foreach (Transform child in spriteParent.transform)
            {
                sprites.Add(child.GetComponent<tk2dSprite>());
            }
        }
    }
}
