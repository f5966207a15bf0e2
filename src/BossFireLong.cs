/*
 * Drives a fire-dragon boss that follows the runner, attacks on a fixed timer and takes damage
 * from lollipop bullets. Awake places it ahead of the runner, plays the entry clip and starts a
 * repeating ExecuteAction loop. ExecuteAction cycles between a roar and attacks and uses Invoke to
 * schedule a short-lived attack collider. OnTriggerEnter lowers blood on each hit; at zero it
 * stops the loop and slows time. A chain of Invokes then restores time (ResetTimescale), fires
 * explosions (PlayExlosingSound), pushes the boss off screen (ExecuteMoveOut) and leaves boss mode
 * (TriggerExit).
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;


public class BossFireLong : MonoBehaviour {

	AnimationState animEntry;
	AnimationState animAttack1;
	AnimationState animAttack2;
	AnimationState animDie;
	AnimationState animHurt;
	AnimationState animIdle;
	
	Vector3 ownpos;
	Vector3 runnerPos;
	Runner runner;
	Transform runnerTrans;
	int iAction = 0;
	float t = 0.0f;
	/// <summary>
	/// Hit points; each lollipop hit removes 3, so 120 lasts exactly 40 hits.
	/// </summary>
	float blood = 120;
	float timescale;
	GameObject attackBox;
	GameObject yanwuFx;
	float offset = 0.1f;
	/// <summary>
	/// Counts every lollipop hit; the hurt reaction keys off multiples of 5.
	/// </summary>
	int lolipopCount = 0;
	bool isDie = false;
	zzx_blur_chrome blur_eff;
	GameObject mainCam;
	/// <summary>
	/// Once true, Update stops tracking the runner and only drifts the boss ahead of it.
	/// </summary>
	bool bExit = false;
	
	/// <summary>
	/// Counts PlayExlosingSound calls; it picks the explosion size and moves later blasts to the
	/// other side.
	/// </summary>
	int count = 0;
	
	void Awake()
	{
		animEntry = animation["entry"];
		animIdle = animation["idle"];
		animAttack1 = animation["attack1"];
		animAttack2 = animation["attack2"];
		animHurt = animation["hurt"];
		animDie = animation["die"];
		animEntry.wrapMode = WrapMode.Once;
		animIdle.wrapMode = WrapMode.Loop;
		animAttack1.wrapMode = WrapMode.Once;
		animAttack2.wrapMode = WrapMode.Once;
		animHurt.wrapMode = WrapMode.Once;
		animDie.wrapMode = WrapMode.Loop;
		
		
		var obj = GameObject.FindGameObjectWithTag(TagManager.Runner);
		runner = obj.GetComponent<Runner>();
		runnerTrans = runner.transform;
		Vector3 runnerPos = runner.transform.position;
		// Starts 2.5 units ahead of the runner and 1 unit above it; Update then pulls it in to the
		// 1.7 unit gap.
		transform.position = new Vector3(runnerPos.x+2.5f, runnerPos.y+1.0f, 0.0f);
		
		animation.Play(animEntry.name);
		animation.CrossFadeQueued(animIdle.name);
		SoundManager.PlaySfxBossPaoxiao();
		
		// First action at 2.0 s, then every 2.5 s. Combined with iAction % 3 this gives a roar at
		// 2.0 s, attacks at 4.5 s and 7.0 s, then a roar at 9.5 s.
		InvokeRepeating("ExecuteAction", 2.0f, 2.5f);
		mainCam = Camera.main.transform.gameObject;
		blur_eff = mainCam.GetComponent<zzx_blur_chrome>();
	}
	
	void ExecuteAction() {
		
		// Remainder 0 is the roar step; 1 and 2 are attack steps, so two attacks follow each roar.
		int iAc = (iAction % 3);
		if (iAc == 0){
			animation.CrossFade(animIdle.name);
			SoundManager.PlaySfxBossPaoxiao();
			var bossUlti = PathologicalGames.PoolManager.Pools["ParticlePool"].Spawn("huolong_idle_fx");
			bossUlti.gameObject.transform.parent = transform.FindChild("joint1");
			bossUlti.transform.localPosition = Vector3.zero;
			bossUlti.transform.localEulerAngles = new Vector3(0,0,0);
		
		}else{
			
			// This guard covers only the attack steps. It returns before iAction++, so the counter
			// stops advancing.
			if (isDie == true){
				return;
			}
			// Random.Range with int bounds excludes the upper bound, so num is 0 or 1 with equal
			// odds.
			int num = Random.Range(0, 2);
			if (num == 0){
				animation.Play(animAttack2.name);
				animation.CrossFadeQueued(animIdle.name);
				var bossUlti = PathologicalGames.PoolManager.Pools["ParticlePool"].Spawn("huolong_attact_02_fx");
				bossUlti.gameObject.transform.parent = transform;
				bossUlti.transform.localPosition = Vector3.zero;
				bossUlti.transform.localEulerAngles = new Vector3(0, 25, 15);
				// The damaging collider exists only from 0.9 s to 1.0 s after the attack starts.
				// DiactiveAttackBox depends on ActiveAttackBox having run first.
				Invoke("ActiveAttackBox", 0.9f);
				Invoke("DiactiveAttackBox", 1.0f);
				Invoke("PlayAttackSound",0.5f);
			}else if (num == 1){
				animation.Play(animAttack1.name);
				animation.CrossFadeQueued(animIdle.name);
				var bossUlti = PathologicalGames.PoolManager.Pools["ParticlePool"].Spawn("huolong_attact_01_fx_trail");
				bossUlti.gameObject.transform.parent = transform;
				bossUlti.transform.localPosition = new Vector3(0.1f, 0.1f, 0.0f);
				Invoke("PlayAttackSound",0.5f);
			}
			
		}
		
		iAction ++;
		
	}
	
	void PlayAttackSound()
	{
		SoundManager.PlaySfxFireLongAttack();
	}
	
	/// <summary>
	/// Loads and spawns a new collider prefab as a child of the boss on every attack, so its local
	/// offset follows the boss's position.
	/// </summary>
	void ActiveAttackBox() {
		
		Object prefab = Resources.Load("ColliderBox/BossAttackBox");
		attackBox = (GameObject)Instantiate(prefab) ;
		attackBox.transform.parent = transform;
		attackBox.transform.localPosition = new Vector3(-1.66f, -0.55f, 1.0f);
	}
	
	/// <summary>
	/// Hides the box at once, because Destroy only takes effect at the end of the frame. It then
	/// shakes the camera as the strike lands.
	/// </summary>
	void DiactiveAttackBox() {
		attackBox.SetActive(false);
		Destroy(attackBox);
		attackBox = null;
		Camera.main.GetComponent<PeriodicShake>().duration = 0.3f;
		Camera.main.GetComponent<PeriodicShake>().magnitude = 0.12f;
		Camera.main.GetComponent<PeriodicShake>().speed = 12.0f;
		Camera.main.GetComponent<PeriodicShake>().PlayShake (true, true, false); 
		
	}
	
	void Start () {
		
	}
	
	void Update () {
		
		// Exit mode: eases toward a point 4 units ahead of the runner at 0.8 × deltaTime per frame
		// and skips the follow logic below.
		if (bExit == true) {
			ownpos.x = runnerTrans.position.x + 4.0f;
			
			ownpos.y = 0.8f;
			ownpos.z = 0.0f;
			transform.position = Vector3.Lerp(transform.position, ownpos, Time.deltaTime * 0.8f);
			return;
		}
		
	
		// If the boss is more than 1.7 units ahead, it eases toward the runner's own position. For
		// example, with the runner at x=10 and the boss at x=12.5, the gap of 2.5 pulls the boss
		// toward x=10 until the gap is 1.7 or less. From then on it is locked at x=11.7, y=0.8.
		if ((transform.position.x - runnerTrans.position.x) > 1.7f) {
			ownpos.x = runnerTrans.position.x;
			ownpos.y = runnerTrans.position.y;
			ownpos.z = 0.0f;
			transform.position = Vector3.Lerp(transform.position, ownpos, 1.0f *  Time.deltaTime);
		}else {
			
			ownpos.x = runnerTrans.position.x + 1.7f;
			ownpos.y = 0.8f;
			ownpos.z = 0.0f;
			transform.position = ownpos;
		}
	}
	
	void OnTriggerEnter(Collider other){
		
		Debug.Log("boss OnTriggerEnter"+other.name);
		// Only lollipop bullets do damage. The bullet is destroyed on impact, so each one counts
		// once.
		if (other.tag == TagManager.BulletLolipop){
			Destroy(other.gameObject);
			var bossbleed = PathologicalGames.PoolManager.Pools["ParticlePool"].Spawn("huolong_shouji_fx");
			bossbleed.gameObject.transform.parent = transform;
			bossbleed.transform.localPosition = Vector3.zero;
			SoundManager.PlaySfxBossHurt();
			lolipopCount ++;
			blood = blood - 3;
			
			if (blood <= 0) {
				isDie = true;

				 // The die clip loops, so while it plays, later hits that keep blood at or below
				 // zero do not restart the death sequence.
				 if (!animation.IsPlaying(animDie.name)) {
						animation.CrossFade(animDie.name);
						CancelInvoke("ExecuteAction");
						SoundManager.PlaySfxFireDragonDie();
						SoundManager.PlayHitFloorFx();
				 		blur_eff.setZero(30);
				 		Invoke("TriggerExit", 3.5f);
						Invoke("ResetTimescale", 1.0f);
						// The current scale is saved before it is divided by 3, so ResetTimescale
						// can restore the exact value.
						timescale = Time.timeScale;
						Time.timeScale = timescale/3;
				}
				 
			}else if (lolipopCount > 0 && (lolipopCount % 5) == 0 && animation.IsPlaying(animIdle.name)) {
				animation.CrossFade(animHurt.name);
				animation.CrossFadeQueued(animIdle.name);
				
				SoundManager.PlaySfxFireDragonDie();
			}
				 
		}
		
	}
	
	/// <summary>
	/// Runs 1.0 s after death, with the Invoke delay counted in game time. It restores the time
	/// scale, releases the blur and starts ten staggered explosions between 0.3 s and 2.4 s. Exit
	/// movement starts at 0.5 s.
	/// </summary>
	void ResetTimescale()
	{
		Time.timeScale = timescale;
		blur_eff.exitZero(30);
		var bossUlti = PathologicalGames.PoolManager.Pools["ParticlePool"].Spawn("huolong_die_L_fx");
		bossUlti.gameObject.transform.parent = transform;
		bossUlti.transform.localPosition = new Vector3(-0.2f, 0.3f, 0.0f);
		
		var bossUlti2 = PathologicalGames.PoolManager.Pools["ParticlePool"].Spawn("huolong_die_L_fx");
		bossUlti2.gameObject.transform.parent = transform;
		bossUlti2.transform.localPosition = new Vector3(0.3f, 0.4f, 0.0f);
		
		SoundManager.PlayExposionSound();
		
		Invoke("ExecuteMoveOut", 0.5f);
		Invoke("PlayExlosingSound",0.3f);
		Invoke("PlayExlosingSound",0.5f);
		Invoke("PlayExlosingSound",0.6f);
		Invoke("PlayExlosingSound",0.7f);
		Invoke("PlayExlosingSound",1.0f);
		Invoke("PlayExlosingSound",1.3f);
		Invoke("PlayExlosingSound",1.4f);
		Invoke("PlayExlosingSound",1.6f);
		Invoke("PlayExlosingSound",2.2f);
		Invoke("PlayExlosingSound",2.4f);
		
	}
	
	void ExecuteMoveOut() {
		bExit = true;
	}
	
	void PlayExlosingSound() {
		
		count ++;
		
		Transform bossUlti = null;
		// count % 3 cycles through sizes: the 1st call spawns M, the 2nd S, the 3rd L, the 4th M
		// again, and so on.
		if ((count % 3) == 0) {
			bossUlti = PathologicalGames.PoolManager.Pools["ParticlePool"].Spawn("huolong_die_L_fx");
		}else if ((count % 3) == 1) {
			bossUlti = PathologicalGames.PoolManager.Pools["ParticlePool"].Spawn("huolong_die_M_fx");
		}else if ((count % 3) == 2) {
			bossUlti = PathologicalGames.PoolManager.Pools["ParticlePool"].Spawn("huolong_die_S_fx");
		}
		
		bossUlti.gameObject.transform.parent = transform;
		float StartXpos = Random.Range(-0.2f, 0.1f);
		float StartYpos = Random.Range(-0.2f, 0.1f);
		
		// From the 5th call on, the x jitter moves from -0.2..0.1 to 0.6..1.0. Local x therefore
		// shifts from -0.9..-0.6 to -0.1..0.3.
		if (count > 4) {
			StartXpos = Random.Range(0.6f, 1.0f);
			StartYpos = Random.Range(-0.2f, 0.0f);
		}
		bossUlti.transform.localPosition = new Vector3(-0.7f + StartXpos, 0.2f+StartYpos, 0.0f);
		SoundManager.PlayExposionSound();
	}
	
	/// <summary>
	/// Scheduled 3.5 s after death. It ends boss mode both through the event manager and by
	/// clearing the global flag.
	/// </summary>
	void TriggerExit() {
		GameEventManager.TriggerExitBossMode();
		SoundManager.PlaySfxRunningDialog();
		GameState.isInBossMode = false;
	}
	
	/// <summary>
	/// Returns the remaining blood, which can go below zero after the killing hit.
	/// </summary>
	public float GetBossHP()
	{
		return blood;
		
	}
}
