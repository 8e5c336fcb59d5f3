/*
 * Runs one side of a slot battle: builds the character's reel items, spins five reels, reads the
 * stopped 3x5 grid and turns matched patterns into runs, outs, health, energy and animations. Two
 * instances face each other through opponentSpinner, and many effects write into the other side's
 * score, damage, confidence or isOut flag. A spin goes from spin to spinCoroutine, then to
 * reelStopped for each reel through the static ReelScript.OnReelSpinEnd event, and the last reel
 * starts processResult. Attack runs and defense outs wait in the turn fields until
 * applyPlayerAttributesOnResult adds them to totalScore, while surprise runs and outs change
 * totalScore at once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GenericMenus;

public class SpinnerScript : MonoBehaviour
{	
    /// <summary>
    /// Gap between starting one reel and the next; with five reels the last one starts 0.8 s after
    /// the first.
    /// </summary>
    private const float SPIN_DELAY = .2f;
    /// <summary>
    /// Must not exceed reels.Length, and matches the five columns of Result and ResultSprites.
    /// </summary>
    private const int TOTAL_REELS = 5;
	public GPC.User currentUser;
	public CharacterHandler character;
	/// <summary>
	/// The other player's spinner; the result code writes its isOut flag, total score, damage taken
	/// and confidence.
	/// </summary>
	public SpinnerScript opponentSpinner;
	public EnergyBarHandler energyBarHandler;
	public ConfidenceBarScript playerConfidenceBar;
    /// <summary>
    /// How long each matched pattern stays highlighted. The same value sets the tween length for
    /// result sprites and text, and the delay before the death animation.
    /// </summary>
    const float RESULT_CALCULATION_DELAY = .25f;
    public ReelScript[] reels;
    public LineDrawHandler lineHandler;
    /// <summary>
    /// resultSpriteList and resultScale are parallel lists: index i holds a highlighted sprite and
    /// the scale recorded for it, so stopResultTweens can put it back.
    /// </summary>
    private List<GameObject> resultSpriteList;
    private List<Vector3> resultScale;

    /// <summary>
    /// Used to build names such as Character_01 to Character_04 for the debug and dummy-opponent
    /// paths.
    /// </summary>
    [Range(1, 4)]
    public int charId;
    private CharacterBo characterBo;

    /// <summary>
    /// In debug mode, and for an opponent without a positive Opponent_Gang_ID, the character gets a
    /// generated name and GPC.DUMMY_LIST. An opponent with a positive gang id takes the opponent's
    /// selected character and slots. The local player takes the selected character and the cached
    /// server slots. The bar and buttons are set afterwards because they read the finished
    /// CharacterBo.
    /// </summary>
    void Awake()
    {
        resultSpriteList = new List<GameObject>();
        resultScale = new List<Vector3>();
        if (!GPC.isDebugMode)
        {
            if (GPC.isOpponent(this))
            {
                if (Constants.Opponent_Gang_ID > 0)
                {
                    characterBo = createCharacterBo(Constants.Opponent_Selected_Character, Constants.Opponent_Data.slotsList);
                }
                else
                {
                    characterBo = createCharacterBo("Character_0" + charId, GPC.DUMMY_LIST);
                }
            }
            else
            {
                characterBo = createCharacterBo(Constants.SelectedCharacter, Constants.CachedServerData_Slots);
            }
        }
        else
        {
            characterBo = createCharacterBo("Character_0" + charId, GPC.DUMMY_LIST);
        }
        setCharacterProfile(characterBo);
        playerConfidenceBar.setConfidence(characterBo.Confidence);
        energyBarHandler.setDefaultAttackButtonValues();
    }

    /// <summary>
    /// The item list is the slot item names followed by wildcard_1, wildcard_2, an optional
    /// wildcard_3, surprise_run_1 and surprise_out_1. For example, three slots give eight items
    /// with wildcard_3 and seven without it. Stats come from CA, keyed by the character id.
    /// </summary>
    private CharacterBo createCharacterBo(string charId, List<slotsBo> slotList)
    {
        List<string> items = new List<string>();
        foreach (slotsBo slot in slotList)
        {
            items.Add(slot.Itemname);
        }

        items.Add("wildcard_1");
        items.Add("wildcard_2");
        addExtraWildCard(items);
        items.Add("surprise_run_1");
        items.Add("surprise_out_1");

        return new CharacterBo(charId, items, CA.getFitnessValue(charId), CA.getStrikeRateValue(charId), CA.getBattingStyle(charId),1);
    }

    /// <summary>
    /// Adds wildcard_3 only for the local player, only when Opponent_Gang_ID is exactly -1 and only
    /// when is2ndWin is false; an id of 0 does not qualify.
    /// </summary>
    private void addExtraWildCard(List<string> items)
    {
        if (!GPC.isOpponent(this) && Constants.Opponent_Gang_ID == -1 && !PreferenceManager.is2ndWin) items.Add("wildcard_3");
    }

    /// <summary>
    /// Builds the same list layout as the slotsBo overload, but from plain item names.
    /// </summary>
    private CharacterBo createCharacterBo(string charId, List<string> pList)
    {
        List<string> items = new List<string>();
        foreach (string slot in pList)
        {
            items.Add(slot);
        }
        items.Add("wildcard_1");
        items.Add("wildcard_2");
        addExtraWildCard(items);
        items.Add("surprise_run_1");
        items.Add("surprise_out_1");
        return new CharacterBo(charId, items, CA.getFitnessValue(charId), CA.getStrikeRateValue(charId), CA.getBattingStyle(charId),1);
    }

	/// <summary>
	/// Every reel receives the same item list.
	/// </summary>
	public void setCharacterProfile(CharacterBo cBo)
	{
		character.setCharacter(this,cBo.CharacterId);
        for (int i = 0; i < reels.Length; i++)
        {
			reels[i].setReelItems(this,cBo.ItemsList);
        }
	}

    /// <summary>
    /// The reel event is static and shared by both spinners, so the handler is attached here and
    /// removed in OnDisable to keep a disabled spinner from reacting.
    /// </summary>
    void OnEnable()
    {
        ReelScript.OnReelSpinEnd+=reelStopped;
    }
    void OnDisable()
    {
        ReelScript.OnReelSpinEnd-=reelStopped;
    }

    /// <summary>
    /// Locks the energy buttons and clears the previous lines and highlights before the reels
    /// start.
    /// </summary>
    public void spin()
    {
        energyBarHandler.setButtonsEnabled(false);
        resetSpinner();
        StartCoroutine(spinCoroutine());
    }

    public void resetSpinner()
    {
        lineHandler.disableLines();
        stopResultTweens();
    }

    IEnumerator spinCoroutine()
    {
        for (int i = 0; i < TOTAL_REELS; i++)
        {
            reels[i].spin();
            yield return new WaitForSeconds(SPIN_DELAY);
        }
    }


	public	static event System.Action<bool> OnSpinningFinished;
	public static event System.Action OnResultPerformed;

    /// <summary>
    /// Every spinner hears every reel, so stops for the other user are ignored. The first three
    /// sprites of the stopped reel fill column reelId of Result and ResultSprites, rows 0 to 2, and
    /// any further sprites are hidden.
    /// </summary>
    void reelStopped(int reelId, GameObject[] reelSprites,bool isLast, GPC.User user)
    {
		if(currentUser!=user)
			return;
        for (int i = 0; i < 3; i++)
        {
            Result[i, reelId] = reelSprites[i].name;
            ResultSprites[i, reelId] = reelSprites[i];
        }

        for (int i = 0; i < reelSprites.Length; i++)
        {
            if (i < 3)
            {
                reelSprites[i].SetActive(true);
            }
            else
            {
                reelSprites[i].SetActive(false);
            }
        }
       
        // processResult is started inside the subscriber check, so result handling runs only when
        // OnSpinningFinished has a listener; the argument is true for the local player.
        if (isLast)
        {
            if (OnSpinningFinished != null)
            {
                OnSpinningFinished(GPC.isOpponent(this) == false);
                StartCoroutine(processResult());
            }
        }
    }

    /// <summary>
    /// Checks patterns 1, 2 and 3 in turn and highlights each match for RESULT_CALCULATION_DELAY,
    /// so the scan takes 0.75 s. Surprise runs, surprise outs and health apply at once; any other
    /// matched item is queued in resultsList.
    /// </summary>
    IEnumerator processResult()
    {
        int[] patResult = new int[3];
        int patCount = 0;

        MatchFoundDO mfd = null;
        resultsList = new List<ResultDO>();
        bool isSix = false;
        bool isRun = false;
        bool isLocal = !GPC.isOpponent(this);
        bool turnOut = false;
        while (patCount < patResult.Length)
        {
            // A value other than GPC.NO_PATTERN_FOUND is used as the Patterns.Pat5 index for the
            // line and the highlight, and mfd gives the matched item id and count.
            patResult[patCount] = Patterns.checkRules(patCount + 1, Result, out mfd);
            if (patResult[patCount] != GPC.NO_PATTERN_FOUND)
            {
                lineHandler.drawLine(patCount + 1, patResult[patCount]);
                animateResult(patResult[patCount]);
                ResultDO rdo = new ResultDO(ItemManager.Instance.getItem(mfd.ItemId), mfd.Count);
                if (rdo.getItem().type == GPC.ItemType.attack)
                {
                    isRun = true;
                }
                if (rdo.getItem().type == GPC.ItemType.surprise_run ||rdo.getItem().type == GPC.ItemType.surprise_out || rdo.getItem().type == GPC.ItemType.health)
                {
                    performOperationOnResult(rdo);
                    if (rdo.getItem().type == GPC.ItemType.surprise_run)
                    {
                        isSix = true;
                    }
                    if (rdo.getItem().type == GPC.ItemType.surprise_out)
                    {
                        turnOut = true;
                        // The opponent reads this flag as isOut in its own processResult.
                        opponentSpinner.isOut = true;
                    }
                }
                else
                {
                    resultsList.Add(rdo);
                }
				Methods.scaleUpDown(machine,1.1f,.125f);
            }

            yield return new WaitForSeconds(RESULT_CALCULATION_DELAY);
            stopResultTweens();
            lineHandler.disableLines();
            patCount++;
        }

        // isOut here is this spinner's flag, set by the opponent. A six wins over a run, so a turn
        // with both an attack and a surprise run plays only the Six animation. A turn with neither
        // plays the beat animation, and an out spinner plays no six and no run.
        if (turnOut)
        {

            EyeCandyManager.Instance.outAnimation(GPC.isOpponent(this));
            opponentSpinner.character.playAnimation(GPC.CAnim.Tip, isLocal);
        }


        if (isSix && !isOut)
        {
            
                character.playAnimation(GPC.CAnim.Six, isLocal);
                
         
        }
       
        if (isRun && !isSix)
        {
            if (!isOut)
            {
                    SoundManager.Instance.playNormalSound(isLocal ? "bhl" : "bho", .1f);
                    character.playAnimation(GPC.CAnim.Tip, isLocal);
                    EyeCandyManager.Instance.playShotAnimation(isLocal);
            }
        }
        
        if (!isRun && !isSix && !isOut)
        {
                    EyeCandyManager.Instance.playBeatAnimation(isLocal);
                    character.playAnimation(GPC.CAnim.Tip, isLocal);
        }
        // Queued attack, defense and energy results are applied only after the animation choice.
        foreach (ResultDO queuedResult in resultsList)
        {
            performOperationOnResult(queuedResult);
        }
        
		if(OnResultPerformed!=null)
		OnResultPerformed();
        
			// For the opponent, the bot makes its next move once the results are applied.
			if(GPC.isOpponent(this))
				{
			energyBarHandler.botMove();
				}
    }

    /// <summary>
    /// Each entry of Patterns.Pat5[patId] is a row and column pair into ResultSprites. Each sprite
    /// ping-pongs toward unit scale until stopResultTweens cancels it.
    /// </summary>
    void animateResult(int patId)
    {
        int noOfItemsInPattern = Patterns.Pat5[patId].Length;
        int[][] pattern = Patterns.Pat5[patId];

        int[] p;
        for (int i = 0; i < noOfItemsInPattern; i++)
        {
            p = pattern[i];

            GameObject s = ResultSprites[p[0], p[1]];

            resultSpriteList.Add(s);
            LeanTween.cancel(s);
            resultScale.Add(s.transform.localScale);

            LeanTween.scale(s, Vector3.one, RESULT_CALCULATION_DELAY).setLoopPingPong();
        }
    }

    
    /// <summary>
    /// Restores each sprite in index order and empties both lists. It runs after every pattern and
    /// on reset, so the lists never hold more than one pattern's sprites.
    /// </summary>
    void stopResultTweens()
    {
        for (int i = 0; i < resultSpriteList.Count; i++)
        {
            LeanTween.cancel(resultSpriteList[i]);
            resultSpriteList[i].transform.localScale = resultScale[i];
        }
        resultSpriteList.Clear();
        resultScale.Clear();
    }
    

	
	
    /// <summary>
    /// Takes the item from the pattern's first cell and uses the number of cells as the count, so a
    /// five-cell pattern gives 5.
    /// </summary>
    ResultDO saveResult(int patId)
    {
        int noOfItemsInPattern = Patterns.Pat5[patId].Length;
        int[][] pattern = Patterns.Pat5[patId];
        string item = Result[pattern[0][0], pattern[0][1]];

        ResultDO resultDO = new ResultDO(ItemManager.Instance.getItem(item), noOfItemsInPattern);
        resultDO.printResult();
        return resultDO;
    }

	public TextMesh txtResult;
    public GameObject machine;
    /// <summary>
    /// Indexed as [row, reel]: three visible rows by five reels, filled by reelStopped.
    /// </summary>
    public string[,] Result = new string[3, 5];
    public GameObject[,] ResultSprites = new GameObject[3, 5];
    /// <summary>
    /// Scales the label up with an overshoot ease; on completion its scale is set to zero, which
    /// hides it until the next result.
    /// </summary>
    public void resultTextAnimator(string pResultDetail)
    {
        if (txtResult == null)
            return;
        txtResult.text = pResultDetail;
        LeanTween.scale(txtResult.gameObject, Vector3.one, RESULT_CALCULATION_DELAY).setEase(LeanTweenType.easeOutBack).setOnComplete(OnResultTextAnimComplete);
    }

    private void OnResultTextAnimComplete()
    {
        txtResult.transform.localScale = Vector3.zero;
    }

    /// <summary>
    /// Does nothing once the game is over, or when the result or its item is null. Usage values are
    /// floats cast to int, which drops the fraction, so 2.7 becomes 2.
    /// </summary>
    private void performOperationOnResult(ResultDO res)
    {
        if (GPC.isGameOver)
        {
            return;
        }

        if (res == null)
        {
            return;
        }

        if (res.getItem() == null)
        {
            return;
        }
        
		string text;
        switch (res.getItem().type)
        {
            case GPC.ItemType.attack:
                int dmgValue =  (int)res.getItem().getUsageValue(res.getPlayLine());
				text = dmgValue.ToString()+" Run";
				resultTextAnimator(text);
                currentTurnScore += dmgValue;
                break;

            case GPC.ItemType.defense:
                int outValue = (int)res.getItem().getUsageValue(res.getPlayLine());
                text = outValue.ToString()+" Out";
                resultTextAnimator(text);
                opponentSpinner.currentTurnDamage += outValue;
                break;

            case GPC.ItemType.health:
                float health = res.getItem().getUsageValue(res.getPlayLine());
				text = ((int)health).ToString()+" Health";
				// The label is built before this override, so with the tutorial flag false it
				// still shows the item's value while 100 is passed to processConfidence.
				if (!PreferenceManager.getGameTutorialShowin())
				{
                    health = 100;
				}
                Debug.Log("added health");
				characterBo.processConfidence(health, true);
				resultTextAnimator(text);
                playerConfidenceBar.setConfidence(characterBo.Confidence);
                break;

            // Surprise runs skip currentTurnScore and go straight into totalScore.
            case GPC.ItemType.surprise_run:
				 float surpriseRuns = res.getItem().getUsageValue(res.getPlayLine());
                updateTotalScoreAndUi((int)surpriseRuns);
                Debug.Log(currentUser + " Total After Surprise Runs " + totalScore);
                break;

            // Subtracts from the opponent's total, which is clamped at zero, then calls the
            // opponent's processConfidence with 10 and false and refreshes its bar.
            case GPC.ItemType.surprise_out:
                Debug.Log(opponentSpinner.currentUser+" Total Before Surprise OUT!! " + opponentSpinner.totalScore);
                float surpriseOuts = res.getItem().getUsageValue(res.getPlayLine());
                opponentSpinner.updateTotalScoreAndUi(-(int)surpriseOuts);
                Debug.Log("SOut Val : " + surpriseOuts);
                Debug.Log(opponentSpinner.currentUser+" Total After Surprise OUT!! " + opponentSpinner.totalScore);
                opponentSpinner.characterBo.processConfidence(10, false);
                opponentSpinner.playerConfidenceBar.setConfidence(opponentSpinner.characterBo.Confidence);
                break;

            case GPC.ItemType.energy:
                energyBarHandler.processEnergy(res.getItem(),res.getPlayLine());
                break;

            case GPC.ItemType.coin:
                float coinValue = res.getItem().getUsageValue(res.getPlayLine());
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// CA.applyPlayerAttributesOnScore turns this turn's score and the damage received into the
    /// amount added to totalScore; the turn fields are not reset here.
    /// </summary>
    public void applyPlayerAttributesOnResult()
    {
        int adjustedTurnScore = CA.applyPlayerAttributesOnScore(this, characterBo, currentTurnScore, currentTurnDamage);
        totalScore += adjustedTurnScore;

        setScoreUi();
    }

    /// <summary>
    /// Sends the damage to the opponent's confidence bar; does nothing when there is no opponent.
    /// </summary>
    public void setOpponentDamage(float pDamage)
    {
        if (opponentSpinner != null)
        {
            opponentSpinner.playerConfidenceBar.deductHp(pDamage);
        }
    }

    public void deathAnimation()
    {
        if (!GPC.isGameOver)
        {
            StartCoroutine(dAnimRoutine());
        }
    }

    /// <summary>
    /// Cancels any tween on the character and resets it to unit scale before Die, so the animation
    /// plays at normal size.
    /// </summary>
    IEnumerator dAnimRoutine()
    {
        yield return new WaitForSeconds(RESULT_CALCULATION_DELAY);

        LeanTween.cancel(character.CurrentCharacter);
        character.CurrentCharacter.transform.localScale = Vector3.one;
        character.animatorHandler.playAnimation(GPC.CAnim.Die);
    }

    public void winAnimation()
    {
        if (!GPC.isGameOver)
        {
            StartCoroutine(wAnimRoutine());
        }
    }

    /// <summary>
    /// Waits one second before playing Win; like the death animation, it is skipped once the game
    /// is over.
    /// </summary>
    IEnumerator wAnimRoutine()
    {
        yield return new WaitForSeconds(1f);

        character.animatorHandler.playAnimation(GPC.CAnim.Win);
    }
    #region propeties

    public CharacterBo Character
    {
        get
        {
            return characterBo;
        }
    }
    #endregion

    /// <summary>
    /// Clamps at zero, so a total of 4 updated by -6 becomes 0. The negative values come from the
    /// opponent's surprise outs.
    /// </summary>
    public void updateTotalScoreAndUi(int pScore)
    {
        totalScore += pScore;
        if (totalScore < 0)
        {
            totalScore = 0;
        }
        setScoreUi();

        playerConfidenceBar.setConfidence(characterBo.Confidence);
    }

    public TextMesh[] txtScore;

    /// <summary>
    /// Writes digits from right to left into txtScore and pads the leading slots with 0; with four
    /// slots, 37 shows as 0,0,3,7. The total must have no more digits than txtScore has entries.
    /// </summary>
    private void setScoreUi()
    {
        int tempScore = totalScore;
        if (tempScore == 0)
        {
            for (int i = 0; i < txtScore.Length; i++)
            {
                txtScore[i].text = "0";
            }
            return;
        }
        int digit = 0;
        int slotIndex = txtScore.Length - 1;
        while (tempScore != 0)
        {
            digit = tempScore % 10;
            tempScore /= 10;
            txtScore[slotIndex--].text = digit.ToString();
        }
        while (slotIndex >= 0)
        {
            txtScore[slotIndex--].text = "0";
        }
    }

    #region Members

    /// <summary>
    /// totalScore is the running match score. currentTurnScore collects attack runs, and
    /// currentTurnDamage collects outs from the opponent's defense items, until
    /// applyPlayerAttributesOnResult.
    /// </summary>
    protected int totalScore;
    protected int currentTurnScore;
    protected int currentTurnDamage;
    #endregion
    #region Properties
    public int CurrentScore
    {
        get
        {
            return this.currentTurnScore;
        }

        set
        {
            this.currentTurnScore = value;
        }
    }
    public int DamageReceived
    {
        get
        {
            return this.currentTurnDamage;
        }

        set
        {
            this.currentTurnDamage = value;
        }
    }
    public int TotalScore
    {
        get
        {
            return this.totalScore;
        }
    }
    /// <summary>
    /// Set by the opponent's surprise out and read in processResult to block this side's run and
    /// six animations.
    /// </summary>
    [HideInInspector]
    public bool isOut;
	private List<ResultDO> resultsList;
    #endregion
}
