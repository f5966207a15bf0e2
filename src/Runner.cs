/*
 * Drives the player character of a side-scrolling run: it keeps a bit mask of RunnerState flags,
 * reacts to trigger pickups, and runs timed power-ups, death and rebirth. Start reads character,
 * pet and power-up config to set starting HP and zeroes the per-run GameData counters. The
 * GameStart event then makes the body visible and hands it to physics. Pickups set flags and start
 * TimerManager timers whose Tick handlers clear them again, while FixedUpdate refills strength and
 * pulls magnet-listed candies. Falling below gameOverY either loads the adventure result scene or
 * calls HandleWeak, which picks a free reborn, a sprint coroutine or a plain reborn event.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

/// <summary>
/// Each value is used as a bit position in Runner's state mask rather than as a plain enum value,
/// so several can be active at once and every value must stay unique.
/// </summary>
public enum RunnerState
{
    Normal = 0,
    Jump   = 1,
    Fly    = 2,
    Slide  = 3,
    Reborn = 4,
    Hurt   = 5,
    Attack = 6,
    Magnet = 7,
    Protection = 8,
    Jump2 = 9,
    Fall  = 10,
    Dead = 11,
    ReachEndPoint=12,
    JumpMagic = 13,
	Sprint = 14,
	Hurtless=15,
	Tiger = 16, Bear = 17, Crane = 18, Monkey = 19, Deer = 20,
}



public class Runner : MonoBehaviour {
	
    #region Attributes Region
    
    /// <summary>
    /// Static, so all Runner instances and other classes share one id; the pill handlers compare it
    /// against literal ids to decide whether a pill transforms the runner.
    /// </summary>
    public static string id; //角色id
    public float magnetDuration=5.0f;
    public float protectionDuration=5.0f;
	public float hurtlessDuration=5.0f;
    public float sprintDuration=5.0f;
    /// <summary>
    /// World Y below which Update treats the runner as having fallen into a ditch.
    /// </summary>
    public float gameOverY;
    /// <summary>
    /// Static last X sample; Update adds the X change since the previous frame to
    /// GameData.distancePerGame.
    /// </summary>
    public static float distanceTraveled=0;

    private Vector3 startPosition;
    /// <summary>
    /// Bit n set means RunnerState n is active; see SetState and AppendState.
    /// </summary>
    private int _state;
    /// <summary>
    /// Candies registered through AddMagnetLolipop; FixedUpdate pulls them while Magnet is set, and
    /// StopMagnet empties the list.
    /// </summary>
    private List<Transform> starList=new List<Transform>();
    private GameObject magnetBox;
    /// <summary>
    /// TimerManager ids, with -1 meaning no timer is held; the Setup methods check this to choose
    /// between restarting the existing timer and creating a new one.
    /// </summary>
    private int protectionTimerId;
    private int magnetTimerId;
    private int sprintTimerId;
    /// <summary>
    /// Set and cleared by the FlyMode and StopFlyMode events; while true, strength does not
    /// recover.
    /// </summary>
    private bool bFlyMode;

    [SerializeField]
    private int _life;
 
    [SerializeField]
    private float _strength;
	
    [SerializeField]
    private float _recoverySpeed;

    public int skill_type;
	
	public GameGUI gameGUI
	{
		get{return _gameGUI; }	
	}

    /// <summary>
    /// Free reborns left in this run; Start sets it to 1 and HandleWeak spends it.
    /// </summary>
    private int freeRebornCount;
	
    public float recoverySpeed
    {
        get { return _recoverySpeed; }
        set { _recoverySpeed = value; }
    }

    public int life
    {
        get { return _life; }
        // Writes through to GameData.HP, so the shared copy follows every assignment.
        set { _life = value;GameData.HP = _life;}
    }

    public float strength
    {
        get { return _strength; }
        set { _strength = value; }
    }
    /// <summary>
    /// strength of current @life
    /// </summary>
	public float lifeHP
	{
		
		get{return _lifeHP;}
		set{_lifeHP = value;}
	}
	
	/// <summary>
	/// Current hit points; Start sets it from character, pet and item config, and
	/// GameData.MaxLifeHP keeps that starting value.
	/// </summary>
	private float _lifeHP;

    private GameGUI _gameGUI;

    private GameObject pet;

    #endregion
    
    
 
    public int GetState()
    {
        return _state;
    }
 
    /// <summary>
    /// Replaces the whole mask with one flag: SetState(Magnet) gives 1 &lt;&lt; 7 = 128 and drops
    /// every other state.
    /// </summary>
    public void SetState(RunnerState value)
    {
        int newRunerState = (int)value;
        _state = (1 << newRunerState);
    }
 
    /// <summary>
    /// XOR alone would toggle, so the IsStated guard turns it into a pure set: with Magnet on
    /// (128), appending Protection gives 128 + 256 = 384, and appending Magnet again leaves 384.
    /// </summary>
    public void AppendState(RunnerState value)
    {
        if (!IsStated(value))
        {
            int newRunnerState = (int)value;
            _state ^= (1 << newRunnerState);
        }
    }
 
    /// <summary>
    /// Mirror of AppendState: the guard makes the XOR a pure clear, so removing an absent state
    /// changes nothing.
    /// </summary>
    public void SubState(RunnerState value)
    {
        if (IsStated(value))
        {
            int newRunnerState = (int)value;
            _state ^= (1 << newRunnerState);
        }
    }
 
    public bool IsStated(RunnerState value)
    {
        int newRunnerState = (int)value;
        // RunnerState values run 0..20, so each fits a distinct bit of the int mask.
        return (_state & (1 << newRunnerState)) >0 ;
    }



    /// <summary>
    /// Runs once on spawn; the runner stays hidden and kinematic until the GameStart event makes it
    /// visible and lets physics move it.
    /// </summary>
    void Start()
    {
        RegisterEventListener();
        
        startPosition = transform.position;

        renderer.enabled = false;

        // Set State
        SetState(RunnerState.Normal);
        rigidbody.isKinematic=true;
        GameEventManager.TriggerRunned();

        LoadPrefabs();

        _gameGUI = GameObject.Find("GameGUI").GetComponent<GameGUI>();

		
		//与宠物、道具有关的生命值加成...
		PetAttribute curPet					= PlayerConfig.GetPet(PlayerConfig.iCurUsedPet);
		CharacterAttribute curCha			= PlayerConfig.GetCharacter(GameState.iCurrentCharacter);
		PowerupItemAttribute  extraBlood	= PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_EXTRABLOOD);
		// Example: curHP 100, curEnergyBuf 0.2 and an extra-blood bufValue of 50 give 100 × 1.2 +
		// 50 = 170, or 120 without the item. The item is consumed and bUse cleared so it applies
		// to one run only, and the config is saved at once.
		if( (extraBlood != null) && extraBlood.bUse )
		{
			lifeHP = curCha.curHP * (1.0f + curPet.curEnergyBuf) + extraBlood.bufValue;
			
			//每局消耗一个，能量文件更新
			extraBlood.count --;
			extraBlood.bUse = false;
            PlayerConfig.SavePowerupsConfig();
		}
		else	
		{	//角色属性　＋　宠物属性
			lifeHP = curCha.curHP * (1.0f + curPet.curEnergyBuf);
		}
		
		
		// MaxLifeHP records the starting HP; FreeReborn later restores a fraction of it.
		GameData.MaxLifeHP = lifeHP;
		GameData.HP = life;

        #region GameData Reset Region
        // Per-run counters start at zero here before any pickup adds to them.
        GameData.GoldSum = 0;
        GameData.LolipopPerGame = 0;
        GameData.MonsterNum = 0;
        GameData.GemPerGame = 0;
        GameData.jumpCountPerGame = 0;
        GameData.magnetperGame = 0;
        GameData.jump2CountPerGame = 0;
        GameData.powerupCollectPerGame = 0;
        #endregion


        freeRebornCount = 1;

        LoadPet();


        // Seeds distance with the spawn X; GameStart later resets it to 0 and re-samples
        // distanceTraveled.
        GameData.distancePerGame=transform.position.x;
    }

    #region Event Handler Region

    /// <summary>
    /// Listener for MoveRunnerAndMonster: hands the body over to physics.
    /// </summary>
    void HandleMoveRunnerAndMonster()
    {
        rigidbody.isKinematic=false; 

    }

	#endregion

    void Update()
    {
        // Adds only the change since the last frame, so moving from x = 10 to x = 10.3 adds 0.3;
        // because GameStart sets distanceTraveled to the current X, the first delta after a start
        // is zero.
        GameData.distancePerGame+=(transform.position.x - distanceTraveled);
        distanceTraveled = transform.position.x;
        // Appending Dead makes this block run once per fall, until FreeRebornPhase1 removes Dead
        // again; a paused game or a run that reached the end point is ignored.
        if (transform.position.y < gameOverY && !IsStated(RunnerState.Dead) && !IsStated(RunnerState.ReachEndPoint)
            && GameState.iCurrentState != GameState.GAMESTATE_PAUSED)
        {
			SoundManager.PlaySfxDie();
            lifeHP = 0f;
            AppendState(RunnerState.Dead);
            GetComponent<ActionCtrl>().EnableHandleFailLevel(true);
            // Adventure mode ends the level after a delay; other modes go to HandleWeak for a
            // reborn choice.
            if (GameState.isAdventureMode)
            {
                GameState.strDieCause = "Ditch";
                StartCoroutine(GotoFailScene());
            }
            else
            {
                HandleWeak();
            }
        }

    }

    /// <summary>
    /// Waits 1.5 s so the death can play out, marks the adventure level as not done, then loads the
    /// result scene.
    /// </summary>
    IEnumerator GotoFailScene()
    {
        yield return new WaitForSeconds(1.5f);
        GameState.isAdventrueLevelDone = false;
        Application.LoadLevel("AdvenResultScene");
    }

	void FixedUpdate () 
	{
        // Example: fixedDeltaTime 0.02 and recoverySpeed 1 add 0.02 × 1 × 25 = 0.5 per step, so a
        // value of 99.8 would reach 100.3 and is clamped to 100.
        if (!bFlyMode && _strength < 100)
        {
            _strength += Time.fixedDeltaTime * _recoverySpeed * 25f;
            if (_strength > 100) _strength = 100;
        }


        // Candy pulling runs in the physics step because MoveTo sets rigidbody velocities.
        if( IsStated(RunnerState.Magnet) )
        {
            MoveTo();
        }
	}

    /// <summary>
    /// Same effect as a magnet pickup, but it does not touch the per-game or achievement counters.
    /// </summary>
    public void AddMagnetPower()
    {
        SetupMagnet(magnetDuration);
        GameEventManager.TriggerMagnet();
    }

    /// <summary>
    /// Branches are exclusive and tested by tag in order; power-up objects are destroyed, while
    /// candies are only deactivated.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (other.tag == TagManager.Magnet)
        {
            // A magnet pickup also raises the magnet and power-up counters and saves the
            // magnet-collecting achievement right away.
            GameObject.Destroy(other.gameObject);
            SetupMagnet(magnetDuration);
            GameEventManager.TriggerMagnet();
            GameData.magnetperGame++;
            GameData.powerupCollectPerGame++;
            AchievementsAttribute item = AchievementsConfig.GetAchievement(AchievementsAttribute.ACH_COLLECT_MAGNETIC);
            item.currentCount++;
            item.SaveAttribute();
            
        }
        else if (other.tag == TagManager.Protection)
        {
            GameObject.Destroy(other.gameObject);
            OnTriggerProtection();
            GameData.powerupCollectPerGame++;
            AchievementsAttribute item = AchievementsConfig.GetAchievement(AchievementsAttribute.ACH_COLLECT_SHIELD);
            item.currentCount++;
            item.SaveAttribute();
        }
        else if (other.tag == TagManager.Sprint)
        {
            GameObject.Destroy(other.gameObject);
            SetupSprint(sprintDuration);
            GameData.powerupCollectPerGame++;
        }
        else if (other.tag == TagManager.Hurtless)
        {
            GameObject.Destroy(other.gameObject);
            SetupHurtless(hurtlessDuration);

            GameEventManager.TriggerHurtless();
        }
		else if(other.tag == TagManager.CranePill)
		{
            GameObject.Destroy(other.gameObject);
            // Only the listed character ids transform; for any other id the pill counts as one
            // lolipop and one gem. TryToStopStates ends one running power-up before the
            // shape-shift event fires.
            if (id == "Feifei" || id=="Panda_iron" || id=="Panda_maonv")
			{   // Feifei
                TryToStopStates();
                GameEventManager.TriggerShapeShifting("crane");
            }
			else
			{
				GameData.LolipopPerGame++;
				GameData.GemPerGame++;
			}
        }
		else if(other.tag == TagManager.DeerPill)
		{
            GameObject.Destroy(other.gameObject);
            if (id == "Slowpoke" || id == "Panda_super")
			{   // Slowpoke
                TryToStopStates();
                GameEventManager.TriggerShapeShifting("deer");
            }
			else
			{
				GameData.LolipopPerGame++;
				GameData.GemPerGame++;
			}
        }
		else if(other.tag == TagManager.BearPill)
		{
            GameObject.Destroy(other.gameObject);
            if (id == "StrongPig" || id=="Panda_bfx" || id=="Panda_zzx" || id=="Panda_ldx")
			{   // StrongPig
                TryToStopStates();
                GameEventManager.TriggerShapeShifting("bear");
            }
			else
			{
				GameData.LolipopPerGame++;
				GameData.GemPerGame++;
			}
        }
		else if(other.tag == TagManager.TigerPill)
		{
            GameObject.Destroy(other.gameObject);
            if (id == "GGBond" || id=="Panda")
			{   // Tiger
                TryToStopStates();
                GameEventManager.TriggerShapeShifting("tiger");
            }
			else
			{
				GameData.LolipopPerGame++;
				GameData.GemPerGame++;
			}
        }
		else if(other.tag == TagManager.MonkeyPill)
		{
            GameObject.Destroy(other.gameObject);
            if (id == "Bobe" || id == "Panda_usa")
			{   // Monkey
                TryToStopStates();
                GameEventManager.TriggerShapeShifting("monkey");
            }
			else
			{
				GameData.LolipopPerGame++;
				GameData.GemPerGame++;
			}
        }
		else if ((other.tag == TagManager.CandyYellow) ||
				(other.tag == TagManager.CandyOrange) ||
				(other.tag == TagManager.CandyRed) ||
				(other.tag == TagManager.CandyBlue) ||
				(other.tag == TagManager.CandyGreen) ||
				(other.tag == TagManager.CandyPink) ||
				(other.tag == TagManager.CandyPurple)
                )
		{
            // The sound is chosen from the object name, testing gem, then star, then diamond;
            // diamond and any other name play the same coin sound.
            if (other.gameObject.name.Contains("gem"))
            {
                SoundManager.PlayGemSound();
            }
            else if (other.gameObject.name.Contains("star"))
            {
                SoundManager.PlayGem1Sound();
            }
            else if (other.gameObject.name.Contains("diamond"))
            {
                SoundManager.PlayBrimeviaCoin1();
            }
            else
            {
                SoundManager.PlayBrimeviaCoin1();
            }

            other.gameObject.SetActive( false );
            Transform t = PathologicalGames.PoolManager.Pools["ParticlePool"].Spawn("jinbi_fx_yellow_xiao");
            t.position = other.transform.position;
			//每获得一个棒棒糖
			PetAttribute curPet	= PlayerConfig.GetPet(PlayerConfig.iCurUsedPet);
			// The pet bonus is truncated: curExtraGem 1.7 gives 1 + 1 = 2 lolipops, while
			// GemPerGame still grows by one per candy.
			int gemval	= 1 + (int)(curPet.curExtraGem);
			GameData.LolipopPerGame += gemval;
            GameData.GemPerGame++;


            // Fires on every hundredth gem (100, 200 and so on), but only once GoldSum is
            // positive; the effect is parented to the UI root at scale 1000 so it shows in UI
            // space.
            if(GameData.GemPerGame % 100 == 0 && GameData.GoldSum>0)
            {
                GameObject rootObject = GameObject.Find("UI Root");
                GameObject youxiang = (PathologicalGames.PoolManager.Pools["ParticlePool"].Spawn("shuaidaile")).gameObject;
                youxiang.transform.parent = rootObject.transform;
                youxiang.transform.localPosition = new Vector3(0, 0, 0);
                youxiang.transform.localEulerAngles = new Vector3(0, 180, -10f);
                youxiang.transform.localScale = new Vector3(1000,1000,1000);
                youxiang.layer = rootObject.layer;
                if (_gameGUI != null)
                {
                    _gameGUI.ShowTouxiang();
                }                
            }

		}
        else if (other.CompareTag(TagManager.BossIcon))
        {
            GameObject.Destroy(other.gameObject);
            // Boss mode starts 0.5 s later through Invoke by method name, so StartBossMode must
            // keep exactly this name.
            Invoke("StartBossMode", 0.5f);
        }
    }


    void StartBossMode()
    {
        GameEventManager.TriggerEnterBossMode();
        GameState.isInBossMode = true;
    }


    /// <summary>
    /// Handles only five ids; the pill handlers in OnTriggerEnter accept further ids for the same
    /// forms.
    /// </summary>
    public void TriggerBianshen()
    {
        if (Runner.id == "Feifei")
        {
            TryToStopStates();
            GameEventManager.TriggerShapeShifting("crane");
        }
        else if (Runner.id == "Slowpoke")
        {
            TryToStopStates();
            GameEventManager.TriggerShapeShifting("deer");
        }
        else if (Runner.id == "StrongPig")
        {
            TryToStopStates();
            GameEventManager.TriggerShapeShifting("bear");
        }
        else if (Runner.id == "GGBond")
        {
            TryToStopStates();
            GameEventManager.TriggerShapeShifting("tiger");
        }
        else if (Runner.id == "Bobe")
        {
            TryToStopStates();
            GameEventManager.TriggerShapeShifting("monkey");
        }
    }

    /// <summary>
    /// Registered candies stay listed until StopMagnet clears the list; destroyed ones are skipped
    /// by the null check in MoveTo.
    /// </summary>
    public void AddMagnetLolipop( Transform lolipop )
    {
        starList.Add( lolipop );
    }

    private void MoveTo()
    {
        foreach( Transform t in starList )
        {
            if( t == null )
                continue;
            // colliderLeftX holds the candy's right edge (centre plus half width). A candy whose
            // right edge is behind the runner's left edge gets the runner's velocity plus 1 on X,
            // so it catches up instead of falling behind.
            float colliderLeftX = t.position.x + t.collider.bounds.size.x*0.5f;
            float runnerLeftX = transform.position.x - transform.collider.bounds.size.x*0.5f;
            if( colliderLeftX < runnerLeftX && t.rigidbody != null)
            {
                //沿着磁铁方向x轴移动一部分，防止糖果飞过
                t.rigidbody.velocity = transform.rigidbody.velocity + new Vector3(1,0,0);
            }

            // Each physics step also moves the candy at most 0.36 units straight toward the
            // runner's collider centre, which is 18 units per second with a 0.02 s fixed step.
            t.position =  Vector3.MoveTowards( t.position, transform.collider.bounds.center, 0.36f);
        }
    }
    
    void FlyingStarsComplete(TweenEvent e)
    {
        if( e.parms != null )
        {
        }
    }
    
    
    public void CallGamestart()
    {
        GameStart();
    }
    
    /// <summary>
    /// Listener for GameStart: shows the runner, gives it to physics, marks every power-up timer as
    /// absent and restarts distance from the current X.
    /// </summary>
    private void GameStart()
    {
        renderer.enabled = true;
        rigidbody.isKinematic = false;
        enabled = true;
        magnetTimerId = -1;
        protectionTimerId = -1;
        sprintTimerId = -1;
        distanceTraveled = 0;
        oneTimeProps = 0;
        distanceTraveled = transform.position.x;
        GameData.distancePerGame = 0;
        SetState(RunnerState.Normal);
    }
    
    /// <summary>
    /// Listener for GameOver: makes Dead the only state, then calls GameEventManager.UnregisterAll.
    /// </summary>
    private void GameOver()
    {
        renderer.enabled = false;
        SoundManager.PlaySfxHurt();
        SetState( RunnerState.Dead );
        GameEventManager.UnregisterAll();
    }


    

    /// <summary>
    /// A pickup while the timer id is held calls Start on that same timer instead of creating
    /// another, so the duration argument is used only when a new timer is made.
    /// </summary>
    public void SetupMagnet(float duration)
    {
        AppendState( RunnerState.Magnet );

        

        if( magnetBox != null )
        {
            magnetBox.SetActive( true );
            magnetBox.GetComponent<MagnetBox>().SetTarget( transform );
        }


        if( magnetTimerId != -1 )
        {
            Timer timer = TimerManager.GetInstance().GetTimer( magnetTimerId );
            if( timer != null )
            {
                timer.Start();
            }
        }
        else
        {
            Timer timer = TimerManager.GetInstance().CreateTimer( duration, TimerType.Once ,-1);
            timer.Tick += StopMagnet;
            timer.Start();
            magnetTimerId = timer.timerId;
        }
        
    }
    
    /// <summary>
    /// Sprint brings Protection with it, but not through the protection timer, and StopSprint
    /// clears both flags. The sprint and speed-up events fire only when a new timer is made, so a
    /// second pickup during a sprint does not raise the speed again.
    /// </summary>
    public void SetupSprint( float duration)
    {
        AppendState( RunnerState.Sprint );
        AppendState( RunnerState.Protection );
        
        if( sprintTimerId != -1 )
        {
            Timer timer = TimerManager.GetInstance().GetTimer( sprintTimerId );
            
            if( timer != null )
            {
                timer.Start();
            }
        }
        else
        {        
            Timer timer = TimerManager.GetInstance().CreateTimer( duration, TimerType.Once ,-1);
            timer.Tick += StopSprint;
            timer.Start();
            sprintTimerId = timer.timerId;
            GameEventManager.TriggerSprint();
            
            GameEventManager.TriggerSpeedUp(8);
        }
    }

    /// <summary>
    /// Unlike the other power-ups, no timer id is kept here: every call creates and starts a new
    /// timer.
    /// </summary>
    public void SetupHurtless(float duration)
    {
        AppendState( RunnerState.Hurtless);


        Timer timer = TimerManager.GetInstance().CreateTimer(duration, TimerType.Once, -1);
        timer.Tick += StopHurtless;
        timer.Start();

    }


    /// <summary>
    /// Tick handler for the magnet timer; resetting the id to -1 lets the next SetupMagnet create a
    /// new timer, and the box is hidden and the candy list cleared.
    /// </summary>
    void StopMagnet()
    {
        Timer timer = TimerManager.GetInstance().GetTimer( magnetTimerId );
        if( timer != null )
            timer.Stop();
        magnetTimerId = -1;
        SubState( RunnerState.Magnet );
        magnetBox.SetActive(false);
        if( starList != null )
            starList.Clear();
        GameEventManager.TriggerStopMagnet();
    }
    
    /// <summary>
    /// Undoes OnTriggerProtection's PowerUp with the same 0.8 and sets protectionDuration back to
    /// 5, because GameStopIdle may have replaced it with a skill value.
    /// </summary>
    public void StopProtection()
    {
        Timer timer = TimerManager.GetInstance().GetTimer( protectionTimerId );
        if( timer != null )
            timer.Stop();
        protectionTimerId = -1;
        SubState( RunnerState.Protection);
        GameEventManager.TriggerStopProtection();
        PowerDown(0.8f);
        protectionDuration = 5f;
    }
    
    /// <summary>
    /// Clears both flags that SetupSprint set and raises the stop-sprint and slow-down events.
    /// </summary>
    void StopSprint()
    {
        Timer timer = TimerManager.GetInstance().GetTimer( sprintTimerId );
        if( timer != null )
            timer.Stop();
        sprintTimerId = -1;
        SubState( RunnerState.Sprint );
        SubState( RunnerState.Protection );
        GameEventManager.TriggerStopSprint();
        GameEventManager.TriggerSlowDown(12);
    }

    void StopHurtless()
    {
        SubState(RunnerState.Hurtless);
        GameEventManager.TriggerStopHurtless();

    }
    /// <summary>
    /// Stops at most one power-up, by priority: sprint (which also drops its protection), else
    /// protection, else magnet. A magnet running alongside a sprint stays on.
    /// </summary>
    void TryToStopStates()
    {
        if (IsStated(RunnerState.Sprint))
        {
            StopSprint();
        }
        else if (IsStated(RunnerState.Protection))
        {
            StopProtection();
        }
        else if (IsStated(RunnerState.Magnet))
        {
            StopMagnet();
        }
    }
    
    
    /// <summary>
    /// Created once and kept inactive; SetupMagnet activates it and StopMagnet hides it again.
    /// </summary>
    void LoadPrefabs()
    {
        if( magnetBox == null )
        {
            Object MagnetBoxPrefab = Resources.Load("ColliderBox/MagnetBox", typeof(GameObject));
            magnetBox = (GameObject)Instantiate(MagnetBoxPrefab);
            magnetBox.SetActive( false );
            MagnetBoxPrefab = null;
        }   
        
    }
    
    /// <summary>
    /// Each += here has a matching -= in UnregisterEventListener, which OnDestroy calls, so the
    /// events drop this object when it is destroyed.
    /// </summary>
    void RegisterEventListener()
    {
        GameEventManager.GameStart += GameStart;
        GameEventManager.GameOver += GameOver;
        GameEventManager.FlyMode += FlyMode;
        GameEventManager.StopFlyMode += StopFlyMode;
		GameEventManager.GameStopIdle += GameStopIdle;

        GameEventManager.MoveRunnerAndMonster += HandleMoveRunnerAndMonster;
        GameEventManager.ForceShapeShift += HandleForceShapeShift;
    }


    /// <summary>
    /// Maps character index 0 to 4 to a form; any other index sets no form, though a running
    /// power-up is still stopped first.
    /// </summary>
    void HandleForceShapeShift()
    {
        TryToStopStates();
        if( GameState.iCurrentCharacter == 0 )
        {
            GameEventManager.TriggerShapeShifting("tiger"); // #0 GGBond
        }
        else if( GameState.iCurrentCharacter == 1 )
        {
            GameEventManager.TriggerShapeShifting("crane"); // #1 Feifei
        }
        else if( GameState.iCurrentCharacter == 2 )
        {
            GameEventManager.TriggerShapeShifting("monkey"); // #2 Bobe
        }
        else if( GameState.iCurrentCharacter == 3 )
        {            
            GameEventManager.TriggerShapeShifting("deer");
        }
        else if( GameState.iCurrentCharacter == 4 )
        {
            GameEventManager.TriggerShapeShifting("bear"); // #4 STrongPig
        }
    }
    
    void UnregisterEventListener()
    {
        GameEventManager.GameStart -= GameStart;
        GameEventManager.GameOver -= GameOver;
        GameEventManager.FlyMode -= FlyMode;
        GameEventManager.StopFlyMode -= StopFlyMode;
		GameEventManager.GameStopIdle -= GameStopIdle;

        GameEventManager.MoveRunnerAndMonster -= HandleMoveRunnerAndMonster;
        GameEventManager.ForceShapeShift -= HandleForceShapeShift;
    }

    #region Shield & Magnet & Sprint Region
	
	/// <summary>
	/// The first call creates the timer, raises base speed by 0.8 and shows the UI effect. Later
	/// calls while the timer id is held only call Start on that timer, so speed goes up once per
	/// shield.
	/// </summary>
	public void OnTriggerProtection()
	{
        AppendState(RunnerState.Protection);

        if ( protectionTimerId == -1 )
        {
            // protectionDuration is read only when the timer is created, so GameStopIdle sets it
            // before this runs.
            Timer timer = TimerManager.GetInstance().CreateTimer( protectionDuration , TimerType.Once ,-1);
            timer.Tick += StopProtection;
            timer.Start();
            protectionTimerId = timer.timerId;
            GameEventManager.TriggerProtection();
            PowerUp(0.8f);

            GameObject rootObject = GameObject.Find("UI Root");
            GameObject youxiang = (PathologicalGames.PoolManager.Pools["ParticlePool"].Spawn("kubile")).gameObject;
            youxiang.transform.parent = rootObject.transform;
            youxiang.transform.localPosition = Vector3.zero;
            youxiang.transform.localEulerAngles = new Vector3(0,180,0);
            youxiang.transform.localScale = new Vector3(1000,1000,1000);
            youxiang.layer = rootObject.layer;
            if (_gameGUI != null)
            {
                _gameGUI.ShowTouxiang();
            }
        }
        else
        {
            Timer timer = TimerManager.GetInstance().GetTimer( protectionTimerId );
            if( timer != null )
            {
                timer.Start();
            }
        }
		
	}

    #endregion  

    void FlyMode()
    {
        bFlyMode = true;
    }

    void StopFlyMode()
    {
        bFlyMode = false;
    }

    /// <summary>
    /// PowerUp and PowerDown change ActionCtrl.baseVelocity by the same default amount, so a
    /// shield's start and stop leave it where it was.
    /// </summary>
    private void PowerUp(float deltaSpeed = 0.8f)
    {
        GetComponent<ActionCtrl>().baseVelocity += deltaSpeed;
        GameEventManager.TriggerSpeedUp(8);
		SoundManager.PlayCollectPowerupSound();
    }
    
    private void PowerDown(float deltaSpeed = 0.8f)
    {
        GetComponent<ActionCtrl>().baseVelocity -= deltaSpeed;
        GameEventManager.TriggerSlowDown(12);
    }


    void OnDestroy()
    {
        UnregisterEventListener();
        Destroy(pet);
    }

   
    /// <summary>
    /// The pet prefab is chosen by the configured index into this name list; an index past the end
    /// loads no pet.
    /// </summary>
    void LoadPet()
    {
        string[] arrPet = new string[]{"mogu", "tuzi", "xiaoji","WhiteTurnip","xiaodaishu","woniu","longmao","yingwu","xiaohuli","qingwa","yang","qie","shayu"};
        int iPetIndex = PlayerConfig.iCurUsedPet;
        if( iPetIndex >= arrPet.Length )
            return;
        
        string petName = arrPet[iPetIndex];
        Object prefab=Resources.Load("Pets/"+petName);
        pet=(GameObject)Instantiate(prefab);
        prefab = null;

    }
    
    private int oneTimeProps;

    /// <summary>
    /// Listener for GameStopIdle. With the start item, the item is consumed, a sprint starts after
    /// 0.2 s, and a protection skill is scheduled sprintDuration + 0.5 s later (5.5 s by default)
    /// so the shield follows the sprint. Without the item, the protection skill starts at once.
    /// </summary>
    void GameStopIdle()
    {
        PowerupItemAttribute item = PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_KAIJUCHONGCI);
        //有开局重辞道具则触发技能
        if( item != null && item.bUse == true )
        {
            item.bUse = false;
            PlayerConfig.SavePowerupsConfig();
            StartCoroutine(GameStartSprit());

            //调用角色无敌
            CharacterAttribute cattr = PlayerConfig.GetCharacter(GameState.iCurrentCharacter);
            CharacterAttribute chItem =PlayerConfig.GetCharacterAttribute(cattr.id, cattr.curLevel);
            if(chItem.specialSkillType==CharacterSkillType.CA_SKILL_PROTECTION)
            {
                float delay = sprintDuration + 0.5f;
                protectionDuration = chItem.curSkillValue;
                Invoke("OnTriggerProtection", delay);
            }


        }else//无道具，有技能
        {
            CharacterAttribute cattr = PlayerConfig.GetCharacter(GameState.iCurrentCharacter);
            CharacterAttribute chItem =PlayerConfig.GetCharacterAttribute(cattr.id, cattr.curLevel);
            if(chItem.specialSkillType==CharacterSkillType.CA_SKILL_PROTECTION)
            {
                protectionDuration = chItem.curSkillValue;
                OnTriggerProtection();
            }
        }
    }

    /// <summary>
    /// True while GameOverSprint runs; exposed through IsInSiwangChongci.
    /// </summary>
    bool bTriggerSiwangChongci = false;
    public bool IsInSiwangChongci()
    {
        return bTriggerSiwangChongci;
    }
    IEnumerator GameOverSprint()
    {
        bTriggerSiwangChongci = true;

        // Clamps z to 1 and moves the camera by the same amount in z so their offset stays the
        // same: z = 3 gives delta 2, and the camera moves 2 toward negative z. The runner is then
        // lifted to 60% of the viewport height.
        if (transform.position.z > 1.0f)
        {
            Vector3 tmp = transform.position;
            tmp.z = 1.0f;
            float delta = transform.position.z - tmp.z;
            transform.position = tmp;
            tmp = Camera.main.transform.position;
            tmp.z -= delta;
            Camera.main.transform.position = tmp;

            Vector3 pos = Camera.main.WorldToViewportPoint(transform.position);
            Vector3 heightest = Camera.main.ViewportToWorldPoint(new Vector3(pos.x, 0.6f, pos.z));
            tmp = transform.position;
            tmp.y = heightest.y;
            transform.position = tmp;
        }
        // Y is frozen for the sprint; setting then toggling X always leaves X free.
        rigidbody.constraints |= RigidbodyConstraints.FreezePositionY;
        rigidbody.constraints |= RigidbodyConstraints.FreezePositionX;
        rigidbody.constraints ^= RigidbodyConstraints.FreezePositionX;


        SetupSprint(sprintDuration);
        
        GameObject rootObject = GameObject.Find("UI Root");
        GameObject wenzi = NGUITools.AddChild(rootObject, (GameObject)Resources.Load("UI/wenzi/siwangchongci"));
        wenzi.transform.localPosition = Vector3.zero;
        wenzi.transform.localEulerAngles = new Vector3(0, 180, 0);
        wenzi.transform.localScale = new Vector3(600, 600, 600);
        

        // Once the sprint time is over, ActionCtrl ends the sequence; one second later the reborn
        // event fires and the flag clears.
        yield return new WaitForSeconds(sprintDuration);
        
        GetComponent<ActionCtrl>().GameOverSprintEnd();
        
        yield return new WaitForSeconds(1.0f);
        
        GameEventManager.TriggerGameReborn();
        bTriggerSiwangChongci = false;
    }
    
    IEnumerator GameStartSprit()
    {
        yield return new WaitForSeconds(0.2f);
        
        SetupSprint(sprintDuration);

    }
	
	/// <summary>
	/// Choices are tried in order: the free reborn skill while freeRebornCount is above 0, then a
	/// consumed death-sprint item, then a plain reborn event. Only the last two reach ResetJishi,
	/// because the free reborn path returns early.
	/// </summary>
	public void HandleWeak()
	{
        CharacterAttribute chItem =PlayerConfig.GetCharacter(GameState.iCurrentCharacter);

        if (chItem.specialSkillType == CharacterSkillType.CA_SKILL_FREEREBORN
            && freeRebornCount > 0)
        {
            FreeReborn();

            freeRebornCount--;
            return;
        }
        else
        {
            PowerupItemAttribute item = PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_SIWANGCHONGCI);
            if (item != null && item.bUse == true)
            {
                item.bUse = false;
                PlayerConfig.SavePowerupsConfig();
                StartCoroutine(GameOverSprint());
            }
            else
            {	// 无"死亡重辞"道具，直接死亡
                GameEventManager.TriggerGameReborn();
            }
        }
        if (_gameGUI != null)
        {
            _gameGUI.ResetJishi();
        }

	}

    /// <summary>
    /// Moves the runner to the platform reborn point, restores HP and deactivates the object, then
    /// runs a timed sequence: phase 1 and the enemy clear at 0.8 s, phase 2 at 1.3 s. A zero reborn
    /// point leaves the position unchanged.
    /// </summary>
    void FreeReborn()
    {
        PlatformGenerator platforms = (PlatformGenerator)(GameObject.Find("/PlatformManager").GetComponent(typeof(PlatformGenerator)));
        
        Camera.main.GetComponent<CameraTrack>().GamePause();

        Vector3 rebornPoint = platforms.GetRebornPoint();
        if (rebornPoint != Vector3.zero)
        {
            transform.position = rebornPoint;
            collider.enabled = true;
        }

        //恢复血量

        CharacterAttribute cattr = PlayerConfig.GetCharacter(GameState.iCurrentCharacter);
        CharacterAttribute chItem =PlayerConfig.GetCharacterAttribute(cattr.id, cattr.curLevel);

        // Example: MaxLifeHP 170 and curSkillValue 0.5 restore 85 HP.
        lifeHP = GameData.MaxLifeHP * chItem.curSkillValue;
        
        gameObject.SetActive(false);

        // free reborn petrol light
        Object prefabsLight = Resources.Load("Animations/plane_guangsu");
        GameObject petrol = (GameObject)GameObject.Instantiate(prefabsLight);
        petrol.transform.parent = transform;
        petrol.transform.localPosition = new Vector3(0.1f, 0.1f, 0.0f);
        petrol.GetComponent<RebornLight>().runner = transform;
        prefabsLight = null;


        Invoke("FreeRebornPhase1", 0.8f);
        Invoke("ClearEnemyAfterFreeReborn", 0.8f);
        Invoke("FreeRebornPhase2", 1.3f);
    }

    /// <summary>
    /// Brings the runner back: stops its motion, reactivates it, turns gravity and taps back on,
    /// and removes Dead so Update can detect a new fall.
    /// </summary>
    void FreeRebornPhase1()
    {
        rigidbody.velocity = Vector3.zero;
        GetComponent<ActionCtrl>().OnTriggerFlash();
        gameObject.SetActive(true);

        rigidbody.constraints |= RigidbodyConstraints.FreezePositionX;
        rigidbody.constraints |= RigidbodyConstraints.FreezePositionY;
        // Set then toggle clears FreezePositionY whatever its prior value, leaving only X frozen
        // until FreeRebornPhase2 releases it.
        rigidbody.constraints ^= RigidbodyConstraints.FreezePositionY;

        GetComponent<ActionCtrl>().UseGravity(true);

        GetComponent<ActionCtrl>().EnableHandleFailLevel(false);

        GetComponent<ActionCtrl>().CanTap = true;
        GetComponent<Runner>().SubState(RunnerState.Dead);

        animation.Play("run");

        SoundManager.PlaySfxRebornDrop();
    }

    void ClearEnemyAfterFreeReborn()
    {
        SoundManager.PlaySfxClearFullEnemy();
        GameEventManager.TriggerClearFullScreenEnemy();
    }

    /// <summary>
    /// Setting then toggling X frees the runner to move forward again, and the camera then resumes
    /// tracking.
    /// </summary>
    void FreeRebornPhase2()
    {
        rigidbody.constraints |= RigidbodyConstraints.FreezePositionX;
        rigidbody.constraints ^= RigidbodyConstraints.FreezePositionX;
        
        Camera.main.GetComponent<CameraTrack>().GameResume();
    }
}
