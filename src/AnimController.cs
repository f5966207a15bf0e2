/*
 * Turns game events for movement, combat and damage into clip playback on the character's legacy
 * Animation component, and runs the short-range attack chain with its particle effects. Start
 * subscribes the handlers to GameEventManager's static events, caches clip states and wrap modes,
 * and spawns each effect once; OnDestroy removes the same handlers. Each handler records the clip
 * it asked for in lastAnim, which Update reads to chain idle clips. HitMonster counts hits under a
 * timer to arm a combo flag, which the next short-range attack spends as a critical strike.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;

/// <summary>
/// Needs an Animation component that holds every clip named in Start, and a Rigidbody with a
/// collider, which HurtStop and OnFire use.
/// </summary>
public class AnimController : MonoBehaviour {

	/// <summary>
	/// Clip states cached in Start by clip name; the handlers below play them by name.
	/// </summary>
	AnimationState runned;
	AnimationState landed;
	AnimationState rolling;
	AnimationState jumped;
	AnimationState falled;
	AnimationState jumpTwo;
	/// <summary>
	/// fly02, fly03 and fly04, which Sprinted plays in that order, each once at 1.5 times speed.
	/// </summary>
	AnimationState[] sprinted;
	AnimationState died;
	/// <summary>
	/// Reassigned on every Idled call to the idle clip picked at random.
	/// </summary>
	AnimationState idled;
	/// <summary>
	/// run02 and run03; Runned plays one of them at random when insertLivelyRun is set.
	/// </summary>
	AnimationState[] livelyRuns;
	AnimationState normalFly;
	AnimationState huddleUp;
	AnimationState huddleUp2;
	AnimationState flyMode;
	AnimationState huddleUp3;
    AnimationState animAttack;
	AnimationState animThrow;

	/// <summary>
	/// Name of the clip most recently requested, which may not be the one playing: Runned stores
	/// run even when it only queues run behind landing. It stays null until the first handler runs,
	/// and Update checks for that.
	/// </summary>
	string lastAnim;
	/// <summary>
	/// Set by LivelyRun and cleared by the next Runned call that is not waiting on landing.
	/// </summary>
	bool insertLivelyRun;
	/// <summary>
	/// Set by HuddleUp and HuddleUp2 but not by HuddleUp3, so that the next Runned plays landing03
	/// before run.
	/// </summary>
	bool insertRolling;
    /// <summary>
    /// Seconds after a short-range attack during which another attack while running continues the
    /// clip sequence instead of restarting it.
    /// </summary>
    const float continuousAttackInterval = 1.0f;
    /// <summary>
    /// Number of hits that must land while the combo timer runs to arm isCombo.
    /// </summary>
    const int comboHiLime = 2;
    /// <summary>
    /// The three roll clip names, in the order HuddleUp, HuddleUp2 and HuddleUp3 play them.
    /// </summary>
    public static string[] rollOverName = new string[] { "roll over", "roll over02", "roll over03"};


    /// <summary>
    /// Set by FixedUpdate while the counter since the last short-range attack is below
    /// continuousAttackInterval.
    /// </summary>
    private bool isContinuousAttack;
    private bool bBeganAttack;
    /// <summary>
    /// Switches on FixedUpdate's counter; set at the end of each short-range attack and cleared
    /// when the window runs out.
    /// </summary>
    private bool bStartContinuousAttack;
    //攻击时间间隔
    private float attackInterval;
    //短攻击动作索引
    private int shortAttackIdx;
    /// <summary>
    /// After a critical attack, the next attack sets this back to false, so two critical strikes
    /// never come one after another.
    /// </summary>
    private bool bCriticalStrike;

    private PrefabPool refabPool;
    private SpawnPool spawnPool;

    /// <summary>
    /// Non-null only while a combo window is open; ComboTimerComplete sets it back to null.
    /// </summary>
    Timer comboTimer;
    bool isCombo;
    int comboCount;

    // Use this for initialization

    void Awake() {
        // Cached in Awake so it is ready before any Start runs.
        spawnPool = PoolManager.Pools["ParticlePool"];
    }

	void Start () {
		// Each subscription here has a matching removal in OnDestroy. The events are static, so a
		// handler added without its removal keeps this component referenced after it is destroyed.
		GameEventManager.Jumped += Jumped;
		GameEventManager.JumpTwo += JumpTwo;
		GameEventManager.Landed += Landed;
		GameEventManager.Falled += Falled;
		GameEventManager.Runned += Runned;
		GameEventManager.Sprint += Sprinted;
		GameEventManager.Idled += Idled;
		GameEventManager.SpeedUp += SpeedUp;
		GameEventManager.SlowDown += SlowDown;
		GameEventManager.InsertLivelyRun += LivelyRun;
		GameEventManager.HuddleUp += HuddleUp;
		GameEventManager.HuddleUp2 += HuddleUp2;
		GameEventManager.FlyMode += FlyMode;
		GameEventManager.StopFlyMode += StopFlyMode;
		GameEventManager.HuddleUp3 += HuddleUp3;
        GameEventManager.Attack += Attack;

		GameEventManager.Hurt += Hurt;
		GameEventManager.HitMonster += HitMonster;

		// A missing clip gives a null state and the wrapMode lines below throw; only attack is
		// null-checked.
		runned = animation["run"];
		landed = animation["landing"];
		jumped = animation["jump up"];
		falled = animation["jump down"];
		jumpTwo = animation["jump two"];
		sprinted = new AnimationState[3];
		sprinted[0] = animation["fly02"];
		sprinted[1] = animation["fly03"];
		sprinted[2] = animation["fly04"];
		normalFly = animation["fly"];
		died = animation["die"];
		livelyRuns = new AnimationState[2];
		livelyRuns[0] = animation["run02"];
		livelyRuns[1] = animation["run03"];
		huddleUp = animation["roll over"];
		huddleUp2 = animation["roll over02"];
		flyMode = animation["rotation"];
		rolling = animation["landing03"];
		huddleUp3 = animation["roll over03"];
        animAttack = animation["attack"];
		
		// Loop clips play until another handler replaces them. Once clips stop at their end, which
		// lets CrossFadeQueued start the clip queued after them.
		runned.wrapMode = WrapMode.Loop;
		landed.wrapMode = WrapMode.Once;
		jumped.wrapMode = WrapMode.Once;
		falled.wrapMode = WrapMode.Once;
		jumpTwo.wrapMode = WrapMode.Once;
		died.wrapMode = WrapMode.Once;
		normalFly.wrapMode = WrapMode.Loop;
		huddleUp.wrapMode = WrapMode.Loop;
		huddleUp2.wrapMode = WrapMode.Once;
		flyMode.wrapMode = WrapMode.Loop;
		rolling.wrapMode = WrapMode.Once;
		
		for (int i=0; i < livelyRuns.Length; ++i) {
			livelyRuns[i].wrapMode = WrapMode.Once;
		}
		for (int i=0; i < sprinted.Length; ++i) {
			sprinted[i].wrapMode = WrapMode.Once;
			sprinted[i].speed = 1.5f;
		}
		huddleUp3.wrapMode = WrapMode.Once;

        if (animAttack != null) {
            animAttack.wrapMode = WrapMode.Once;
        }

		// The rotation clip runs at 1.5 times speed.
		flyMode.speed = 1.5f;
		insertLivelyRun = false;
		insertRolling = false;

        //预制加入缓存池准备
        if (GameState.iCurrentCharacter == 0)
        {
            GameObject go = PoolManager.Pools["ParticlePool"].Spawn("baoji").gameObject;
            go.transform.localPosition = new Vector3(-1000, 0, 0);

            GameObject go2 = PoolManager.Pools["ParticlePool"].Spawn("gongji_1").gameObject;
            go2.transform.localPosition = new Vector3(-1000, 0, 0);
        }
        else if (GameState.iCurrentCharacter == 1)
        {
            GameObject go = PoolManager.Pools["ParticlePool"].Spawn("ffei_attact_01").gameObject;
            go.transform.localPosition = new Vector3(-1000, 0, 0);

            GameObject go2 = PoolManager.Pools["ParticlePool"].Spawn("ffei_baoji_fx").gameObject;
            go2.transform.localPosition = new Vector3(-1000, 0, 0);
        }
        else if (GameState.iCurrentCharacter == 2)
        {
            GameObject go = PoolManager.Pools["ParticlePool"].Spawn("short_attact_01_fx").gameObject;
            go.transform.localPosition = new Vector3(-1000, 0, 0);

            GameObject baoji = PoolManager.Pools["ParticlePool"].Spawn("bobi_baoji_fx").gameObject;
            baoji.transform.localPosition = new Vector3(-1000, 0, 0);
        }
        else if (GameState.iCurrentCharacter == 3)
        {
            GameObject go = PoolManager.Pools["ParticlePool"].Spawn("xdd_attact_01").gameObject;
            go.transform.localPosition = new Vector3(-1000, 0, 0);

            GameObject go2 = PoolManager.Pools["ParticlePool"].Spawn("xdd_baoji_fx").gameObject;
            go2.transform.localPosition = new Vector3(-1000, 0, 0);
        }
        else if (GameState.iCurrentCharacter == 4)
        {
            GameObject go = PoolManager.Pools["ParticlePool"].Spawn("FireStrikeEffect").gameObject;
            go.transform.localPosition = new Vector3(-1000, 0, 0);
        }

		GameObject shuaidaile = PoolManager.Pools["ParticlePool"].Spawn("shuaidaile").gameObject;
		GameObject perfect = PoolManager.Pools["ParticlePool"].Spawn("perfect").gameObject;
		GameObject kubile = PoolManager.Pools["ParticlePool"].Spawn("kubile").gameObject;
		GameObject siwangchongci = PoolManager.Pools["ParticlePool"].Spawn("siwangchongci").gameObject;
		
		shuaidaile.transform.localPosition = new Vector3(-1000, 0, 0);
		perfect.transform.localPosition = new Vector3(-1000, 0, 0);
		kubile.transform.localPosition = new Vector3(-1000, 0, 0);
		siwangchongci.transform.localPosition = new Vector3(-1000, 0, 0);
	}

    
    //把进使用到的预制放入到缓存池
    private void AddPrefabToPool(string path)
    {
        // Builds a PrefabPool from the Resources path. If the spawn pool's option list does not
        // contain it, a second one is built and added with these settings: two instances
        // preloaded, at most five instances, and despawned instances above ten culled after five
        // seconds, five per pass.
        refabPool = new PrefabPool(Resources.Load<Transform>(path));
        if (!spawnPool._perPrefabPoolOptions.Contains(refabPool))
        {
            refabPool = new PrefabPool(Resources.Load<Transform>(path));
            refabPool.preloadAmount = 2;
            refabPool.limitInstances = true;
            refabPool.limitFIFO = false;
            refabPool.limitAmount = 5;
            refabPool.cullDespawned = true;
            refabPool.cullAbove = 10;
            refabPool.cullDelay = 5;
            refabPool.cullMaxPerPass = 5;
            spawnPool._perPrefabPoolOptions.Add(refabPool);
        }
    }

	void OnDestroy () {
		GameEventManager.Jumped -= Jumped;
		GameEventManager.JumpTwo -= JumpTwo;
		GameEventManager.Landed -= Landed;
		GameEventManager.Falled -= Falled;
		GameEventManager.Runned -= Runned;
		GameEventManager.Sprint -= Sprinted;
		GameEventManager.Idled -= Idled;
		GameEventManager.SpeedUp -= SpeedUp;
		GameEventManager.SlowDown -= SlowDown;
		GameEventManager.InsertLivelyRun -= LivelyRun;
		GameEventManager.HuddleUp -= HuddleUp;
		GameEventManager.HuddleUp2 -= HuddleUp2;
		GameEventManager.FlyMode -= FlyMode;
		GameEventManager.StopFlyMode -= StopFlyMode;
		GameEventManager.HuddleUp3 -= HuddleUp3;
        GameEventManager.Attack -= Attack;

		GameEventManager.Hurt -= Hurt;
		GameEventManager.HitMonster -= HitMonster;
	}

	/// <summary>
	/// Returns the last requested clip name, not a query of what is playing.
	/// </summary>
	public string GetAnimationName() {
		return lastAnim;
	}
    
	/// <summary>
	/// A looping roll that lasts until another handler replaces it; the flag makes the next Runned
	/// play landing03 first.
	/// </summary>
	protected void HuddleUp() {
		lastAnim = huddleUp.name;
		animation.CrossFade(huddleUp.name, 0.1f);
		insertRolling = true;
	}

	protected void HuddleUp2(float duration) {
		// Stretches the clip so it lasts duration seconds: a 0.8 s clip with a duration of 0.4
		// gets speed 2. Duration must be positive to give a finite forward speed.
		huddleUp2.speed = huddleUp2.length / duration;
		lastAnim = huddleUp2.name;
		animation.CrossFade(huddleUp2.name, 0.1f);
		insertRolling = true;
	}

	protected void HuddleUp3(float duration) {
		// Uses the same scaling as HuddleUp2 but leaves insertRolling unset, so no landing03
		// follows.
		huddleUp3.speed = huddleUp3.length / duration;
		lastAnim = huddleUp3.name;
		animation.CrossFade(huddleUp3.name, 0.1f);
	}

	protected void Jumped() {
		lastAnim = jumped.name;
		animation.CrossFade(jumped.name, 0.1f);
	}

	protected void JumpTwo() {
		lastAnim = jumpTwo.name;
		animation.CrossFade(jumpTwo.name, 0.1f);
		// jump down starts when jump two ends, without waiting for another event.
		animation.CrossFadeQueued(falled.name, 0.1f);
	}

	protected void Landed() {
		lastAnim = landed.name;
		animation.CrossFade(landed.name, 0.1f);
		SoundManager.PlayLanded();
	}

	protected void Falled() {
		lastAnim = falled.name;
		animation.CrossFade(falled.name, 0.1f);
	}

	protected void Runned() {
        
		lastAnim = runned.name;
		// While landing plays, run is only queued behind it, and any insert flags stay set for a
		// later call. Otherwise run follows a random lively run, or follows landing03 with shorter
		// 0.05 s fades, or starts directly with the default fade.
		if (animation.IsPlaying(landed.name)) {
			animation.CrossFadeQueued(runned.name, 0.1f);
		} else if (insertLivelyRun) {
			insertLivelyRun = false;
			int i = Random.Range(0, livelyRuns.Length);
			animation.CrossFade(livelyRuns[i].name, 0.1f);
			animation.CrossFadeQueued(runned.name, 0.1f);
		} else if (insertRolling) {
			insertRolling = false;
			animation.CrossFade(rolling.name, 0.05f);
			animation.CrossFadeQueued(runned.name, 0.05f);
		} else {
			animation.CrossFade(runned.name);
		}
	}

	/// <summary>
	/// The first fly clip starts now and the other two are queued, so the three play once each in
	/// order.
	/// </summary>
	public void Sprinted() {
		lastAnim = sprinted[0].name;
		animation.CrossFade(sprinted[0].name, 0.1f);
		animation.CrossFadeQueued(sprinted[1].name, 0.1f);
		animation.CrossFadeQueued(sprinted[2].name, 0.1f);
	}

	public void NormalFly() {
		lastAnim = normalFly.name;
		animation.CrossFade(normalFly.name, 0.1f);
	}

	public void Died() {
		lastAnim = died.name;
		// Play switches at once without a fade, unlike the other handlers.
		animation.Play(died.name);
	}
	
	public void Weak() {
		lastAnim = "wuli";
		animation.Play("wuli");
	}

	private void SpeedUp(float deltaSpeed) {
	
	}

	private void SlowDown(float deltaSpeed) {
	
	}

	private void LivelyRun() {
		insertLivelyRun = true;
	}

	private void FlyMode() {
		lastAnim = flyMode.name;
		animation.CrossFade(flyMode.name, 0.1f);
	}

	private void StopFlyMode() {
		// Ending fly mode plays jump down.
		Falled();
	}

    private void Hurt() {
		// The motion to resume is the first of run, jump up, jump two and jump down that is
		// playing, checked in that order; if none is playing, lastAnim is used.
		string playingAnim = lastAnim;
		string[] patterns = {runned.name, jumped.name, jumpTwo.name, falled.name};
		for (int i=0; i < patterns.Length; ++i) {
			if (animation.IsPlaying(patterns[i])) {
				playingAnim = patterns[i];
				break;
			}
		}

        string hurtAnimName = "shoushang";
    	// shoushang goes on layer 1 at full weight so it overrides the layer-0 motion; the motion
    	// is queued after it, except jump two, after which nothing is queued.
    	animation[hurtAnimName].layer = 1;
    	animation[hurtAnimName].weight = 1.0f;
        animation.CrossFade(hurtAnimName);
        if (playingAnim != jumpTwo.name) {
        	animation.CrossFadeQueued(playingAnim);
        }
        lastAnim = hurtAnimName;

		StartCoroutine(HurtStop());
    }

    IEnumerator HurtStop() {
    	// Position X is frozen for 0.1 s to stall forward motion during the hurt reaction, then
    	// cleared, also when another hurt within the 0.1 s has already cleared it.
    	rigidbody.constraints |= RigidbodyConstraints.FreezePositionX;
    	
    	yield return new WaitForSeconds(0.1f);
    	rigidbody.constraints &= ~RigidbodyConstraints.FreezePositionX;
    }

    private void Attack(AttackState state ) {
        if (state == AttackState.LongRange) {
            // Finds the motion to resume the same way Hurt does.
            string playingAnim = lastAnim;
            string[] patterns = { runned.name, jumped.name, jumpTwo.name, falled.name };
            for (int i = 0; i < patterns.Length; ++i) {
                if (animation.IsPlaying(patterns[i])) {
                    playingAnim = patterns[i];
                    break;
                }
            }

            // A set without the attack clip (see Start) keeps its motion and still fires.
            if (animAttack != null) lastAnim = animAttack.name;
            // The bullet appears 0.15 s after the punch starts, through OnFire.
            float onFireDelay = 0.15f;
            if (animAttack != null) animation.Play(animAttack.name);
			SoundManager.PlayPunchSfx();
            if (playingAnim != jumpTwo.name) {
                animation.CrossFadeQueued(playingAnim);
            }
            StartCoroutine(OnFire(onFireDelay));
        } else if (state == AttackState.BossRange) {
            // Plays on layer 1 at 1.2 times speed; unlike the other attacks, nothing is queued
            // after it.
            string animName = "throwAttack";
            animation[animName].layer = 1;
            animation[animName].weight = 1.0f;
            animation[animName].speed = 1.2f;
            animation.CrossFade(animName);

			// The integer Random.Range excludes the top value, so pos is 0 to 3. With 0 the name
			// is Bullet_lolipop; with 1 to 3 the digit is appended, for example Bullet_lolipop2.
			int pos = UnityEngine.Random.Range(0, 4);
			string throwObjName = "Bullet_lolipop";
			if (pos != 0)
				throwObjName = "Bullet_lolipop" + pos;
			
			GameObject throwObj = PoolManager.Pools["ParticlePool"].Spawn(throwObjName).gameObject;
			// The thrown object spawns 0.2 right of and 0.2 above this object.
			throwObj.transform.position = new Vector3(transform.position.x + 0.2f, transform.position.y + 0.2f, transform.position.z);


			SoundManager.PlaySfxBossLolipop();
        }

        else if (state == AttackState.ShortRange && !bBeganAttack)
        {
            // Set here and cleared by OnPunchComplete at the end of this same call, so it only
            // blocks a short-range Attack raised from inside it, such as from a handler of an
            // event fired below.
            bBeganAttack = true;
            //检查范围内有没有怪
            GameEventManager.TriggerCheckHit();
            //检查是否连击
            if (bCriticalStrike)
            {
                // The attack after a critical one is never critical and does not read isCombo, so
                // an armed combo waits for the attack after that.
                bCriticalStrike = false;
            }
            else
            {
                bCriticalStrike = IsCriticalStrike();
            }

            string playingAnim = lastAnim;
            string[] patterns = { runned.name, jumped.name, jumpTwo.name, falled.name };
            for (int i = 0; i < patterns.Length; ++i)
            {
                if (animation.IsPlaying(patterns[i]))
                {
                    playingAnim = patterns[i];
                    break;
                }
            }
            //攻击的三个动作
            string[] shortAttackName = new string[] { "short attack01", "short attack02", "short attack03", "short attack03" };

            if (bCriticalStrike)
            {
                shortAttackIdx = 3;
            }
            else
            {
                // Any resumed clip other than run, such as a jump, or an attack or idle name taken
                // from lastAnim, uses index 2.
                if (playingAnim != runned.name)
                {
                    shortAttackIdx = 2;
                }
                else
                {
                    if (isContinuousAttack)
                    {
                    // While running inside the window, the attack takes the index the previous
                    // attack left, and 4 wraps to 0. Trace: 0, 1, 2, then 2 becomes 4 and wraps,
                    // so 0 again; a critical attack (3) also leaves 4.
                    if (shortAttackIdx >= shortAttackName.Length)
                        shortAttackIdx = 0;
                    }
                    else
                    {
                        // Outside the window the sequence restarts at the first clip.
                        shortAttackIdx = 0;
                    }
                }
            }

            string animName = shortAttackName[shortAttackIdx];
            // Layer 1 at full weight lets the punch override the running or jumping motion; the
            // motion is queued to resume afterwards.
            animation[animName].layer = 1;
            animation[animName].weight = 1.0f;
            animation[animName].speed = 1.2f;
            animation.CrossFade(animName);


            if (playingAnim != jumpTwo.name)
            {
                animation.CrossFadeQueued(playingAnim);
            }


            lastAnim = animName;
            // Character 0, and any id above 4, uses this default set.
            string[] effectName = { "gongji_1", "gongji_2", "gongji_3", "baoji"};

            //*****设置不同角色的不同攻击效果********
            if (GameState.iCurrentCharacter == 1)
            {
                effectName = null;
                effectName = new string[] { "ffei_attact_01", "ffei_attact_02", "ffei_attact_03", "ffei_baoji_fx" };
            }
            else if (GameState.iCurrentCharacter == 2)
            {
                effectName = null;
                effectName = new string[] { "short_attact_01_fx", "short_attact_02_fx", "short_attact_03_fx", "bobi_baoji_fx" };
            }
            else if (GameState.iCurrentCharacter == 3)
            {
                effectName = null;
                effectName = new string[] { "xdd_attact_01", "xdd_attact_02", "xdd_attact_03", "xdd_baoji_fx" };
            }
            else if (GameState.iCurrentCharacter == 4)
            {
                effectName = null;
                effectName = new string[] { "FireStrikeEffect", "FireStrikeEffect", "FireStrikeEffect", "crq_baoji_fx" };
            }

            // The effect index is the clip index, so every effect set needs four entries in clip
            // order.
            ShortAttackParticle(effectName[shortAttackIdx], shortAttackIdx, GameState.iCurrentCharacter);

            //攻击动作播放到第二个时，下次不在按顺序播放而是再次触发第二个，以此类推
            if (shortAttackIdx == 2)
            {
                shortAttackIdx += 2;
            }
            else
            {
                ++shortAttackIdx;
            }

            SoundManager.PlaySfxHitStart();
            // OnPunchStart zeroes and pauses the window counter, and OnPunchComplete starts it
            // again, so the window is measured from this attack.
            OnPunchStart();

            CheckHitEnemy();
            OnPunchComplete();
        }
    }

    IEnumerator OnFire(float delay) {
    	yield return new WaitForSeconds(delay);
    	// Waits, then instantiates a new bullet from Resources rather than from the pool, 0.2
    	// right of the collider's bounds centre; the prefab must load as a GameObject for the cast
    	// to succeed.
    	Object prefab = Resources.Load("props/armory/quantao bullet");
    	GameObject bullet = (GameObject)Instantiate(prefab);
    	bullet.transform.position = transform.rigidbody.collider.bounds.center + new Vector3(0.2f, 0, 0);
    }

	//短程攻击效果
	//不同角色不同效果
    private void ShortAttackParticle(string effecname, int animIdx, int characterid = 0)
    {
        // Each branch spawns the effect, parents it to this object at local zero with unit scale,
        // then adjusts it per character; ids outside 0 to 4 spawn nothing.
        if (characterid == 0)
        {
            GameObject go = PoolManager.Pools["ParticlePool"].Spawn(effecname).gameObject;
            go.transform.parent = transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = new Vector3(1, 1, 1);
            // Indexes 2 and 3 clear the effect's local rotation.
            if (animIdx >= 2)
            {
                go.transform.localEulerAngles = new Vector3(0, 0, 0);
            }
            if (animIdx == 3)
            {
                // The index-3 effect sits 0.1 higher and also spawns gongji_3 through a recursive
                // call with index 2 and the default character 0; that call does not recurse again,
                // since index 2 skips this branch.
                go.transform.localPosition = new Vector3(0, 0.1f, 0);
                ShortAttackParticle("gongji_3", 2);
            }
        }
        else if (characterid == 1 || characterid == 2)
        {
            GameObject go = PoolManager.Pools["ParticlePool"].Spawn(effecname).gameObject;
            go.transform.parent = transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = new Vector3(1, 1, 1);
        }
        else if (characterid == 3 )
        {
            GameObject go = PoolManager.Pools["ParticlePool"].Spawn (effecname).gameObject;
            go.transform.parent = transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = new Vector3(1, 1, 1);
        }
        else if (characterid == 4)
        {
            Debug.Log(" crq effect name " + effecname);
            GameObject go = PoolManager.Pools["ParticlePool"].Spawn(effecname).gameObject;
            go.transform.parent = transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = new Vector3(1, 1, 1);
            Debug.Log("shortattack animIdx "+ animIdx);
            // These ifs are not exclusive, so the last match wins: 0 gives (10,90,0), 1 gives
            // (90,90,0), and 2 and 3 give (30,90,0).
            if(animIdx == 0)
            {
                go.transform.localEulerAngles = new Vector3(10, 90, 0);
            }
             if (animIdx >= 1)
            {
                go.transform.localEulerAngles = new Vector3(90, 90, 0);
            }
             if (animIdx >= 2)
            {
                go.transform.localEulerAngles = new Vector3(30, 90, 0);
            }
        }
    }

    

    private void CheckHitEnemy()
    {
        // Reports a critical attack with one event, or any other attack with another, right after
        // TriggerCheckHit.
        if (bCriticalStrike)
        {
            GameEventManager.TriggerCriticalStrike();
        }
        else
        {
            GameEventManager.TriggerClearAttackRange();
        }
    }

    private void OnPunchStart()
    {
        attackInterval = 0;
        bStartContinuousAttack = false;
    }

    private void OnPunchComplete()
    {
        bBeganAttack = false;
        bStartContinuousAttack = true;
    }

	/// <summary>
	/// Plays one of three idle clips at random, once. When it ends, Update sees that it has stopped
	/// and calls Idled again, so idles chain with a fresh pick until another handler changes
	/// lastAnim.
	/// </summary>
	protected void Idled() {
		string[] idleName = {"idle A01", "idle C03", "idle D04"};
		int index = UnityEngine.Random.Range(0, idleName.Length);
		lastAnim = idleName[index];
		animation.CrossFade(lastAnim);
		idled = animation[lastAnim];
		idled.wrapMode = WrapMode.Once;
	}

    void Update()
    {
        // Only idle names are chained; a finished clip of any other kind leaves the character on
        // it.
        if( null != lastAnim &&  lastAnim.Contains("idle") && !animation.IsPlaying (lastAnim))
        {
           Idled ();
        }
    }

	void FixedUpdate() {
        if (bStartContinuousAttack)
        {
            // With a 0.02 s fixed step the window lasts 50 steps; isContinuousAttack stays true
            // until the sum reaches 1.0, and then the counter stops.
            attackInterval += Time.fixedDeltaTime;
            if (attackInterval >= continuousAttackInterval)
            {
                attackInterval = 0;
                isContinuousAttack = false;
                bStartContinuousAttack = false;
            }
            else
            {
                isContinuousAttack = true;
            }
        }
    }

    bool IsCriticalStrike()
    {
        // Reads and clears isCombo, so one armed combo gives at most one critical strike.
        bool ret = isCombo;
        if (isCombo)
        {
            isCombo = false;
        }
        return ret;
    }

    void HitMonster()
    {
        // The first hit creates a 1.5 s one-shot timer and counts 1. A second hit while the timer
        // is not stopped counts 2, reaches comboHiLime, resets the count and arms isCombo without
        // calling Restart, so the flag lasts until ComboTimerComplete runs or an attack spends it.
        // Any hit that leaves the count below 2 calls Restart instead.
        if (null == comboTimer)
        {
            comboTimer = TimerManager.GetInstance().CreateTimer(1.5f, TimerType.Once, -1);
            comboTimer.OnComplete += ComboTimerComplete;
            comboTimer.Start();
            ++comboCount;
        }
        else
        {
            if (!comboTimer.IsStop())
            {
                ++comboCount;
            }   

            if (comboCount >= comboHiLime)
            {
                comboCount = 0;
                isCombo = true;
            }
            else
            {
                comboTimer.Restart();
            }
        }
    }

    void ComboTimerComplete()
    {
        // Closes the window: an unspent combo is dropped, and the next HitMonster creates a new
        // timer.
        comboCount = 0;
        comboTimer = null;
        isCombo = false;


    }
}
