/*
 * Shows one reel of a slot-style spinner as a column of child sprites, three of which are visible
 * at a time. setReelItems stores and shuffles the item ids, and fillItems resolves them to child
 * objects and lays out the first three. spin starts a coroutine that rotates the items through the
 * rows for a short random time. In the tutorial and in some later matches the final faces are then
 * overridden with fixed layouts. A short bounce tween follows, after which OnReelSpinEnd reports
 * the visible items to listeners.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ReelScript : MonoBehaviour {

    /// <summary>
    /// Raised once per reel per spin, after the bounce tween. It carries the reel index, the item
    /// array (its first three entries are the visible rows, top to bottom), isLast, and the owning
    /// spinner's user.
    /// </summary>
    public static event Action<int, GameObject[], bool, GPC.User> OnReelSpinEnd;

    // ********** Constants **********
    private const float DEFAULT_SPIN_TIME = 0.3f;
    private const float SPIN_OFFSET_TIME = 0.2f;
    private const int VIEWABLE_ITEMS = 3;

    // ********** References **********
    public bool isLast;
    public GameObject itemParent;
    public AudioSource stopSound;

    // ********** Variables **********
    private int reelId;
    // ReSharper disable once FieldCanBeMadeReadOnly.Local
    int[] itemPos = { 0, -60, -120 };
    private GameObject[] itemsSprite;
    /// <summary>
    /// Starts at 1 and grows once per opponent spin in the post-tutorial override below.
    /// </summary>
    private int bot2ndWinCounter = 1;
    private List<string> itemIds;

    // ********** Internal **********
    private float spinTime;
    private float timer;
    private SpinnerScript parentSpinner;

    void Awake() {
        // Takes the last character of the object name as a one-based digit, so a name ending in
        // '3' gives reelId 2. Only one trailing digit is read, and a non-digit makes int.Parse
        // throw FormatException.
        reelId = int.Parse(gameObject.name[gameObject.name.Length - 1] + string.Empty) - 1;
    }

    public void setReelItems(SpinnerScript pSpinner, List<string> items) {
        this.itemIds = items;
        this.parentSpinner = pSpinner;
        // The list reference itself is kept and shuffled in place, so the caller's list is
        // reordered as well.
        Shuffle(itemIds);
        fillItems();
    }

    public void spin() {
        timer = 0.0f;
        // Each reel gets a different duration between 0.3 and 0.5 s. For example, an offset of 0.1
        // gives 0.4 s, so the reels stop one after another.
        float offsetTime = UnityEngine.Random.Range(0.0f, SPIN_OFFSET_TIME);
        spinTime = DEFAULT_SPIN_TIME + offsetTime;

        StartCoroutine(spinRoutine());
    }

    private IEnumerator spinRoutine() {
        while (timer < spinTime) {
            // Adjacent swaps from front to back carry the first item to the end, so one pass
            // rotates the reel by one. A,B,C,D becomes B,C,D,A, both in the array and on screen
            // through swapPos.
            for (int loop = 0; loop < itemsSprite.Length - 1; loop++) {
                swapPos(itemsSprite[loop], itemsSprite[loop + 1]);

                GameObject temp = itemsSprite[loop];
                itemsSprite[loop] = itemsSprite[loop + 1];
                itemsSprite[loop + 1] = temp;
            }

            // The timer and the wait both use 1.5 times the last frame's delta. At 60 fps a step
            // is about 0.025 s, so a 0.4 s spin makes about 16 rotations.
            timer += Time.deltaTime * 1.5f;

            yield return new WaitForSeconds(Time.deltaTime * 1.5f);
        }

        // While the tutorial has not been shown, the faces for the current tutorial step are
        // replaced with fixed layouts from TutorialConstant. The opponent and the player can get
        // different layouts.
        if (!PreferenceManager.getGameTutorialShowin()) {
            // Handle tutorial cases
            switch (GPC.TUTORIAL_STEP_NUMBER) {
                case 1:
                    if (GPC.isOpponent(parentSpinner)) {
                        setCustomSprites(TutorialConstant.SIMPLERUNS);
                    } else {
                        setCustomSprites(TutorialConstant.SIMPLERUNS);
                    }
                    break;

                case 2:
                    if (GPC.isOpponent(parentSpinner)) {
                        setCustomSprites(TutorialConstant.NOTHING);
                    } else {
                        setCustomSprites(TutorialConstant.OUT);
                    }
                    break;

                case 3:
                    if (GPC.isOpponent(parentSpinner)) {
                        setCustomSprites(TutorialConstant.NOTHING);
                    } else {
                        setCustomSprites(TutorialConstant.BOOSTER3);
                    }
                    break;

                case 4:
                    if (GPC.isOpponent(parentSpinner)) {
                        setCustomSprites(TutorialConstant.NOTHING);
                    } else {
                        setCustomSprites(TutorialConstant.SURPRISESIX);
                    }
                    break;
            }
        }

        // After the tutorial, before the second win and with no opponent gang (-1), the opponent's
        // reels are forced to the NOTHING layout on every spin.
        if ((PreferenceManager.getGameTutorialShowin() && !PreferenceManager.is2ndWin) && (Constants.Opponent_Gang_ID == -1)) {
            if (GPC.isOpponent(parentSpinner)) {
                if ((bot2ndWinCounter % 6) == 0) {
                    setCustomSprites(TutorialConstant.NOTHING);
                } else {
                    setCustomSprites(TutorialConstant.NOTHING);
                }
                bot2ndWinCounter++;
            }
        }

        // Drops the item parent 20 units and ping-pongs twice. OnSpinEnd runs only when this tween
        // completes, so listeners hear of the result after the bounce.
        LeanTween.moveY(itemParent, itemParent.transform.position.y - 20f, 0.1f).setRepeat(2).setLoopPingPong().setOnComplete(OnSpinEnd);
    }

    private void fillItems() {
        itemsSprite = new GameObject[itemIds.Count];
        for (int loop = 0; loop < itemIds.Count; loop++) {
            // FindChild returns null when no child has this id, and reading gameObject from it
            // then throws.
            itemsSprite[loop] = itemParent.transform.FindChild(itemIds[loop]).gameObject;

            // Outside debug mode, the item named health_1 shows a flag sprite "F" plus an id. The
            // opponent's reel uses the opponent's selected flag when the opponent gang ID is above
            // 0. The player's reel uses the cached country ID when it is above 0.
            if (!GPC.isDebugMode) {
                if (itemsSprite[loop].name.Equals("health_1")) {
                    if (GPC.isOpponent(parentSpinner)) {
                        if (Constants.Opponent_Gang_ID > 0) {
                            tk2dSprite gangFlag = itemsSprite[loop].GetComponent<tk2dSprite>();
                            gangFlag.SetSprite("F" + Constants.Opponent_Selected_Flag);
                            Debug.Log("**********************" + Constants.Opponent_Selected_Flag);

                        }
                    } else {
                        if (Constants.CachedServerData_GangBO.CountryID > 0) {
                            tk2dSprite gangFlag = itemsSprite[loop].GetComponent<tk2dSprite>();
                            gangFlag.SetSprite("F" + Constants.CachedServerData_GangBO.CountryID);
                        }
                    }
                }
            }

            // Renames the object without its trailing 'a', so later name comparisons, such as in
            // activateSprite, see the shorter name.
            if (itemsSprite[loop].name[itemsSprite[loop].name.Length - 1] == 'a') {
                itemsSprite[loop].name = itemsSprite[loop].name.Substring(0, itemsSprite[loop].name.Length - 1);
            }
        }

        // Only the first three entries are positioned and activated; the others keep whatever
        // active state they had.
        for (int loop = 0; loop < itemPos.Length; loop++) {
            itemsSprite[loop].transform.localPosition = new Vector3(0, itemPos[loop], 0);
            itemsSprite[loop].SetActive(true);
        }
    }

    private void swapPos(GameObject go1, GameObject go2) {
        // go1's position and active flag are captured first because go1 is overwritten before go2
        // takes them.
        Vector3 pos1 = go1.transform.position;
        bool active = go1.activeSelf;

        go1.transform.localPosition = go2.transform.localPosition;
        go1.SetActive(go2.activeSelf);

        go2.transform.position = pos1;
        go2.SetActive(active);
    }

    private void OnSpinEnd() {
        // The stop sound plays only for the local player's reels.
        if (!GPC.isOpponent(parentSpinner)) {
            Methods.playSound(stopSound);
        }

        if (OnReelSpinEnd != null) {
            OnReelSpinEnd(reelId, itemsSprite, isLast, this.parentSpinner.currentUser);
        }
    }

    /// <summary>
    /// Each row of spriteIds belongs to one reel (indexed by reelId) and each column to a visible
    /// slot. All items are hidden first, so only the three chosen ones stay shown.
    /// </summary>
    private void setCustomSprites(string[,] spriteIds) {
        disableAllSprites();
        for (int loop = 0; loop < VIEWABLE_ITEMS; loop++) {
            activateSprite(spriteIds[reelId, loop], loop);
        }
    }

    private void activateSprite(string spriteId, int loc) {
        for (int loop = 0; loop < itemsSprite.Length; loop++) {
            // Takes the first item with this name, shows it at row loc, and swaps it into array
            // slot loc. This keeps entries 0 to 2 matching the visible rows that OnReelSpinEnd
            // reports.
            if (itemsSprite[loop].name.Equals(spriteId)) {
                itemsSprite[loop].SetActive(true);
                itemsSprite[loop].transform.localPosition = new Vector3(0, itemPos[loc], 0);
                GameObject temp = itemsSprite[loc];
                itemsSprite[loc] = itemsSprite[loop];
                itemsSprite[loop] = temp;
                break;
            }
        }
    }

    private void Shuffle(List<string> list) {
        // In-place Fisher-Yates shuffle. For n=3 it swaps index 2 with a random index from 0 to 2,
        // then index 1 with one from 0 to 1.
        System.Random rng = new System.Random();
        int n = list.Count;
        while (n > 1) {
            n--;
            int k = rng.Next(n + 1);
            string value = list[k];
            list[k] = list[n];
            list[n] = value;
        }
    }

    private void disableAllSprites() {
        for (int loop = 0; loop < itemsSprite.Length; loop++) {
            itemsSprite[loop].SetActive(false);
        }
    }
}
