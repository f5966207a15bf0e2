/*
 * Runs a three-card flip reward screen. On start the cards slide into place, and the player picks
 * one by clicking it or with the arrow keys and a center key. Picking rolls a weighted reward for
 * the picked card from firstCardFactor and for the two others from restCardFactor, then a category
 * from the matching per-type table. UpdateCard draws each reward on its card, card1Goods to
 * card3Goods record it, and all three cards are flipped. Claiming credits GameData and
 * PlayerConfig, advances AdventureLevelData.iCurrentLevel and loads the "Loading" scene. The
 * player can claim the picked card alone, or pay through AnyPaySDK, whose OnPaySuccess callback
 * credits all three.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class FanpaiPanel : MonoBehaviour
{
    /// <summary>
    /// Names the good types. A type roll is GetRandomIndex over firstCardFactor or restCardFactor,
    /// giving an index from 0 to 3 that AssignFisrtCard and AssignRestCard compare with the
    /// FlipCardGoods.FIRST_* values.
    /// </summary>
    public enum FIRST_GOOD_ID
    {
        LOLIPOP = 0,
        GOLDEGG,
        POWERUP,
        PET
    }

    /// <summary>
    /// Seven categories, matching the seven entries in each lolipop count table and each lolipop
    /// weight table, so a rolled category indexes the count table directly.
    /// </summary>
    public enum FIRST_LOLIPOP_CATEGORY_ID
    {
        LOLIPOP1 = 0,
        LOLIPOP2,
        LOLIPOP3,
        LOLIPOP4,
        LOLIPOP5,
        LOLIPOP6,
        LOLIPOP7
    }

    public enum FIRST_GOLDEGG_CATEGORY_ID
    {
        GOLDEGG1 = 0,
        GOLDEGG2,
        GOLDEGG3,
        GOLDEGG4,
        GOLDEGG5
    }

    /// <summary>
    /// Five names, but only firstPowerupFactor has five weights. secondPowerupFactor has four, so
    /// the rest cards can only roll indexes 0 to 3. The rolled index plus one is what reaches
    /// UpdateCard and powerlst.
    /// </summary>
    public enum FIRST_POWERUP_CATEGORY_ID
    {
        KAIJU_CHONGCI = 0,
        SIWANG_CHONGCI,
        EXTRABLOOD,
        CITIE,

        //新增血瓶
        XUEPING
    }

    /// <summary>
    /// Thirteen values starting at 1. The pet weight tables also have thirteen entries, and the
    /// 0-based index they roll is passed unchanged to PlayerConfig.GetPet and stored in petlst.
    /// </summary>
    public enum FIRST_PET_CATEGORY_ID
    {
        PET_MOGU = 1,
        PET_TUZI,
        PET_NIAONIAO,
        PET_MIAOMIAO,
        PET_DAISHU,
        PET_WOWO,
        PET_MAOMAO,
        PET_DAIDAI,
        PET_LILI,
        PET_GUAGUA,
        PET_MIEMIE,
        PET_QIE,
        PETSHAYU
    }

    /// <summary>
    /// Lolipop amounts for the picked card, indexed by the category rolled from firstLolipopFactor.
    /// secondLolipopCount below serves the two rest cards, indexed by secondLolipopFactor.
    /// </summary>
    public  int[] firstLolipopCount = new int[]{88, 188, 288, 488, 666, 777, 888};

    public int[] secondLolipopCount = new int[] {388, 488, 588, 688, 777, 888, 999};

    //机率
    public float[] firstLolipopFactor  = new float[]{0.09f, 0.09f, 0.09f, 0.08f, 0.05f, 0.05f, 0.05f};
    /// <summary>
    /// The weights need not sum to 1, because GetRandomIndex scales its roll by the table total.
    /// firstLolipopFactor totals 0.50, so each of the first three amounts comes up about 18% of the
    /// time. secondLolipopFactor totals 0.39, so each of its last three amounts comes up about 26%
    /// of the time.
    /// </summary>
    public float[] secondLolipopFactor = new float[]{0.01f, 0.01f, 0.01f, 0.06f, 0.10f, 0.10f, 0.10f};

    /// <summary>
    /// Gold egg amounts for the picked card; secondGoldEggCount serves the rest cards. Both are
    /// indexed by a five-entry weight table.
    /// </summary>
    public int[] firstGoldEggCount = new int[] {2, 5, 10, 20, 40};

    public int[] secondGoldEggCount = new int[] {5, 10, 20, 40, 60};

    //机率
    public  float[] firstGoldEggFactor = new float[]{0.05f, 0.04f, 0.03f, 0.02f, 0.01f};
    /// <summary>
    /// firstGoldEggFactor totals 0.15 and favours small amounts: 2 eggs about one third of the
    /// time, 40 eggs about 7%. secondGoldFactor totals 0.40 and gives 60 eggs a quarter of the
    /// time.
    /// </summary>
    public  float[] secondGoldFactor = new float[]{0.06f, 0.08f, 0.08f, 0.08f,0.10f};

    public int[] firstPowerupCount = new int[]{1, 1, 1, 1, 1};

    /// <summary>
    /// Equal weights, so each of the five powerups is equally likely for the picked card.
    /// </summary>
    public float[] firstPowerupFactor = {0.06f, 0.06f, 0.06f, 0.06f, 0.06f};

    /// <summary>
    /// Four equal weights: a rest-card powerup is uniform over indexes 0 to 3, which become
    /// subtypes 1 to 4.
    /// </summary>
    public  float[] secondPowerupFactor = {0.01f, 0.01f, 0.01f, 0.01f};

    //机率
    public float[] firstPetFactor = new float[]{0.06f, 0.06f, 0.06f, 0.06f, 0.04f, 0.04f, 0.04f, 0.04f, 0.02f, 0.02f, 0.02f, 0.02f, 0.02f};
    /// <summary>
    /// Only the first four weights are non-zero. A zero weight gives an empty interval in
    /// GetRandomIndex, so rest cards can only roll pet indexes 0 to 3.
    /// </summary>
    public float[] secondPetFactor = new float[]{0.04f, 0.04f, 0.04f, 0.04f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f};

    //总机率 0.5 0.15 0.3 0.05
    static float[] firstCardFactor = new float[]{0.5f, 0.15f, 0.3f, 0.05f};

    //总机率 0.39 0.40 0.05 0.16
    static float[] restCardFactor = new float[] {0.39f, 0.40f, 0.05f, 0.16F};
    /// <summary>
    /// Header sprite, switched to the claim title as soon as a card is picked.
    /// </summary>
    Transform title;

    /// <summary>
    /// Card transforms found by path in Awake. Their GameObject names ("Card1" to "Card3") are what
    /// the click and assignment code uses to tell the cards apart.
    /// </summary>
    Transform card1;
    Transform card2;
    Transform card3;

    /// <summary>
    /// lingquBtn claims the picked card only and stays hidden until the flip animation ends.
    /// lingquAllBtn starts the payment that claims all three cards.
    /// </summary>
    Transform lingquBtn;
    Transform lingquAllBtn;

    /// <summary>
    /// Kept disabled in Awake and enabled only after MoveCardToScene has started its HOTween slides
    /// and waited 0.3 s.
    /// </summary>
    TweenPosition cards1Move;
    TweenPosition cards2Move;
    TweenPosition cards3Move;

    /// <summary>
    /// Reward records, one per card. Each card gets exactly one roll, so only one of lolipop,
    /// goldegg, powerlst or petlst is filled, and the claim code tests each field with &gt; 0 or
    /// Count &gt; 0.
    /// </summary>
    FlipCardGoods card1Goods;
    FlipCardGoods card2Goods;
    FlipCardGoods card3Goods;

    /// <summary>
    /// True when UI Root's manualHeight is 1080. It selects ±500 instead of ±310 as the card x
    /// offsets in MoveCardToScene.
    /// </summary>
    bool bHDresolution = false;

    /// <summary>
    /// Focus ids stored in iCurrentFocusId: 1 to 3 are the cards, 4 is the single claim and 5 is
    /// the claim-all button. The direction codes below are the values SetFocus accepts.
    /// </summary>
    static int BTN_CARD1 = 1;
    static int BTN_CARD2 = 2;
    static int BTN_CARD3 = 3;
    static int BTN_LINGQU = 4;
    static int BTN_LINGQUALL = 5;
    static int LEFT_DIR = 1;
    static int RIGHT_DIR = 2;
    static int UP_DIR = 3;
    static int DOWN_DIR = 4;

    /// <summary>
    /// Control the guide hand points at. Start sets it to the middle card, and SetFocus changes it.
    /// </summary>
    int iCurrentFocusId = 1;

    Transform handFocus;
    Transform card1Particle;
    Transform card2Particle;
    Transform card3Particle;
    /// <summary>
    /// Which card was picked (1 to 3), taken from its name. It selects the particle effect to show
    /// and the goods OnLingquBtnClick credits. It stays 1 until a pick whose name matches.
    /// </summary>
    int iClickedCardId  = 1;

    GameObject confirmPanel;

    /// <summary>
    /// The two unpicked cards. OnCardClick sets this before starting AnimateCard, which reads it at
    /// once to build its tweens.
    /// </summary>
    GameObject[] restCards;

    /// <summary>
    /// Set by the first pick. It makes later picks return early, and it gates the keyboard path to
    /// both claim buttons.
    /// </summary>
    private bool bCardClicked = false;

    /// <summary>
    /// Stops OnLingquBtnClick from crediting twice.
    /// </summary>
    private bool bLingqued = false;

    void Awake()
    {

        // GameObject.Find returns null when nothing has this name, so the panel needs an active
        // "UI Root" with a UIRoot component.
        GameObject uiRoot = GameObject.Find("UI Root");
        if (uiRoot.GetComponent<UIRoot>().manualHeight == 1080)
        {
            bHDresolution = true;
        }
        else
        {
            bHDresolution = false;
        }

        // FindChild returns null for a missing path, so these names must match the panel's
        // hierarchy, or later calls on the result fail.
        title = transform.FindChild("title");
        card1 = transform.FindChild("Card Container/Card1");
        card2 = transform.FindChild("Card Container/Card2");
        card3 = transform.FindChild("Card Container/Card3");

        lingquBtn = transform.FindChild("Lingqu Btn");
        lingquAllBtn = transform.FindChild("Lingqu All Btn");

        card1Particle = card1.FindChild("fanpai_UI_fx");
        card2Particle = card2.FindChild("fanpai_UI_fx");
        card3Particle = card3.FindChild("fanpai_UI_fx");

        // Writes to sharedMaterial, so the render queue changes for every renderer using that
        // material, not only these three.
        card1Particle.FindChild("lizi_yuan").renderer.sharedMaterial.renderQueue = 3210;
        card2Particle.FindChild("lizi_yuan").renderer.sharedMaterial.renderQueue = 3210;
        card3Particle.FindChild("lizi_yuan").renderer.sharedMaterial.renderQueue = 3210;

        // Effects start hidden. AnimateCard turns on only the picked card's effect, at the end of
        // the flip.
        card1Particle.gameObject.SetActive(false);
        card2Particle.gameObject.SetActive(false);
        card3Particle.gameObject.SetActive(false);

        //设置点击
        UIEventListener.Get(card1.gameObject).onClick = OnCardClick;
        // The three cards share one handler, which tells them apart by GameObject name.
        UIEventListener.Get(card2.gameObject).onClick = OnCardClick;
        UIEventListener.Get(card3.gameObject).onClick = OnCardClick;
        UIEventListener.Get(lingquBtn.gameObject).onClick = OnLingquBtnClick;
        UIEventListener.Get(lingquAllBtn.gameObject).onClick = OnLingquAllBtnClick;

        //设置位移
        cards1Move = card1.GetComponent<TweenPosition>();
        cards2Move = card2.GetComponent<TweenPosition>();
        cards3Move = card3.GetComponent<TweenPosition>();

        // Disabled so these tweens do not move the cards before the slide-in runs.
        cards1Move.enabled = false;
        cards2Move.enabled = false;
        cards3Move.enabled = false;

        //设置数量
        card1Goods = new FlipCardGoods();
        card2Goods = new FlipCardGoods();
        card3Goods = new FlipCardGoods();

        // Plain numbering 1 to 3, the same order as card1 to card3.
        card1Goods.cardid = 1;
        card2Goods.cardid = 2;
        card3Goods.cardid = 3;

        // Shown again by AnimateCard after all three cards are turned.
        lingquBtn.gameObject.SetActive(false);
        handFocus = transform.FindChild("Guide Panel/Guide hand");
        // The claim-all button starts at whatever scale the panel gives it. AnimateCard later
        // tweens it to scale 1.
        lingquAllBtn.GetComponent<UISprite>().spriteName = "fanpai_lingqu_all_price";
    }

    /// <summary>
    /// MoveCardToScene runs until its first wait and then continues on later frames, while the hand
    /// is placed on the middle card now.
    /// </summary>
    void Start()
    {
        StartCoroutine(MoveCardToScene());
        iCurrentFocusId = BTN_CARD2;
        UpdatePos();
    }

    /// <summary>
    /// Only one key is handled per frame because of the else-if chain. UpdatePos also runs every
    /// frame, so the hand follows its target while the cards are still tweening.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            SetFocus(LEFT_DIR);
            UpdatePos();
        }

        else if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            SetFocus(RIGHT_DIR);
            UpdatePos();
        }

        else if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            SetFocus(UP_DIR);
            UpdatePos();
        }

        else if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            SetFocus(DOWN_DIR);
            UpdatePos();
        }

        else if (Input.GetKeyDown(GameState.DPAD_CENTER) || Input.GetKeyDown(GameState.DPAD_CENTER1) || Input.GetKeyDown(GameState.DPAD_CENTER2))
        {
            // One of three GameState key codes acts as the confirm key.
            OnConfirmButtonClick();
        }

        UpdatePos();
    }

    /// <summary>
    /// Cards wrap horizontally: from Card1, left goes to Card3; from Card3, right goes to Card1.
    /// From any card, up goes to the single claim and down to claim-all. From either button, only
    /// the opposite direction returns, and always to Card2. Other keys leave the focus unchanged.
    /// </summary>
    void SetFocus(int type)
    {
          if(iCurrentFocusId == BTN_CARD1) {
              if(type == LEFT_DIR) {
                  iCurrentFocusId = BTN_CARD3;
              }
              else if(type == RIGHT_DIR) {
                  iCurrentFocusId = BTN_CARD2;
              }
              else if(type == UP_DIR) {
                  iCurrentFocusId = BTN_LINGQU;
              }
              else if(type == DOWN_DIR) {
                  iCurrentFocusId = BTN_LINGQUALL;
              }
              return;
          }

          if(iCurrentFocusId == BTN_CARD2) {
              if(type == LEFT_DIR) {
                  iCurrentFocusId = BTN_CARD1;
              }
              else if(type == RIGHT_DIR) {
                  iCurrentFocusId = BTN_CARD3;
              }
             else if(type == UP_DIR) {
                  iCurrentFocusId = BTN_LINGQU;
              }
              else if(type == DOWN_DIR) {
                  iCurrentFocusId = BTN_LINGQUALL;
              }
              return;
          }
          if(iCurrentFocusId == BTN_CARD3) {
              if(type == LEFT_DIR) {
                  iCurrentFocusId = BTN_CARD2;
              }
              else if(type == RIGHT_DIR) {
                  iCurrentFocusId = BTN_CARD1;
              }
              else if(type == UP_DIR) {
                  iCurrentFocusId = BTN_LINGQU;
              }
              else if(type == DOWN_DIR) {
                  iCurrentFocusId = BTN_LINGQUALL;
              }
              return;
          }

          if(iCurrentFocusId == BTN_LINGQU) {
              if(type == DOWN_DIR) {
                  iCurrentFocusId = BTN_CARD2;
              }
              return;
          }

          if(iCurrentFocusId == BTN_LINGQUALL) {
              if(type == UP_DIR) {
                 iCurrentFocusId = BTN_CARD2;
              }
              return;
          }
    }

    /// <summary>
    /// Copies the world position of the focused control onto the guide hand. An id outside 1 to 5
    /// leaves the hand where it is.
    /// </summary>
    void UpdatePos()
    {
        if(iCurrentFocusId == BTN_LINGQU) {
            handFocus.position = lingquBtn.position;
        }
        else if(iCurrentFocusId == BTN_LINGQUALL) {
            handFocus.position = lingquAllBtn.position;
        }
        else if(iCurrentFocusId == BTN_CARD1) {
             handFocus.position = card1.position; 
        }
        else if(iCurrentFocusId == BTN_CARD2) {
             handFocus.position = card2.position; 
        }
        else if(iCurrentFocusId == BTN_CARD3) {
             handFocus.position = card3.position; 
        }
    }
    /// <summary>
    /// The claim buttons answer the confirm key only after a card is picked. On a card it forwards
    /// to OnCardClick, which itself ignores any pick after the first.
    /// </summary>
    void OnConfirmButtonClick() {
         if(iCurrentFocusId == BTN_LINGQU && bCardClicked) {
            OnLingquBtnClick(lingquBtn.gameObject); 
        }
        else if(iCurrentFocusId == BTN_LINGQUALL && bCardClicked) {
            OnLingquAllBtnClick(lingquAllBtn.gameObject);
        }
        else if(iCurrentFocusId == BTN_CARD1) {
             OnCardClick(card1.gameObject);
        }
        else if(iCurrentFocusId == BTN_CARD2) {
             OnCardClick(card2.gameObject);
        }
        else if(iCurrentFocusId == BTN_CARD3) {
            OnCardClick(card3.gameObject);
        }
    }

    /// <summary>
    /// After 0.5 s, slides the cards to x = -500/0/500 (or -310/0/310) over 0.4 s each. The delays
    /// are 0.2, 0.1 and 0 s, so Card3 starts first and Card1 last. The card-show sound plays when
    /// the tweens are created, and the TweenPosition components are enabled 0.3 s later.
    /// </summary>
    IEnumerator MoveCardToScene()
    {
        yield return new WaitForSeconds(0.5f);

        TweenParms TParam1 = new TweenParms();
        if (bHDresolution)
        {
            TParam1.Prop("localPosition", new Vector3(-500f, 0f, 0f)).Ease(EaseType.EaseOutExpo).Delay(0.2f);
        }
        else
        {
            TParam1.Prop("localPosition", new Vector3(-310f, 0f, 0f)).Ease(EaseType.EaseOutExpo).Delay(0.2f);
        }

        TweenParms TParam2 = new TweenParms();
        TParam2.Prop("localPosition", new Vector3(0f, 0f, 0f)).Ease(EaseType.EaseOutExpo).Delay(0.1f);

        TweenParms TParam3 = new TweenParms();
        if (bHDresolution)
        {
            TParam3.Prop("localPosition", new Vector3(500f, 0f, 0f)).Ease(EaseType.EaseOutExpo);
        }
        else
        {
            TParam3.Prop("localPosition", new Vector3(310f, 0f, 0f)).Ease(EaseType.EaseOutExpo);
        }

        HOTween.To(card1.transform, 0.4f, TParam1);
        HOTween.To(card2.transform, 0.4f, TParam2);
        HOTween.To(card3.transform, 0.4f, TParam3);

        SoundManager.PlayCardShowSound();

        yield return new WaitForSeconds(0.3f);

        cards3Move.enabled = true;
        cards2Move.enabled = true;
        cards1Move.enabled = true;
    }

    /// <summary>
    /// OnComplete callback of the first half of each flip. parms is the object[] given to
    /// OnComplete, with the card transform at index 0. Swapping back for front while the card is
    /// scaled to zero hides the change.
    /// </summary>
    public void ChangeCard(TweenEvent e)
    {
        if (e.parms != null)
        {
            Transform card = (Transform)((object[])e.parms)[0];

            card.FindChild("back").gameObject.SetActive(false);
            card.FindChild("front").gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// The order matters. The picked card is rolled from the first-card tables, then restCards is
    /// filled and rolled from the rest tables, and only then does AnimateCard start, because it
    /// reads restCards before its first wait.
    /// </summary>
    public void OnCardClick(GameObject btn)
    {
        if (bCardClicked)
            return;

        title.GetComponent<UISprite>().spriteName = "fanpai_title_lingqu";

        AssignFisrtCard(btn);

        //对其它两张牌随机
        restCards = GetRestCards(btn);
        AssignRestCard(restCards[0]);
        AssignRestCard(restCards[1]);

        StartCoroutine(AnimateCard(btn));

        bCardClicked = true;

        SoundManager.PlayCardturnSound();

        // Set after AnimateCard starts. The coroutine reads it only after its 0.5 s and 1 s waits,
        // so it already holds the new value by then.
        if (btn.name.Contains("Card1"))
        {
            iClickedCardId = 1;
        }
        else if(btn.name.Contains("Card2"))
        {
            iClickedCardId = 2;
        }
        else if (btn.name.Contains("Card3"))
        {
            iClickedCardId = 3;
        }

    }

    /// <summary>
    /// The picked card turns +180° (relative) while shrinking to zero over 0.3 s. ChangeCard then
    /// shows its front, and it turns -180° while growing back to scale 1, so its net rotation is
    /// unchanged. After 0.5 s the two rest cards do the same with ±90°. One second later the picked
    /// card's particles appear and both claim buttons are brought in.
    /// </summary>
    IEnumerator AnimateCard(GameObject btn)
    {
        TweenParms TParam = new TweenParms();
        TParam.Prop("localEulerAngles", new Vector3(0f, 180f, 0f), true).Prop("localScale",new Vector3(0f,0f,0f)).Ease(EaseType.EaseInOutBack, HOTween.defEasePeriod).OnComplete(ChangeCard, new object[] { btn.transform, true });

        TweenParms TParam1 = new TweenParms();
        TParam1.Prop("localEulerAngles", new Vector3(0f, -180f, 0f), true).Prop("localScale", new Vector3(1f, 1f, 1f)).Ease(EaseType.EaseInOutBack, HOTween.defEasePeriod);

        Sequence seq = new Sequence();
        seq.Append(HOTween.To(btn.transform, 0.3f, TParam));
        seq.Append(HOTween.To(btn.transform, 0.3f, TParam1));
        seq.Play();

        TweenParms TParam2 = new TweenParms();
        TParam2.Prop("localEulerAngles", new Vector3(0f, 90f, 0f), true).Prop("localScale", new Vector3(0f, 0f, 0f)).Ease(EaseType.EaseInOutBack, HOTween.defEasePeriod).OnComplete(ChangeCard, new object[] { restCards[0].transform, false });

        TweenParms TParam3 = new TweenParms();
        TParam3.Prop("localEulerAngles", new Vector3(0f, -90f, 0f), true).Prop("localScale", new Vector3(1f, 1f, 1f)).Ease(EaseType.EaseInOutBack, HOTween.defEasePeriod);

        TweenParms TParam4 = new TweenParms();
        TParam4.Prop("localEulerAngles", new Vector3(0f, 90f, 0f), true).Prop("localScale", new Vector3(0f, 0f, 0f)).Ease(EaseType.EaseInOutBack, HOTween.defEasePeriod).OnComplete(ChangeCard, new object[] { restCards[1].transform, false });

        TweenParms TParam5 = new TweenParms();
        TParam5.Prop("localEulerAngles", new Vector3(0f, -90f, 0f), true).Prop("localScale", new Vector3(1f, 1f, 1f)).Ease(EaseType.EaseInOutBack, HOTween.defEasePeriod);

        yield return new WaitForSeconds(0.5f);

        Sequence seq1 = new Sequence();
        Debug.Log("rest cards"+restCards[0]);
        seq1.Append(HOTween.To(restCards[0].transform, 0.3f, TParam2));
        seq1.Append(HOTween.To(restCards[0].transform, 0.3f, TParam3));
        seq1.Play();

        Sequence seq2 = new Sequence();
        seq2.Append(HOTween.To(restCards[1].transform, 0.3f, TParam4));
        seq2.Append(HOTween.To(restCards[1].transform, 0.3f, TParam5));
        seq2.Play();
        //翻牌

        yield return new WaitForSeconds(1f);

        if (iClickedCardId == 1)
        {
            card1Particle.gameObject.SetActive(true);
        }
        else if (iClickedCardId == 2)
        {
            card2Particle.gameObject.SetActive(true);
        }
        else if (iClickedCardId == 3)
        {
            card3Particle.gameObject.SetActive(true);
        }

        // Absolute target scale of 1 (the false flag), with an elastic ease, so the claim-all
        // button pops in over 0.6 s.
        TweenParms TParam11 = new TweenParms();
        TParam11.Prop("localScale", new Vector3(1f, 1f, 1f),false).Ease(EaseType.EaseOutElastic, HOTween.defEasePeriod);

        HOTween.To(lingquAllBtn.transform, 0.6f, TParam11);
        lingquBtn.gameObject.SetActive(true);

    }

    /// <summary>
    /// Returns the two cards other than the one given, in card-number order. The name test uses
    /// Contains. If no name matches, both entries stay null.
    /// </summary>
    GameObject[] GetRestCards(GameObject card)
    {
        GameObject[] otherCards = new GameObject[2];
        if (card.name.Contains("Card1"))
        {
            otherCards[0] = card2.gameObject;
            otherCards[1] = card3.gameObject;
        }
        else if (card.name.Contains("Card2"))
        {
            otherCards[0] = card1.gameObject;
            otherCards[1] = card3.gameObject;
        }
        else if (card.name.Contains("Card3"))
        {
            otherCards[0] = card1.gameObject;
            otherCards[1] = card2.gameObject;
        }

        return otherCards;
    }


    //对剩余两张牌随机
    void AssignRestCard(GameObject btn)
    {
        // Same two-stage roll as AssignFisrtCard, but uses restCardFactor and the second* tables.
        // Goods are stored only when the name equals "Card1" to "Card3" exactly; for any other
        // name the card face is still updated.
        int type = GetRandomIndex(restCardFactor);

        if (type == FlipCardGoods.FIRST_LOLIPOP)
        {
            //Lolipop随机
            int category = GetRandomIndex(secondLolipopFactor);
            int count = secondLolipopCount[category];

            Debug.Log("rest lolipop id count "+category+" "+count);
            UpdateCard(btn, type,-1,count);

            if (btn.name.Equals("Card1")){
                card1Goods.lolipop = count;     
            }
            else if( btn.name.Equals("Card2")){
               card2Goods.lolipop = count;     
            }
            else if (btn.name.Equals("Card3")){
               card3Goods.lolipop = count;     
            }
        }
        else if (type == FlipCardGoods.FIRST_GOLDEGG)
        {
            //GoldEgg
            int category = GetRandomIndex(secondGoldFactor);
            int count = secondGoldEggCount[category];
            Debug.Log("rest gold id count "+category+" "+count);
            UpdateCard(btn, type,-1, count);

            if (btn.name.Equals("Card1")){
                card1Goods.goldegg = count;     
            }
            else if( btn.name.Equals("Card2")){
               card2Goods.goldegg = count;     
            }
            else if (btn.name.Equals("Card3")){
               card3Goods.goldegg = count;     
            }
        }
        else if (type == FlipCardGoods.FIRST_POWERUP)
        {
            //powerup 随机
            int category = GetRandomIndex(secondPowerupFactor);

            Debug.Log("rest powerup type "+category);

            // The subtype is category + 1, so 1 to 4 here given the four rest weights. The card
            // shows a count of 1, and the same value is stored in powerlst.
            UpdateCard(btn, type,category+1,1);
            if (btn.name.Equals("Card1")){
                card1Goods.powerlst.Add(category+1);     
            }
            else if( btn.name.Equals("Card2")){
                card2Goods.powerlst.Add(category+1);     
            }
            else if (btn.name.Equals("Card3")){
                card3Goods.powerlst.Add(category+1);     
            }
        }
        else if (type == FlipCardGoods.FIRST_PET)
        {
            //pet随机
            int category = GetRandomIndex(secondPetFactor);

            Debug.Log("rest pet id " + category);

            // The pet index is passed through unchanged, so UpdateCard and the claim code both
            // look up the same PlayerConfig pet.
            UpdateCard(btn, type, category, 1);
            if (btn.name.Equals("Card1"))
            {
                card1Goods.petlst.Add(category);
            }
            else if (btn.name.Equals("Card2"))
            {
                card2Goods.petlst.Add(category);
            }
            else if (btn.name.Equals("Card3"))
            {
                card3Goods.petlst.Add(category);
            }
        }
    }

    //对第一张牌随机
    void AssignFisrtCard(GameObject btn)
    {
        // Example: firstCardFactor totals 1.0, so GetRandomIndex draws from 0.000 to 0.999. A draw
        // of 0.62 falls in the interval [0.50, 0.65) and gives type 1. Its category and amount
        // then come from the first* tables.
        int type = GetRandomIndex(firstCardFactor);
        if (type == FlipCardGoods.FIRST_LOLIPOP)
        {
            //Lolipop随机
            int category = GetRandomIndex(firstLolipopFactor);
            int count = firstLolipopCount[category];

            Debug.Log("first lolipop id count " + category + " " + count);
            UpdateCard(btn, type, -1, count);

            if (btn.name.Equals("Card1"))
            {
                card1Goods.lolipop = count;
            }
            else if (btn.name.Equals("Card2"))
            {
                card2Goods.lolipop = count;
            }
            else if (btn.name.Equals("Card3"))
            {
                card3Goods.lolipop = count;
            }
        }
        else if (type == FlipCardGoods.FIRST_GOLDEGG)
        {
            //GoldEgg
            int category = GetRandomIndex(firstGoldEggFactor);
            int count = firstGoldEggCount[category];
            Debug.Log("first goldegg id count " + category + " " + count);
            UpdateCard(btn, type, -1, count);

            if (btn.name.Equals("Card1"))
            {
                card1Goods.goldegg = count;
            }
            else if (btn.name.Equals("Card2"))
            {
                card2Goods.goldegg = count;
            }
            else if (btn.name.Equals("Card3"))
            {
                card3Goods.goldegg = count;
            }
        }
        else if (type == FlipCardGoods.FIRST_POWERUP)
        {
            //powerup 随机
            int category = GetRandomIndex(firstPowerupFactor);

            Debug.Log("first powerup type " + category);

            UpdateCard(btn, type, category + 1, 1);
            if (btn.name.Equals("Card1"))
            {
                card1Goods.powerlst.Add(category + 1);
            }
            else if (btn.name.Equals("Card2"))
            {
                card2Goods.powerlst.Add(category + 1);
            }
            else if (btn.name.Equals("Card3"))
            {
                card3Goods.powerlst.Add(category + 1);
            }
        }
        else if (type == FlipCardGoods.FIRST_PET)
        {
            //pet
            int category = GetRandomIndex(firstPetFactor);

            UpdateCard(btn, type, category, 1);

            Debug.Log("first pet id " + category);

            if (btn.name.Equals("Card1"))
            {
                card1Goods.petlst.Add(category);
            }
            else if (btn.name.Equals("Card2"))
            {
                card2Goods.petlst.Add(category);
            }
            else if (btn.name.Equals("Card3"))
            {
                card3Goods.petlst.Add(category);
            }
        }

    }

    //更新卡牌
    //=0:lolipop类
    //=1:goldegg类

    void UpdateCard(GameObject card, int type, int subtype, int count)
    {
        // Fills the card's front Icon, Name and Count children. subtype is -1 for lolipops and
        // gold eggs, which show count. For powerups it is compared with PowerupItem values. For
        // pets it is a PlayerConfig pet index.
        if (type == FlipCardGoods.FIRST_LOLIPOP)
        {
            card.transform.FindChild("front/Icon").GetComponent<UISprite>().spriteName = "fc_lolipop";
            card.transform.FindChild("front/Name").GetComponent<UILabel>().text = "棒棒糖";
            card.transform.FindChild("front/Count").GetComponent<UILabel>().text = count.ToString();
        }
        else if (type == FlipCardGoods.FIRST_GOLDEGG)
        {
            card.transform.FindChild("front/Icon").GetComponent<UISprite>().spriteName = "fc_goldegg";
            card.transform.FindChild("front/Name").GetComponent<UILabel>().text = "金蛋";
            card.transform.FindChild("front/Count").GetComponent<UILabel>().text = count.ToString();
        }
        else if (type == FlipCardGoods.FIRST_POWERUP)
        {
            // Both strings stay empty if subtype matches none of the five PowerupItem values,
            // leaving a blank icon and name.
            string str = string.Empty;
            string spriteName = string.Empty;
            
            if (subtype == (int)PowerupItem.PROTECT)
            {
                str = "开局冲刺";
                spriteName = "fc_kaiju";
            }
            else if (subtype == (int)PowerupItem.CHONGCI)
            {
                str = "死亡冲刺";
                spriteName = "fc_end_chongci";
            }
            else if (subtype == (int)PowerupItem.EXTRABLOOD)
            {
                str = "额外血量";
                spriteName = "fc_extrablood";
            }
            else if (subtype == (int)PowerupItem.CITIE)
            {
                str = "磁铁";
                spriteName = "fc_citie";
            }
            else if (subtype == (int)PowerupItem.XUEPING)
            {
                str = "血瓶";
                spriteName = "fc_xueping";
            }
            card.transform.FindChild("front/Icon").GetComponent<UISprite>().spriteName = spriteName;
            card.transform.FindChild("front/Name").GetComponent<UILabel>().text = str;
            card.transform.FindChild("front/Count").GetComponent<UILabel>().text = "1";
        }
        else if (type == FlipCardGoods.FIRST_PET)
        {
            // The pet icon sprite is "fc_" followed by the pet's imagename, and the label uses its
            // displayName.
            PetAttribute pa = PlayerConfig.GetPet(subtype);
           card.transform.FindChild("front/Icon").GetComponent<UISprite>().spriteName = "fc_" + pa.imagename;
           card.transform.FindChild("front/Name").GetComponent<UILabel>().text = pa.displayName;
           card.transform.FindChild("front/Count").GetComponent<UILabel>().text = "1";
        }
    }

    /// <summary>
    /// Credits only the picked card's goods. Powerups are looked up by powerlst[0] and saved with
    /// count + 1. A locked pet is unlocked at level 1; an unlocked pet gains one level, unless it
    /// is already at maxLevel.
    /// </summary>
    public void OnLingquBtnClick(GameObject btn)
    {
        if (bLingqued)
            return;
        bLingqued = true;

        SoundManager.PlaySfxClickButton();

        if (iClickedCardId==1) {
            if (card1Goods.lolipop > 0)
            {
                GameData.LolipopNum += card1Goods.lolipop;
            }

            if (card1Goods.goldegg > 0)
            {
                GameData.GoldEggNum += card1Goods.goldegg;
            }

            if (card1Goods.powerlst.Count > 0)
            {
                PowerupItemAttribute pa = PlayerConfig.GetPowerupItem(card1Goods.powerlst[0]);
                int count = pa.count + 1;
                PlayerConfig.UpdatePowerupItem(pa.id, count);
            }

            if (card1Goods.petlst.Count > 0)
            {
                PetAttribute pa = PlayerConfig.GetPet(card1Goods.petlst[0]);

                // isLocked and level are set on the object GetPet returned, before GetPetAttribute
                // is called with the new level.
                if (pa.isLocked)
                {
                    pa.isLocked = false;
                    pa.level = 1;
                    PlayerConfig.GetPetAttribute(card1Goods.petlst[0], 1);
                }
                else
                {
                    if (pa.level < pa.maxLevel)
                    {
                        pa.level++;
                        PlayerConfig.GetPetAttribute(card1Goods.petlst[0], pa.level);
                    }
                }
            }
        }
        else if (iClickedCardId==2) {
            if (card2Goods.lolipop > 0)
            {
                GameData.LolipopNum += card2Goods.lolipop;
            }

            if (card2Goods.goldegg > 0)
            {
                GameData.GoldEggNum += card2Goods.goldegg;
            }

            if (card2Goods.powerlst.Count > 0)
            {
                PowerupItemAttribute pa = PlayerConfig.GetPowerupItem(card2Goods.powerlst[0]);
                int count = pa.count + 1;
                PlayerConfig.UpdatePowerupItem(pa.id, count);
            }

            if (card2Goods.petlst.Count > 0)
            {
                PetAttribute pa = PlayerConfig.GetPet(card2Goods.petlst[0]);

                if (pa.isLocked)
                {
                    pa.isLocked = false;
                    pa.level = 1;
                    PlayerConfig.GetPetAttribute(card2Goods.petlst[0], 1);
                }
                else
                {
                    if (pa.level < pa.maxLevel)
                    {
                        pa.level++;
                        PlayerConfig.GetPetAttribute(card2Goods.petlst[0], pa.level);
                    }
                }
            }
        }
        else if (iClickedCardId==3) {
            if (card3Goods.lolipop > 0)
            {
                GameData.LolipopNum += card3Goods.lolipop;
            }

            if (card3Goods.goldegg > 0)
            {
                GameData.GoldEggNum += card3Goods.goldegg;
            }

            if (card3Goods.powerlst.Count > 0)
            {
                PowerupItemAttribute pa = PlayerConfig.GetPowerupItem(card3Goods.powerlst[0]);
                int count = pa.count + 1;
                PlayerConfig.UpdatePowerupItem(pa.id, count);
            }

            if (card3Goods.petlst.Count > 0)
            {
                PetAttribute pa = PlayerConfig.GetPet(card3Goods.petlst[0]);

                if (pa.isLocked)
                {
                    pa.isLocked = false;
                    pa.level = 1;
                    PlayerConfig.GetPetAttribute(card3Goods.petlst[0], 1);
                }
                else
                {
                    if (pa.level < pa.maxLevel)
                    {
                        pa.level++;
                        PlayerConfig.GetPetAttribute(card3Goods.petlst[0], pa.level);
                    }
                }
            }
        }

        // Example: with MaxGuanka 10 and iCurrentLevel 4, the level becomes 5, and if
        // iCurrentMaxGuanka was 4 it is raised to 5 and saved. With iCurrentLevel 10 the increment
        // gives 11, which is clamped back to 10 with nothing saved.
        PlayerConfig.SavePetConfig();
        int maxBarrier = GameData.MaxGuanka;
        int levelTemp = ++AdventureLevelData.iCurrentLevel;
        if (levelTemp > maxBarrier)
        {
            AdventureLevelData.iCurrentLevel = maxBarrier;
        }
        else
        {
           if (GameData.iCurrentMaxGuanka < levelTemp)
           {
               GameData.iCurrentMaxGuanka = levelTemp;
               GameData.SavePlayerInfo();
            }
        }

        StartCoroutine(GotoGuanKaMap());
    }

    /// <summary>
    /// Waits 0.3 s first. Application.LoadLevel takes effect after the current frame, so
    /// preloadLevelName set on the next line is already in place when the Loading scene starts.
    /// </summary>
    IEnumerator GotoGuanKaMap()
    {
        yield return new WaitForSeconds(0.3f);
		Application.LoadLevel("Loading");
        GameState.preloadLevelName = "NewGuanka";
        Destroy(this.gameObject);
    }

    /// <summary>
    /// Payment callback, named in the path string that OnLingquAllBtnClick passes to Pay. It acts
    /// only when the id contains "121", the suffix that method appends. It credits all three cards'
    /// goods the same way OnLingquBtnClick credits one. Unlocking a pet here also adds one to the
    /// collect-pets achievement, which the single claim does not do.
    /// </summary>
    void OnPaySuccess(string id)
    {
        if (id.Contains("121"))
        {
            if (card1Goods.lolipop > 0)
            {
                GameData.LolipopNum += card1Goods.lolipop;
            }

            if (card1Goods.goldegg > 0)
            {
                GameData.GoldEggNum += card1Goods.goldegg;
            }

            if (card1Goods.powerlst.Count > 0)
            {
                PowerupItemAttribute pa = PlayerConfig.GetPowerupItem(card1Goods.powerlst[0]);
                Debug.Log("card1 power type " + pa.id);

                int count = pa.count + 1;
                PlayerConfig.UpdatePowerupItem(pa.id, count);
            }

            if (card1Goods.petlst.Count > 0)
            {
                PetAttribute pa = PlayerConfig.GetPet(card1Goods.petlst[0]);

                if (pa.isLocked)
                {
                    pa.isLocked = false;
                    pa.level = 1;
                    PlayerConfig.GetPetAttribute(card1Goods.petlst[0], 1);

                    // Counts only newly unlocked pets; a pet that only levels up leaves the
                    // achievement count unchanged.
                    AchievementsAttribute achieve = AchievementsConfig.GetAchievement(AchievementsAttribute.ACH_COLLECT_PETS);
                    achieve.currentCount++;
                    achieve.SaveAttribute();
                }
                else
                {
                    if (pa.level < pa.maxLevel)
                    {
                        pa.level++;
                        PlayerConfig.GetPetAttribute(card1Goods.petlst[0], pa.level);
                    }
                }
            }

            if (card2Goods.lolipop > 0)
            {
                GameData.LolipopNum += card2Goods.lolipop;
            }

            if (card2Goods.goldegg > 0)
            {
                GameData.GoldEggNum += card2Goods.goldegg;
            }

            if (card2Goods.powerlst.Count > 0)
            {
                PowerupItemAttribute pa = PlayerConfig.GetPowerupItem(card2Goods.powerlst[0]);
                Debug.Log("card2 power type " + pa.id);

                int count = pa.count + 1;
                PlayerConfig.UpdatePowerupItem(pa.id, count);
            }

            if (card2Goods.petlst.Count > 0)
            {
                PetAttribute pa = PlayerConfig.GetPet(card2Goods.petlst[0]);

                if (pa.isLocked)
                {
                    pa.isLocked = false;
                    pa.level = 1;
                    PlayerConfig.GetPetAttribute(card2Goods.petlst[0], 1);

                    AchievementsAttribute achieve = AchievementsConfig.GetAchievement(AchievementsAttribute.ACH_COLLECT_PETS);
                    achieve.currentCount++;
                    achieve.SaveAttribute();
                }
                else
                {
                    if (pa.level < pa.maxLevel)
                    {
                        pa.level++;
                        PlayerConfig.GetPetAttribute(card2Goods.petlst[0], pa.level);
                    }
                }
            }

            if (card3Goods.lolipop > 0)
            {
                GameData.LolipopNum += card3Goods.lolipop;
            }

            if (card3Goods.goldegg > 0)
            {
                GameData.GoldEggNum += card3Goods.goldegg;
            }

            if (card3Goods.powerlst.Count > 0)
            {
                PowerupItemAttribute pa = PlayerConfig.GetPowerupItem(card3Goods.powerlst[0]);
                Debug.Log("card3 power type " + pa.id);

                int count = pa.count + 1;
                PlayerConfig.UpdatePowerupItem(pa.id, count);
            }

            if (card3Goods.petlst.Count > 0)
            {
                PetAttribute pa = PlayerConfig.GetPet(card3Goods.petlst[0]);

                if (pa.isLocked)
                {
                    pa.isLocked = false;
                    pa.level = 1;
                    PlayerConfig.GetPetAttribute(card3Goods.petlst[0], 1);

                   
                    AchievementsAttribute achieve = AchievementsConfig.GetAchievement(AchievementsAttribute.ACH_COLLECT_PETS);
                    achieve.currentCount++;
                    achieve.SaveAttribute();
                }
                else
                {
                    if (pa.level < pa.maxLevel)
                    {
                        pa.level++;
                        PlayerConfig.GetPetAttribute(card3Goods.petlst[0], pa.level);
                    }
                }
            }

            // Same save and level step as the single claim, followed by the same delayed scene
            // change.
            PlayerConfig.SavePetConfig();
            int maxBarrier = GameData.MaxGuanka;
            int levelTemp = ++AdventureLevelData.iCurrentLevel;
            if (levelTemp > maxBarrier)
            {
                AdventureLevelData.iCurrentLevel = maxBarrier;
            }
            else
            {
                if (GameData.iCurrentMaxGuanka < levelTemp)
                {
                    GameData.iCurrentMaxGuanka = levelTemp;
                    GameData.SavePlayerInfo();
                }
            }
            StartCoroutine(GotoGuanKaMap());
        }
    }
    /// <summary>
    /// Unlike the single claim, there is no bCardClicked or bLingqued test here. The keyboard path
    /// checks bCardClicked before calling it.
    /// </summary>
    public void OnLingquAllBtnClick(GameObject btn)
    {
        SoundManager.PlaySfxClickButton();

        // Names this panel's clone under UI Root and the method OnPaySuccess, with "121" appended
        // below. Renaming the instantiated object or that method would break the match.
        string callbackObjectPath = "UI Root/Fanpai Panel(Clone)|OnPaySuccess|";
        AnyPaySDK.ProductName name = AnyPaySDK.ProductName.LinquAll;
        GameObject uiRoot = GameObject.Find("UI Root");

        AnyPaySDK.PayToolkit.GetInstance().Pay(name, callbackObjectPath + "121", string.Empty);
    }

    /// <summary>
    /// Weighted pick. The table total times 1000 is truncated to an int, a whole number of
    /// thousandths is drawn below it, and the first entry whose cumulative interval [sum before,
    /// sum through it) holds the draw wins. Example with secondPetFactor: a total of 0.16 allows
    /// draws up to about 0.159, so a draw of 0.05 lands in [0.04, 0.08) and returns 1. Zero weights
    /// have empty intervals, and 0 is returned if no interval matches.
    /// </summary>
    static int GetRandomIndex(float[] prob)
    {
        int index = 0;
        int allDiv = (int)(Sum(prob, prob.Length) * 1000);
        float random = UnityEngine.Random.Range(0, allDiv) / 1000f;
        for (int i = 0; i < prob.Length; i++)
        {

            float sumFront = Sum(prob, i);
            float sum = Sum(prob, i + 1);

            if (random >= sumFront && random < sum)
            {
                index = i;
                break;
            }

        }
        return index;
    }

    /// <summary>
    /// Adds the first index entries, so index 0 gives 0 and index == value.Length gives the whole
    /// total. GetRandomIndex calls it once for the total and twice per candidate entry.
    /// </summary>
    public static float Sum(float[] value, int index)
    {
        float result = 0f;
        for (int i = 0; i < index; i++)
        {
            result += value[i];
        }
        return result;
    }
}
