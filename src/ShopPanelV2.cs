/*
 * A shop panel for keyboard or D-pad input, with four tabs: three sell lolipops, energy and
 * powerups for in-game currency, and the gold-egg tab buys gold eggs through AnyPaySDK. Two draw
 * buttons run GachaConfig.Gacha. Awake finds every button under fixed child paths and sends all
 * clicks to OnButtonClick. Each frame, Update turns arrow keys into moves of iCurrentFocusId
 * through SetFocus, puts handFocus on the focused button with UpdatePos, and sends confirm keys
 * through OnConfirmClick to the same click handler a pointer click uses. Purchases change GameData
 * counters and achievement and daily-task counters, then refresh the top bar.
 */
using UnityEngine;

public class ShopPanelV2 : UIBasePanel
{
    /// <summary>
    /// Direction codes passed to SetFocus; they are only compared with each other, so the values
    /// just need to be distinct.
    /// </summary>
    int LEFT_DIR  = 1;
    int RIGHT_DIR = 2;
    int UP_DIR    = 3;
    int DOWN_DIR  = 4;
	
	private Transform topBar;
	private Transform lolipopBar;
	private Transform goldeggBar;
	private Transform energyBar;
	
	/// <summary>
	/// Tab buttons and their content panels; UpdateTabButtons shows exactly one panel for tabs 1 to
	/// 4.
	/// </summary>
	private Transform lolipopTabBtn;
	private Transform goldeggTabBtn;
	private Transform energyTabBtn;
	private Transform powerupTabBtn;
	private Transform lolipopPanel;
	private Transform goldeggPanel;
	private Transform energyPanel;
	private Transform powerupPanel;
	private Transform backBtn;
		
	/// <summary>
	/// Active tab: 1 lolipop, 2 gold egg, 3 energy, 4 powerup. SetFocus reads it to pick which item
	/// row to enter, so it must match the panel that is shown.
	/// </summary>
	private int iCurrentTab;
	// lolipop
	private Transform lolipopbuyBtn1;
	private Transform lolipopbuyBtn2;
	private Transform lolipopbuyBtn3;
	private Transform lolipopbuyBtn4;
	// goldegg
	private Transform goldeggbuyBtn1;
	private Transform goldeggbuyBtn2;
	private Transform goldeggbuyBtn3;
	private Transform goldeggbuyBtn4;
	// energy
	private Transform energybuyBtn1;
	private Transform energybuyBtn2;
	private Transform energybuyBtn3;
	private Transform energybuyBtn4;
	// powerup
	private Transform powerupbuyBtn1;
	private Transform powerupbuyBtn2;
	private Transform powerupbuyBtn3;
	
	/// <summary>
	/// The single draw and ten-draw buttons, shared by all tabs and reachable from the bottom of
	/// every item row.
	/// </summary>
	private Transform choujiangBtn;
	private Transform choujiang10Btn;
	
	/// <summary>
	/// Focus ids for the back button, tab buttons and draw buttons. The values are only used as
	/// distinct keys in SetFocus, UpdatePos and OnConfirmClick.
	/// </summary>
	private static int BTN_BACK        = 1;
	private static int BTN_LOLIPOP     = 2;
	private static int BTN_GOLD        = 3;
	private static int BTN_ENERGY      = 4;
	private static int BTN_POWERUP     = 5;
	private static int BTN_10CHOUJIANG = 6;
	private static int BTN_CHOUJIANG   = 7;
	
	/// <summary>
	/// Focus ids for the buy buttons. In each group the highest id maps to the rightmost button
	/// (buyBtn4, or powerupbuyBtn3 for powerups) in UpdatePos and OnConfirmClick.
	/// </summary>
	private static int BTN_LOLIPOP50   = 8;
	private static int BTN_LOLIPOP90   = 9;
	private static int BTN_LOLIPOP160  = 10;
	private static int BTN_LOLIPOP300  = 11;
	private static int BTN_GOLD6       = 12;
	private static int BTN_GOLD12      = 13;
	private static int BTN_GOLD18      = 14;
	private static int BTN_GOLD28      = 15;
	private static int BTN_ENERGY5     = 16;
	private static int BTN_ENERGY10    = 17;
	private static int BTN_ENERGY20    = 18;
	private static int BTN_ENERGY38    = 19;
	private static int BTN_POWERUP_KAIJU  = 20;
	private static int BTN_POWERUP_END    = 21;
	private static int BTN_POWERUP_EXTRA  = 22;
	
	/// <summary>
	/// Focused element, one of the BTN_ ids; it starts at BTN_BACK in Start and changes only in
	/// SetFocus.
	/// </summary>
	private int iCurrentFocusId;
    /// <summary>
    /// While non-null, Update ignores navigation, just as it does while tipPopup is set.
    /// </summary>
    private GameObject rewardGo;

    /// <summary>
    /// Finds every button by its hierarchy path and hooks the click listener. Transform.Find
    /// returns null for a missing path, so a renamed child throws here when its gameObject is read.
    /// The paths and the button names are the contract that OnButtonClick relies on.
    /// </summary>
    void Awake()
	{
		base.Awake();
		
		// The back button is hooked before the other lookups.
		backBtn = this.transform.Find("Back Button");
        UIEventListener.Get(backBtn.gameObject).onClick = OnButtonClick;
		
		lolipopTabBtn = this.transform.Find("Tab Button Group/Lolipop Button");
		goldeggTabBtn = this.transform.Find("Tab Button Group/Goldegg Button");
		energyTabBtn  = this.transform.Find("Tab Button Group/Energy Button");
		powerupTabBtn = this.transform.Find("Tab Button Group/Powerup Button");
		
		lolipopPanel  = this.transform.Find("Lolipop Tab");
		goldeggPanel  = this.transform.Find("Goldegg Tab");
		energyPanel   = this.transform.Find("Energy Tab");
		powerupPanel  = this.transform.Find("Powerup Tab");
		
		// Buy buttons are searched under their own tab panel, so each panel has to be found first.
		lolipopbuyBtn1 = lolipopPanel.Find("Item 0/Buy Button Lolipop0");
		lolipopbuyBtn2 = lolipopPanel.Find("Item 1/Buy Button Lolipop1");
		lolipopbuyBtn3 = lolipopPanel.Find("Item 2/Buy Button Lolipop2");
		lolipopbuyBtn4 = lolipopPanel.Find("Item 3/Buy Button Lolipop3");
		
		goldeggbuyBtn1 = goldeggPanel.Find("Item 0/Buy Button Gold0");
		goldeggbuyBtn2 = goldeggPanel.Find("Item 1/Buy Button Gold1");
		goldeggbuyBtn3 = goldeggPanel.Find("Item 2/Buy Button Gold2");
		goldeggbuyBtn4 = goldeggPanel.Find("Item 3/Buy Button Gold3");
		
		energybuyBtn1 = energyPanel.Find("Item 0/Buy Button Energy0");
		energybuyBtn2 = energyPanel.Find("Item 1/Buy Button Energy1");
		energybuyBtn3 = energyPanel.Find("Item 2/Buy Button Energy2");
		energybuyBtn4 = energyPanel.Find("Item 3/Buy Button Energy3");
		
		powerupbuyBtn1 = powerupPanel.Find("Item 0/Buy Button Powerup0");
		powerupbuyBtn2 = powerupPanel.Find("Item 1/Buy Button Powerup1");
		powerupbuyBtn3 = powerupPanel.Find("Item 2/Buy Button Powerup2");

		// The draw buttons sit directly under this panel, outside every tab, so they stay visible
		// whichever tab is active.
		choujiangBtn   = this.transform.Find("Choujiang");
        choujiang10Btn = this.transform.Find("Choujiang10");
		
        UIEventListener.Get(lolipopTabBtn.gameObject).onClick = OnButtonClick;
        UIEventListener.Get(goldeggTabBtn.gameObject).onClick = OnButtonClick;
        UIEventListener.Get(energyTabBtn.gameObject).onClick = OnButtonClick;
        UIEventListener.Get(powerupTabBtn.gameObject).onClick = OnButtonClick;
		
		UIEventListener.Get(lolipopbuyBtn1.gameObject).onClick = OnButtonClick;
		UIEventListener.Get(lolipopbuyBtn2.gameObject).onClick = OnButtonClick;
		UIEventListener.Get(lolipopbuyBtn3.gameObject).onClick = OnButtonClick;
		UIEventListener.Get(lolipopbuyBtn4.gameObject).onClick = OnButtonClick;
		
		UIEventListener.Get(goldeggbuyBtn1.gameObject).onClick = OnButtonClick;
		UIEventListener.Get(goldeggbuyBtn2.gameObject).onClick = OnButtonClick;
		UIEventListener.Get(goldeggbuyBtn3.gameObject).onClick = OnButtonClick;
		UIEventListener.Get(goldeggbuyBtn4.gameObject).onClick = OnButtonClick;

		UIEventListener.Get(energybuyBtn1.gameObject).onClick = OnButtonClick;
		UIEventListener.Get(energybuyBtn2.gameObject).onClick = OnButtonClick;
		UIEventListener.Get(energybuyBtn3.gameObject).onClick = OnButtonClick;
		UIEventListener.Get(energybuyBtn4.gameObject).onClick = OnButtonClick;
		
		UIEventListener.Get(powerupbuyBtn1.gameObject).onClick = OnButtonClick;
		UIEventListener.Get(powerupbuyBtn2.gameObject).onClick = OnButtonClick;
		UIEventListener.Get(powerupbuyBtn3.gameObject).onClick = OnButtonClick;
		
		UIEventListener.Get(choujiangBtn.gameObject).onClick = OnButtonClick;
		UIEventListener.Get(choujiang10Btn.gameObject).onClick = OnButtonClick;
		
		// Opens on the lolipop tab. SetPanel can override this afterwards, because Awake runs
		// first.
		ResetPanel(1);
	}
	
	/// <summary>
	/// Runs after Awake, so handFocus starts on the back button once all button references exist.
	/// </summary>
	void Start()
	{
		iCurrentFocusId = BTN_BACK;
		UpdatePos(iCurrentFocusId);		
	}

    /// <summary>
    /// Refreshes the top bar each time the panel is shown.
    /// </summary>
    void OnEnable()
    {
        UpdateTopbar();
    }

    /// <summary>
    /// Deactivating the panel destroys it. The draw handlers call SetActive(false), so after a draw
    /// this panel is gone and needs a new instance to show again.
    /// </summary>
    void OnDisable()
    {
        Destroy(this.gameObject);
    }
	
	/// <summary>
	/// Frame input loop. At most one arrow, confirm or escape action is handled per frame, in the
	/// order the checks appear.
	/// </summary>
	void Update()
	{	
		// While a tip popup or reward object exists, only the close keys are read and navigation
		// is blocked. Any confirm key or Escape destroys tipPopup.
		if (tipPopup != null || rewardGo != null)
		{
			if (Input.GetKeyDown(GameState.DPAD_CENTER) || Input.GetKeyDown(GameState.DPAD_CENTER1) ||
				Input.GetKeyDown(GameState.DPAD_CENTER2) || Input.GetKeyDown(KeyCode.Escape))
			{
				Destroy(tipPopup);
			}
			return;
		}

        // Each arrow key first moves the focus id and then moves the hand to the new target.
        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
			SetFocus(LEFT_DIR);
			UpdatePos(iCurrentFocusId);			
        }
        else if (Input.GetKeyDown(KeyCode.RightArrow))
        {
			SetFocus(RIGHT_DIR);
			UpdatePos(iCurrentFocusId);			
        }
        else if (Input.GetKeyDown(KeyCode.UpArrow))
        {
			SetFocus(UP_DIR);
			UpdatePos(iCurrentFocusId);			
        }
        else if (Input.GetKeyDown(KeyCode.DownArrow))
        {
			SetFocus(DOWN_DIR);
			UpdatePos(iCurrentFocusId);			
        }
        else if (Input.GetKeyDown(GameState.DPAD_CENTER) || Input.GetKeyDown(GameState.DPAD_CENTER1) ||
					Input.GetKeyDown(GameState.DPAD_CENTER2))
        {
			// Confirm acts on whatever is focused, exactly as if that button had been clicked.
			OnConfirmClick();
        }
        else if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape behaves like clicking Back whatever the focus is.
            OnButtonClick(backBtn.gameObject);
        }
		// Repositions the hand every frame that gets past the popup check, including after a
		// confirm or a tab switch.
		UpdatePos(iCurrentFocusId);		
	}
  
    /// <summary>
    /// Hand-written focus graph. The back button sits above a column of tab buttons, the active
    /// tab's item row sits to their left, and the two draw buttons sit below. Any direction with no
    /// branch leaves the focus unchanged. Moving focus onto a tab button does not switch tabs; only
    /// confirming it does. For example, from BTN_GOLD with iCurrentTab 3, LEFT goes to
    /// BTN_ENERGY38, the rightmost energy button.
    /// </summary>
    private void SetFocus(int dir)
    {
		// From Back, either Down or Left enters the tab column at its top; Up and Right do
		// nothing.
		if (iCurrentFocusId == BTN_BACK)
        {
            if (dir == DOWN_DIR || dir == LEFT_DIR)
            {
				iCurrentFocusId = BTN_LOLIPOP;
			}
		}
        else if (iCurrentFocusId == BTN_LOLIPOP)
        {
            if (dir == UP_DIR)
            {
				iCurrentFocusId = BTN_BACK;
			}
			else if (dir == DOWN_DIR)
			{
				iCurrentFocusId = BTN_GOLD;
			}
			else if (dir == LEFT_DIR)
			{
				// Left from any tab button enters the row of the active tab, not of the tab that
				// is focused. If iCurrentTab is outside 1 to 4, focus stays put.
				if (iCurrentTab == 1)
				{
					iCurrentFocusId = BTN_LOLIPOP300;
				}
				else if (iCurrentTab == 2)
				{
					iCurrentFocusId = BTN_GOLD28;
				}
				else if (iCurrentTab == 3)
				{
					iCurrentFocusId = BTN_ENERGY38;
				}
				else if (iCurrentTab == 4)
				{
					iCurrentFocusId = BTN_POWERUP_EXTRA;
				}
			}
		}
        else if (iCurrentFocusId == BTN_LOLIPOP300)
        {
            // In each item row, Left and Right step between neighbours, and Right from the
            // rightmost item returns to a tab button. Down from the rightmost item goes to the
            // ten-draw button; Down from any other item goes to the single draw.
            if (dir == LEFT_DIR)
			{
				iCurrentFocusId = BTN_LOLIPOP160;
			}
			else if (dir == RIGHT_DIR)
			{
				iCurrentFocusId = BTN_LOLIPOP;
			}
			else if (dir == DOWN_DIR)
			{
				iCurrentFocusId = BTN_10CHOUJIANG;
			}
			else if (dir == UP_DIR)
			{
				iCurrentFocusId = BTN_BACK;
			}
		}
        else if (iCurrentFocusId == BTN_LOLIPOP160)
        {
            if (dir == LEFT_DIR)
			{
				iCurrentFocusId = BTN_LOLIPOP90;
			}
			else if (dir == RIGHT_DIR)
			{
				iCurrentFocusId = BTN_LOLIPOP300;
			}
			else if (dir == DOWN_DIR)
			{
				iCurrentFocusId = BTN_CHOUJIANG;
			}
			else if (dir == UP_DIR)
			{
				iCurrentFocusId = BTN_BACK;
			}
		}
        else if (iCurrentFocusId == BTN_LOLIPOP90)
        {
            if (dir == LEFT_DIR)
            {
				iCurrentFocusId = BTN_LOLIPOP50;
			}
			else if (dir == RIGHT_DIR)
			{
				iCurrentFocusId = BTN_LOLIPOP160;
			}
			else if (dir == DOWN_DIR)
			{
				iCurrentFocusId = BTN_CHOUJIANG;
			}
			else if (dir == UP_DIR)
			{
				iCurrentFocusId = BTN_BACK;
			}
		}
        else if (iCurrentFocusId == BTN_LOLIPOP50)
        {
			// The leftmost item has no Left branch, so focus stops at the row's left edge.
			if (dir == RIGHT_DIR)
			{
				iCurrentFocusId = BTN_LOLIPOP90;
			}
			else if (dir == DOWN_DIR)
			{
				iCurrentFocusId = BTN_CHOUJIANG;
			}
			else if (dir == UP_DIR)
			{
				iCurrentFocusId = BTN_BACK;
			}
		}
        else if (iCurrentFocusId == BTN_GOLD)
        {
            // Up from an item in a row always goes to the tab button above that row's own tab; for
            // gold-egg items this is the lolipop tab button.
            if (dir == DOWN_DIR)
			{
				iCurrentFocusId = BTN_ENERGY;
			}
			else if (dir == UP_DIR)
			{
				iCurrentFocusId = BTN_LOLIPOP;
			}
			else if (dir == LEFT_DIR)
			{
				if (iCurrentTab == 1)
				{
					iCurrentFocusId = BTN_LOLIPOP300;
				}
				else if (iCurrentTab == 2)
				{
					iCurrentFocusId = BTN_GOLD28;
				}
				else if (iCurrentTab == 3)
				{
					iCurrentFocusId = BTN_ENERGY38;
				}
				else if (iCurrentTab == 4)
				{
					iCurrentFocusId = BTN_POWERUP_EXTRA;
				}
			}
		}
        else if (iCurrentFocusId == BTN_GOLD28)
        {
            // Right from the rightmost gold item goes back to the gold tab button and not to the
            // lolipop tab.
            if (dir == LEFT_DIR)
            {
				iCurrentFocusId = BTN_GOLD18;
			}
			else if (dir == RIGHT_DIR)
			{
				iCurrentFocusId = BTN_GOLD;
			}
			else if (dir == UP_DIR)
			{
				iCurrentFocusId = BTN_LOLIPOP;
			}
			else if (dir == DOWN_DIR)
			{
				iCurrentFocusId = BTN_10CHOUJIANG;
			}
		}
        else if (iCurrentFocusId == BTN_GOLD18)
        {
            if (dir == LEFT_DIR)
            {
				iCurrentFocusId = BTN_GOLD12;
			}
			else if (dir == RIGHT_DIR)
			{
				iCurrentFocusId = BTN_GOLD28;
			}
			else if (dir == UP_DIR)
			{
				iCurrentFocusId = BTN_LOLIPOP;
			}
			else if (dir == DOWN_DIR)
			{
				iCurrentFocusId = BTN_CHOUJIANG;
			}
		}
        else if (iCurrentFocusId == BTN_GOLD12)
        {
            if (dir == LEFT_DIR)
            {
				iCurrentFocusId = BTN_GOLD6;
			}
			else if (dir == RIGHT_DIR)
			{
				iCurrentFocusId = BTN_GOLD18;
			}
			else if (dir == UP_DIR)
			{
				iCurrentFocusId = BTN_LOLIPOP;
			}
			else if (dir == DOWN_DIR)
			{
				iCurrentFocusId = BTN_CHOUJIANG;
			}
		}
        else if (iCurrentFocusId == BTN_GOLD6)
        {
			if (dir == RIGHT_DIR)
			{
				iCurrentFocusId = BTN_GOLD12;
			}
			else if (dir == UP_DIR)
			{
				iCurrentFocusId = BTN_LOLIPOP;
			}
			else if (dir == DOWN_DIR)
			{
				iCurrentFocusId = BTN_CHOUJIANG;
			}
		}
        else if (iCurrentFocusId == BTN_ENERGY)
        {
            // Energy and Powerup tab buttons enter the active row the same way as the first two
            // tab buttons do.
            if (dir == LEFT_DIR)
            {
				if (iCurrentTab == 1)
				{
					iCurrentFocusId = BTN_LOLIPOP300;
				}
				else if (iCurrentTab == 2)
				{
					iCurrentFocusId = BTN_GOLD28;
				}
				else if (iCurrentTab == 3)
				{
					iCurrentFocusId = BTN_ENERGY38;
				}
				else if (iCurrentTab == 4)
				{
					iCurrentFocusId = BTN_POWERUP_EXTRA;
				}
			}
			else if (dir == UP_DIR)
			{
				iCurrentFocusId = BTN_GOLD;
			}
			else if (dir == DOWN_DIR)
			{
				// Down from the energy tab goes on to the powerup tab, and Down from the powerup
				// tab leaves the column for the ten-draw button.
				iCurrentFocusId = BTN_POWERUP;
			}
		}
        else if (iCurrentFocusId == BTN_ENERGY38)
        {
			if (dir == LEFT_DIR)
			{
				iCurrentFocusId = BTN_ENERGY20;
			}
			else if (dir == RIGHT_DIR)
			{
				iCurrentFocusId = BTN_ENERGY;
			}
			else if (dir == UP_DIR)
			{
				iCurrentFocusId = BTN_GOLD;
			}
			else if (dir == DOWN_DIR)
			{
				iCurrentFocusId = BTN_10CHOUJIANG;
			}
		}
        else if (iCurrentFocusId == BTN_ENERGY20)
        {
            if (dir == LEFT_DIR)
            {
				iCurrentFocusId = BTN_ENERGY10;
			}
			else if (dir == RIGHT_DIR)
			{
				iCurrentFocusId = BTN_ENERGY38;
			}
			else if (dir == UP_DIR)
			{
				iCurrentFocusId = BTN_GOLD;
			}
			else if (dir == DOWN_DIR)
			{
				iCurrentFocusId = BTN_CHOUJIANG;
			}
		}
        else if (iCurrentFocusId == BTN_ENERGY10)
        {
			if (dir == LEFT_DIR)
			{
				iCurrentFocusId = BTN_ENERGY5;
			}
			else if (dir == RIGHT_DIR)
			{
				iCurrentFocusId = BTN_ENERGY20;
			}
			else if (dir == UP_DIR)
			{
				iCurrentFocusId = BTN_GOLD;
			}
			else if (dir == DOWN_DIR)
			{
				iCurrentFocusId = BTN_CHOUJIANG;
			}
		}
        else if (iCurrentFocusId == BTN_ENERGY5)
        {
			if (dir == RIGHT_DIR)
			{
				iCurrentFocusId = BTN_ENERGY10;
			}
			else if (dir == UP_DIR)
			{
				iCurrentFocusId = BTN_GOLD;
			}
			else if (dir == DOWN_DIR)
			{
				iCurrentFocusId = BTN_CHOUJIANG;
			}
		}
        else if (iCurrentFocusId == BTN_POWERUP)
        {
            if (dir == LEFT_DIR)
            {
				if (iCurrentTab == 1)
				{
					iCurrentFocusId = BTN_LOLIPOP300;
				}
				else if (iCurrentTab == 2)
				{
					iCurrentFocusId = BTN_GOLD28;
				}
				else if (iCurrentTab == 3)
				{
					iCurrentFocusId = BTN_ENERGY38;
				}
				else if (iCurrentTab == 4)
				{
					iCurrentFocusId = BTN_POWERUP_EXTRA;
				}
			}
			else if (dir == UP_DIR)
			{
				iCurrentFocusId = BTN_ENERGY;
			}
			else if (dir == DOWN_DIR)
			{
				iCurrentFocusId = BTN_10CHOUJIANG;
			}
		}
        else if (iCurrentFocusId == BTN_POWERUP_EXTRA)
        {
            // The powerup row has three items; EXTRA is rightmost and KAIJU is leftmost, matching
            // powerupbuyBtn3 and powerupbuyBtn1.
            if (dir == LEFT_DIR)
            {
				iCurrentFocusId = BTN_POWERUP_END;
			}
			else if (dir == RIGHT_DIR)
			{
				iCurrentFocusId = BTN_POWERUP;
			}
			else if (dir == DOWN_DIR)
			{
				iCurrentFocusId = BTN_10CHOUJIANG;
			}
			else if (dir == UP_DIR)
			{
				iCurrentFocusId = BTN_ENERGY;
			}
		}
		else if (iCurrentFocusId == BTN_POWERUP_END)
		{
			if (dir == LEFT_DIR)
            {
				iCurrentFocusId = BTN_POWERUP_KAIJU;
			}
			else if (dir == RIGHT_DIR)
			{
				iCurrentFocusId = BTN_POWERUP_EXTRA;
			}
			else if (dir == UP_DIR)
			{
				iCurrentFocusId = BTN_ENERGY;
			}
			else if (dir == DOWN_DIR)
			{
				iCurrentFocusId = BTN_CHOUJIANG;
			}
		}
		else if (iCurrentFocusId == BTN_POWERUP_KAIJU)
		{
			if (dir == RIGHT_DIR)
            {
				iCurrentFocusId = BTN_POWERUP_END;
			}
			else if (dir == UP_DIR)
			{
				iCurrentFocusId = BTN_ENERGY;
			}
			else if (dir == DOWN_DIR)
			{
				iCurrentFocusId = BTN_CHOUJIANG;
			}
		}
        else if (iCurrentFocusId == BTN_10CHOUJIANG)
        {
            // The ten-draw button is right of the single draw. Left moves to it, and Right has no
            // branch.
            if (dir == LEFT_DIR)
            {
				iCurrentFocusId = BTN_CHOUJIANG;
			}
			else if (dir == UP_DIR)
			{
				// Up returns to the rightmost item of the active row. On tab 4, Up goes to the
				// powerup tab button instead of BTN_POWERUP_EXTRA.
				if (iCurrentTab == 1)
				{
					iCurrentFocusId = BTN_LOLIPOP300;
				}
				else if (iCurrentTab == 2)
				{
					iCurrentFocusId = BTN_GOLD28;
				}
				else if (iCurrentTab == 3)
				{
					iCurrentFocusId = BTN_ENERGY38;
				}
				else if (iCurrentTab == 4)
				{
					iCurrentFocusId = BTN_POWERUP;
				}
			}
		}
        else if (iCurrentFocusId == BTN_CHOUJIANG)
        {
            // Up from the single draw targets the second item from the right: LOLIPOP160, GOLD18
            // and ENERGY20. On tab 4 it targets POWERUP_EXTRA, the rightmost.
            if (dir == RIGHT_DIR)
            {
				iCurrentFocusId = BTN_10CHOUJIANG;
			}
			else if (dir == UP_DIR)
			{
				if (iCurrentTab == 1)
				{
					iCurrentFocusId = BTN_LOLIPOP160;
				}
				else if (iCurrentTab == 2)
				{
					iCurrentFocusId = BTN_GOLD18;
				}
				else if (iCurrentTab == 3)
				{
					iCurrentFocusId = BTN_ENERGY20;
				}
				else if (iCurrentTab == 4)
				{
					iCurrentFocusId = BTN_POWERUP_EXTRA;
				}
			}
		}
    }
	
    /// <summary>
    /// Moves handFocus onto the Transform for iCurrentFocusId. This mapping must stay identical to
    /// OnConfirmClick's, or the hand would point at one button while confirm clicks another.
    /// </summary>
    private void UpdatePos(int id)
    {
	    // A focus id with no branch leaves the hand where it was.
	    if (iCurrentFocusId == BTN_BACK)
	    {
			handFocus.transform.position = backBtn.position;
		}
		else if (iCurrentFocusId == BTN_LOLIPOP)
		{
			handFocus.transform.position = lolipopTabBtn.position;	
		}
		else if (iCurrentFocusId == BTN_LOLIPOP300)
		{
			handFocus.transform.position = lolipopbuyBtn4.position;
		}
		else if (iCurrentFocusId == BTN_LOLIPOP160)
		{
			handFocus.transform.position = lolipopbuyBtn3.position;
		}
		else if (iCurrentFocusId == BTN_LOLIPOP90)
		{
			handFocus.transform.position = lolipopbuyBtn2.position;
		}
		else if (iCurrentFocusId == BTN_LOLIPOP50)
		{
			handFocus.transform.position = lolipopbuyBtn1.position;
		}
		else if (iCurrentFocusId == BTN_GOLD)
		{
			handFocus.transform.position = goldeggTabBtn.position;
		}
		else if (iCurrentFocusId == BTN_GOLD28)
		{
			handFocus.transform.position = goldeggbuyBtn4.position;
		}
		else if (iCurrentFocusId == BTN_GOLD18)
		{
			handFocus.transform.position = goldeggbuyBtn3.position;
		}
		else if (iCurrentFocusId == BTN_GOLD12)
		{
			handFocus.transform.position = goldeggbuyBtn2.position;
		}
		else if (iCurrentFocusId == BTN_GOLD6)
		{
			handFocus.transform.position = goldeggbuyBtn1.position;
		}
		else if (iCurrentFocusId == BTN_ENERGY)
		{
			handFocus.transform.position = energyTabBtn.position;
		}
		else if (iCurrentFocusId == BTN_ENERGY38)
		{
			handFocus.transform.position = energybuyBtn4.position;
		}
		else if (iCurrentFocusId == BTN_ENERGY20)
		{
			handFocus.transform.position = energybuyBtn3.position;
		}
		else if (iCurrentFocusId == BTN_ENERGY10)
		{
			handFocus.transform.position = energybuyBtn2.position;
		}
		else if (iCurrentFocusId == BTN_ENERGY5)
		{
			handFocus.transform.position = energybuyBtn1.position;
		}
		else if (iCurrentFocusId == BTN_POWERUP)
		{
			handFocus.transform.position = powerupTabBtn.position;
		}
		else if (iCurrentFocusId == BTN_POWERUP_EXTRA)
		{
			handFocus.transform.position = powerupbuyBtn3.position;
		}
		else if (iCurrentFocusId == BTN_POWERUP_END)
		{
			handFocus.transform.position = powerupbuyBtn2.position;
		}
		else if (iCurrentFocusId == BTN_POWERUP_KAIJU)
		{
			handFocus.transform.position = powerupbuyBtn1.position;
		}
		else if (iCurrentFocusId == BTN_10CHOUJIANG)
		{
			handFocus.transform.position = choujiang10Btn.position;
		}
		else if (iCurrentFocusId == BTN_CHOUJIANG)
		{
			handFocus.transform.position = choujiangBtn.position;
		}
	}
	
	/// <summary>
	/// Sends the focused button through OnButtonClick, so keyboard and pointer share one purchase
	/// path.
	/// </summary>
	private void OnConfirmClick()
	{
		// Same id-to-button table as UpdatePos; only the order of the branches differs.
		if (iCurrentFocusId == BTN_BACK)
	    {
			OnButtonClick(backBtn.gameObject);
		}
		else if (iCurrentFocusId == BTN_LOLIPOP)
		{
			OnButtonClick(lolipopTabBtn.gameObject);
		}
		else if (iCurrentFocusId == BTN_LOLIPOP300)
		{
			OnButtonClick(lolipopbuyBtn4.gameObject);
		}
		else if (iCurrentFocusId == BTN_LOLIPOP160)
		{
			OnButtonClick(lolipopbuyBtn3.gameObject);
		}
		else if (iCurrentFocusId == BTN_LOLIPOP90)
		{
			OnButtonClick(lolipopbuyBtn2.gameObject);
		}
		else if (iCurrentFocusId == BTN_LOLIPOP50)
		{
			OnButtonClick(lolipopbuyBtn1.gameObject);
		}
		else if (iCurrentFocusId == BTN_GOLD)
		{
			OnButtonClick(goldeggTabBtn.gameObject);
		}
		else if (iCurrentFocusId == BTN_GOLD28)
		{
			OnButtonClick(goldeggbuyBtn4.gameObject);
		}
		else if (iCurrentFocusId == BTN_GOLD18)
		{
			OnButtonClick(goldeggbuyBtn3.gameObject);
		}
		else if (iCurrentFocusId == BTN_GOLD12)
		{
			OnButtonClick(goldeggbuyBtn2.gameObject);
		}
		else if (iCurrentFocusId == BTN_GOLD6)
		{
			OnButtonClick(goldeggbuyBtn1.gameObject);
		}
		else if (iCurrentFocusId == BTN_ENERGY)
		{
			OnButtonClick(energyTabBtn.gameObject);
		}
		else if (iCurrentFocusId == BTN_ENERGY38)
		{
			OnButtonClick(energybuyBtn4.gameObject);
		}
		else if (iCurrentFocusId == BTN_ENERGY20)
		{
			OnButtonClick(energybuyBtn3.gameObject);
		}
		else if (iCurrentFocusId == BTN_ENERGY10)
		{
			OnButtonClick(energybuyBtn2.gameObject);
		}
		else if (iCurrentFocusId == BTN_ENERGY5)
		{
			OnButtonClick(energybuyBtn1.gameObject);
		}
		else if (iCurrentFocusId == BTN_10CHOUJIANG)
		{
			OnButtonClick(choujiang10Btn.gameObject);
		}
		else if (iCurrentFocusId == BTN_CHOUJIANG)
		{
			OnButtonClick(choujiangBtn.gameObject);
		}
		else if (iCurrentFocusId == BTN_POWERUP)
		{
			OnButtonClick(powerupTabBtn.gameObject);
		}
		else if (iCurrentFocusId == BTN_POWERUP_EXTRA)
		{
			OnButtonClick(powerupbuyBtn3.gameObject);
		}
		else if (iCurrentFocusId == BTN_POWERUP_END)
		{
			OnButtonClick(powerupbuyBtn2.gameObject);
		}
		else if (iCurrentFocusId == BTN_POWERUP_KAIJU)
		{
			OnButtonClick(powerupbuyBtn1.gameObject);
		}
	}
	
	/// <summary>
	/// Public entry for callers to open a given tab (1 to 4).
	/// </summary>
	public void SetPanel(int id)
	{
		ResetPanel(id);
	}
	
	ResultUI resultScene;
	/// <summary>
	/// Host screens registered by callers; the back button resets each one that has been set.
	/// </summary>
	public void SetResultUI(ResultUI ui)
	{
		resultScene = ui;
	}
	
	ResultAdventureSceneUI adventScene;
	public void SetAdventResultUI(ResultAdventureSceneUI ui)
	{
		adventScene = ui;
	}
	
	/// <summary>
	/// Single click handler for every button. It identifies the sender by comparing GameObject
	/// names, so the names in the prefab must be distinct, because the first branch that matches
	/// wins. Currency purchases check the balance first and change nothing if it is too low,
	/// showing a tip popup instead.
	/// </summary>
	void OnButtonClick(GameObject button)
	{
		SoundManager.PlaySfxClickButton();
		
        // Back tells each known host that is not null to restore itself; no branch here closes
        // this panel directly.
        if (button.name.Equals(backBtn.name))
		{
			if (mainscene != null)
			{
				mainscene.ShowPanel(MainSceneUIV2.UI_MAINPANEL, 1);
			}
			if (resultScene != null)
			{
				resultScene.Reset();
			}
			if (adventScene != null)
			{
				adventScene.Reset();
			}
        }
		else if (button.name.Equals(lolipopTabBtn.name))
		{
			// Tab buttons only switch iCurrentTab and the visible panel; focus stays on the tab
			// button.
			ResetPanel(1);
        }
		else if (button.name.Equals(goldeggTabBtn.name))
		{
			ResetPanel(2);
        }
		else if (button.name.Equals(energyTabBtn.name))
		{
			ResetPanel(3);
        }
		else if (button.name.Equals(powerupTabBtn.name))
		{
			ResetPanel(4);
        }
		else if (button.name.Equals(lolipopbuyBtn1.name)
				|| button.name.Equals(lolipopbuyBtn2.name)
				|| button.name.Equals(lolipopbuyBtn3.name)
				|| button.name.Equals(lolipopbuyBtn4.name))
		{
			// Quantity comes from the item's "Num" label and cost from the button's "Price" label.
			// Both are parsed with Convert.ToInt32, which throws on non-numeric label text.
			GameObject item = button.transform.parent.gameObject;
			UILabel numLabel = item.transform.Find("Num").GetComponent<UILabel>();
			UILabel priceLabel = button.transform.Find("Price").GetComponent<UILabel>();
			int iLolipopNum = System.Convert.ToInt32(numLabel.text);
			int iGoldEggPrice = System.Convert.ToInt32(priceLabel.text);
			
			// Example: Num 90 and Price 12 with 20 gold eggs leaves 8 eggs and 90 more lolipops.
			// With 11 eggs, nothing changes and the tip is shown.
			if (GameData.GoldEggNum >= iGoldEggPrice)
			{
				GameData.LolipopNum += iLolipopNum;
				GameData.GoldEggNum -= iGoldEggPrice;
				GameData.SavePropsInfo();
				// After saving, the purchase is reported to analytics and the server log, which
				// uses code 8 for both lolipop and energy buys.
				TDGAUtils.GetInstance().OnPurchase("lolipop", iLolipopNum, iGoldEggPrice);
				UpdateTopbar();
				LogClientConnect.GetInstance().LogBuy(8, iLolipopNum);
				AchievementsAttribute attribute = AchievementsConfig.GetAchievement(AchievementsAttribute.ACH_CONSUME_GOLDEGG);
				attribute.currentCount += iGoldEggPrice;
				attribute.SaveAttribute();

				AchievementsAttribute attribute1 = AchievementsConfig.GetAchievement(AchievementsAttribute.ACH_COLLECT_LOLIPOP);
				attribute1.currentCount += iLolipopNum;
				attribute1.SaveAttribute();

				// The daily task may not exist, so it is updated only when GetDailyTask returns
				// one.
				DailyTaskAttribute dt = DailyTaskConfig.GetDailyTask(DailyTaskAttribute.DT_BUY_LOLIPOP_ONCE);
				if (dt != null)
				{
					dt.currentCount++;
					dt.SaveAttribute();
				}
			}
			else
			{
				ShowTipPopup("您的金蛋不足，请购买。", 0);
			}
		}
		else if (button.name.Equals(energybuyBtn1.name)
				|| button.name.Equals(energybuyBtn2.name)
				|| button.name.Equals(energybuyBtn3.name)
				|| button.name.Equals(energybuyBtn4.name))
		{
			// Energy buys follow the lolipop path: same label parsing, same gold-egg check, save
			// and log. They update only the gold-egg consumption achievement.
			GameObject item = button.transform.parent.gameObject;
			UILabel numLabel = item.transform.Find("Num").GetComponent<UILabel>();
			UILabel priceLabel = button.transform.Find("Price").GetComponent<UILabel>();
			int iEnergyNum = System.Convert.ToInt32(numLabel.text);
			int iGoldEggPrice = System.Convert.ToInt32(priceLabel.text);
			
			if (GameData.GoldEggNum >= iGoldEggPrice)
			{
				GameData.EnergyNum += iEnergyNum;
				GameData.GoldEggNum -= iGoldEggPrice;
				GameData.SavePropsInfo();
				TDGAUtils.GetInstance().OnPurchase("energy", iEnergyNum, iGoldEggPrice);
				UpdateTopbar();
				LogClientConnect.GetInstance().LogBuy(8, iEnergyNum);
				AchievementsAttribute attribute = AchievementsConfig.GetAchievement(AchievementsAttribute.ACH_CONSUME_GOLDEGG);
				attribute.currentCount += iGoldEggPrice;
				attribute.SaveAttribute();
			}
			else
			{
				ShowTipPopup("您的金蛋不足，请购买。", 0);
			}

		}
		else if (button.name.Equals(goldeggbuyBtn1.name)
				|| button.name.Equals(goldeggbuyBtn2.name)
				|| button.name.Equals(goldeggbuyBtn3.name)
				|| button.name.Equals(goldeggbuyBtn4.name))
		{
			// Gold eggs are paid for outside the game currency; nothing is added here. The product
			// is chosen by exact match on the Num label text, so a label other than the four
			// listed starts no payment.
			GameObject item = button.transform.parent.gameObject;
			UILabel numLabel = item.transform.Find("Num").GetComponent<UILabel>();
			// The info string carries this object's name, the method name OnPaySuccess and a code
			// (101 to 104) that OnPaySuccess maps back to an egg amount. Renaming the method or
			// the object breaks that link.
			string info = gameObject.name + "|OnPaySuccess|";
			if (numLabel.text.Equals("68"))
			{
				AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.GoldEggs01, info + "101", "");
			}
			else if (numLabel.text.Equals("158"))
			{
				AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.GoldEggs02, info + "102", "");
			}
			else if (numLabel.text.Equals("268"))
			{
				AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.GoldEggs03, info + "103", "");
			}
			else if (numLabel.text.Equals("468"))
			{
				AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.GoldEggs04, info + "104", "");
			}
		}
		else if (button.name.Equals(powerupbuyBtn1.name)
				|| button.name.Equals(powerupbuyBtn2.name)
				|| button.name.Equals(powerupbuyBtn3.name))
		{
			// Powerups are paid in lolipops. The powerup type comes from the item's name, not from
			// the button.
			GameObject item = button.transform.parent.gameObject;
			UILabel numLabel = item.transform.Find("Num").GetComponent<UILabel>();
			UILabel priceLabel = button.transform.Find("Price").GetComponent<UILabel>();
			// For "Item 0", Substring(4) gives " 0"; Convert.ToInt32 accepts the leading space and
			// yields 0. Item names must keep the "Item " prefix and a numeric suffix.
			string sid = item.name.Substring(4);
			int iLolipopNum = System.Convert.ToInt32(numLabel.text);
			int iLolipopPrice = System.Convert.ToInt32(priceLabel.text);
			
			int id = System.Convert.ToInt32(sid);
			
			// Only the lolipop balance is checked against the Price label. On success, the chosen
			// powerup's count goes up by exactly one, whatever the Num label says.
			if (GameData.LolipopNum >= iLolipopPrice)
			{
				GameData.LolipopNum -= iLolipopPrice;
				AchievementsAttribute attribute = AchievementsConfig.GetAchievement(AchievementsAttribute.ACH_CONSUME_LOLIPOP);
				attribute.currentCount += iLolipopPrice;
				attribute.SaveAttribute();
				
				// Ids 0, 1 and 2 map to KAIJUCHONGCI, SIWANGCHONGCI and EXTRABLOOD; any other id
				// spends the lolipops without granting a powerup.
				if (id == 0)
				{
					PowerupItemAttribute attribute1 = PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_KAIJUCHONGCI);
					int num = attribute1.count + 1;
					PlayerConfig.UpdatePowerupItem(PowerupItemAttribute.POWERUP_KAIJUCHONGCI, num);
				}
				else if (id == 1)
				{
					PowerupItemAttribute attribute2 = PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_SIWANGCHONGCI);
					int num = attribute2.count + 1;
					PlayerConfig.UpdatePowerupItem(PowerupItemAttribute.POWERUP_SIWANGCHONGCI, num);
				}
				else if (id == 2)
				{
					PowerupItemAttribute attribute3 = PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_EXTRABLOOD);
					int num = attribute3.count + 1;
					PlayerConfig.UpdatePowerupItem(PowerupItemAttribute.POWERUP_EXTRABLOOD, num);
				}

				UpdateTopbar();

				// Every successful powerup purchase adds one to this achievement, whatever the
				// powerup type.
				AchievementsAttribute a1 = AchievementsConfig.GetAchievement (AchievementsAttribute.ACH_BUY_PWOERUP_BEFORE_GAME);
				a1.currentCount ++;
				a1.SaveAttribute ();
			}
			else
			{
				ShowTipPopup("您的棒棒糖不足，请购买。", 0);
			}
		}
		else if (button.name.Equals(choujiangBtn.name))
		{
			OnChoujiangBtnClick();
		}
		else if (button.name.Equals(choujiang10Btn.name))
		{
			OnChoujiang10BtnClick();
		}
	}
	
	/// <summary>
	/// Single draw for a fixed 50 gold eggs, with one Gacha call. It deactivates this panel, which
	/// OnDisable turns into Destroy, and then builds a reward panel.
	/// </summary>
	private void OnChoujiangBtnClick()
	{
		if (GameData.GoldEggNum >= 50)
		{
			GameData.GoldEggNum -= 50;

			// Eggs are deducted before the draw result is requested.
			Gacha_Return gc = GachaConfig.Gacha(1, PlayerConfig.GetOwnedPetId());

			TDGAUtils.GetInstance().OnPurchase("gacha",1,50);
			LogClientConnect.GetInstance().LogBuy(6, 50);
			UpdateTopbar();

			// Destroy takes effect at the end of the frame, so the rest of this method still runs
			// after the panel is deactivated.
			gameObject.SetActive(false);
			
			AchievementsAttribute attribute = AchievementsConfig.GetAchievement(AchievementsAttribute.ACH_CONSUME_GOLDEGG);
			attribute.currentCount += 50;
			attribute.SaveAttribute();

			// The reward panel is loaded from Resources and parented under jf. It receives the
			// draw result and MainSceneUIV2.UI_SHOPPANEL through UpdatePanel.
			GameObject cj1RewardGo = NGUITools.AddChild(jf, Resources.Load("UI/MainsceneV2/Reward Panel V2") as GameObject);
			RewardPanelV2 panel = cj1RewardGo.GetComponent<RewardPanelV2>();
			panel.AddData(gc);
			panel.UpdatePanel(MainSceneUIV2.UI_SHOPPANEL);
		}
		else
		{
			ShowTipPopup("您的金蛋不足，请购买。", 0);
		}
	}
	
	/// <summary>
	/// Ten-draw for 450 gold eggs, charged once up front, then ten separate Gacha calls fill one
	/// reward panel.
	/// </summary>
	private void OnChoujiang10BtnClick()
	{
		// An exact 450 balance is enough and leaves zero.
		if (GameData.GoldEggNum >= 450)
		{
			GameData.GoldEggNum -= 450;

			UpdateTopbar();

			gameObject.SetActive(false);
			
			AchievementsAttribute attribute = AchievementsConfig.GetAchievement(AchievementsAttribute.ACH_CONSUME_GOLDEGG);
			attribute.currentCount += 450;
			attribute.SaveAttribute();

			GameObject cj10RewardGo = NGUITools.AddChild(jf, Resources.Load("UI/MainsceneV2/Reward Panel V2") as GameObject);
			RewardPanelV2 panel = cj10RewardGo.GetComponent<RewardPanelV2>();
            for (int num = 0; num < 10; num++)
            {
                Gacha_Return gc = GachaConfig.Gacha(1, PlayerConfig.GetOwnedPetId());
                // Each draw is reported at 45, so the ten reports add up to the 450 actually
                // charged.
                TDGAUtils.GetInstance().OnPurchase("gacha", 1, 45);
				LogClientConnect.GetInstance().LogBuy(6, 45);
				panel.AddData(gc);
            }
            panel.UpdatePanel(MainSceneUIV2.UI_SHOPPANEL);
		}
		else
		{
			ShowTipPopup("您的金蛋不足，请购买。", 0);
		}
	}

	/// <summary>
	/// Credits gold eggs for a completed payment. The codes are checked in order 101 to 104 with
	/// Contains, so an id without any of them adds nothing but still refreshes the top bar.
	/// Example: an id ending in "103" adds 268 eggs.
	/// </summary>
	private void OnPaySuccess(string id)
	{
		
		if (id.Contains("101"))
		{
			GameData.GoldEggNum += 68;
		}
		else if (id.Contains("102"))
		{
			GameData.GoldEggNum += 158;
		}
		else if (id.Contains("103"))
		{
			GameData.GoldEggNum += 268;
		}
		else if (id.Contains("104"))
		{
			GameData.GoldEggNum += 468;
		}
		UpdateTopbar();
	}
	
	/// <summary>
	/// Sets the tab first, because UpdateTabButtons reads iCurrentTab, then refreshes the top bar.
	/// </summary>
	public void ResetPanel(int id)
	{
		iCurrentTab = id;
			
		UpdateTabButtons();
		UpdateTopbar();
	}
	
	/// <summary>
	/// For tabs 1 to 4, turns off the active tab's UIButton and gives it its "_on" sprite, sets the
	/// others to "_off", and shows only the matching content panel. Any other value changes nothing
	/// but the log line.
	/// </summary>
	private void UpdateTabButtons()
	{
		Debug.Log("iCurrentTab = " + iCurrentTab);
		if (iCurrentTab == 1)
		{
			// The UIButton component is turned off on the active tab only; the click listener
			// hooked in Awake stays attached.
			lolipopTabBtn.GetComponent<UIButton>().enabled = false;
			lolipopTabBtn.GetComponent<UISprite>().spriteName = "shop_tab_lolipop_button_on";

			goldeggTabBtn.GetComponent<UIButton>().enabled = true;
			goldeggTabBtn.GetComponent<UISprite>().spriteName = "shop_tab_egg_button_off";

			energyTabBtn.GetComponent<UIButton>().enabled = true;
			energyTabBtn.GetComponent<UISprite>().spriteName = "shop_tab_energy_button_off";

			powerupTabBtn.GetComponent<UIButton>().enabled = true;
			powerupTabBtn.GetComponent<UISprite>().spriteName = "shop_tab_powerup_button_off";
			
			// Exactly one content panel stays active, so only that tab's buy buttons are visible.
			lolipopPanel.gameObject.SetActive(true);
			goldeggPanel.gameObject.SetActive(false);
			energyPanel.gameObject.SetActive(false);
			powerupPanel.gameObject.SetActive(false);

			// Invalidate(true) is called on each tab sprite after its spriteName changes, so all
			// four tab images are rebuilt.
			lolipopTabBtn.GetComponent<UISprite>().Invalidate(true);
			goldeggTabBtn.GetComponent<UISprite>().Invalidate(true);
			energyTabBtn.GetComponent<UISprite>().Invalidate(true);
			powerupTabBtn.GetComponent<UISprite>().Invalidate(true);
		}
		else if (iCurrentTab == 2)
		{
			lolipopTabBtn.GetComponent<UIButton>().enabled = true;
			lolipopTabBtn.GetComponent<UISprite>().spriteName = "shop_tab_lolipop_button_off";

			goldeggTabBtn.GetComponent<UIButton>().enabled = false;
			goldeggTabBtn.GetComponent<UISprite>().spriteName = "shop_tab_egg_button_on";

			energyTabBtn.GetComponent<UIButton>().enabled = true;
			energyTabBtn.GetComponent<UISprite>().spriteName = "shop_tab_energy_button_off";

			powerupTabBtn.GetComponent<UIButton>().enabled = true;
			powerupTabBtn.GetComponent<UISprite>().spriteName = "shop_tab_powerup_button_off";
			
			lolipopPanel.gameObject.SetActive(false);
			goldeggPanel.gameObject.SetActive(true);
			energyPanel.gameObject.SetActive(false);
			powerupPanel.gameObject.SetActive(false);

			lolipopTabBtn.GetComponent<UISprite>().Invalidate(true);
			goldeggTabBtn.GetComponent<UISprite>().Invalidate(true);
			energyTabBtn.GetComponent<UISprite>().Invalidate(true);
			powerupTabBtn.GetComponent<UISprite>().Invalidate(true);
		}
		else if (iCurrentTab == 3)
		{
			lolipopTabBtn.GetComponent<UIButton>().enabled = true;
			lolipopTabBtn.GetComponent<UISprite>().spriteName = "shop_tab_lolipop_button_off";

			goldeggTabBtn.GetComponent<UIButton>().enabled = true;
			goldeggTabBtn.GetComponent<UISprite>().spriteName = "shop_tab_egg_button_off";

			energyTabBtn.GetComponent<UIButton>().enabled = false;
			energyTabBtn.GetComponent<UISprite>().spriteName = "shop_tab_energy_button_on";

			powerupTabBtn.GetComponent<UIButton>().enabled = true;
			powerupTabBtn.GetComponent<UISprite>().spriteName = "shop_tab_powerup_button_off";
			
			lolipopPanel.gameObject.SetActive(false);
			goldeggPanel.gameObject.SetActive(false);
			energyPanel.gameObject.SetActive(true);
			powerupPanel.gameObject.SetActive(false);

			lolipopTabBtn.GetComponent<UISprite>().Invalidate(true);
			goldeggTabBtn.GetComponent<UISprite>().Invalidate(true);
			energyTabBtn.GetComponent<UISprite>().Invalidate(true);
			powerupTabBtn.GetComponent<UISprite>().Invalidate(true);
		}
		else if (iCurrentTab == 4)
		{
			lolipopTabBtn.GetComponent<UIButton>().enabled = true;
			lolipopTabBtn.GetComponent<UISprite>().spriteName = "shop_tab_lolipop_button_off";

			goldeggTabBtn.GetComponent<UIButton>().enabled = true;
			goldeggTabBtn.GetComponent<UISprite>().spriteName = "shop_tab_egg_button_off";

			energyTabBtn.GetComponent<UIButton>().enabled = true;
			energyTabBtn.GetComponent<UISprite>().spriteName = "shop_tab_energy_button_off";

			powerupTabBtn.GetComponent<UIButton>().enabled = false;
			powerupTabBtn.GetComponent<UISprite>().spriteName = "shop_tab_powerup_button_on";
			
			lolipopPanel.gameObject.SetActive(false);
			goldeggPanel.gameObject.SetActive(false);
			energyPanel.gameObject.SetActive(false);
			powerupPanel.gameObject.SetActive(true);

			lolipopTabBtn.GetComponent<UISprite>().Invalidate(true);
			goldeggTabBtn.GetComponent<UISprite>().Invalidate(true);
			energyTabBtn.GetComponent<UISprite>().Invalidate(true);
			powerupTabBtn.GetComponent<UISprite>().Invalidate(true);
		}
	}
}
