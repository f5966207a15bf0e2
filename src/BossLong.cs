/*
 * Drives a dragon boss that follows the runner, alternates a roar with a single attack on a 3 s
 * timer, and reacts to lollipop bullet hits. Awake places it, plays the entry clip and starts the
 * ExecuteAction loop. Hits lower blood. Every 5th hit while idle plays a hurt clip and a HOTween
 * tilt. At zero blood the loop is cancelled, time slows to a third, and Invokes chain
 * ResetTimescale, explosions, ExecuteMoveOut and TriggerExit.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;


public class BossLong : MonoBehaviour {

	AnimationState animEntry;
	AnimationState animIdle;
	AnimationState animAttack;
	AnimationState animHurt1;
	AnimationState animHurt2;
	AnimationState animDie;
	
	Vector3 ownpos;
	Vector3 runnerPos;
	Runner runner;
	Transform runnerTrans;
	int iAction = 0;
	float t = 0.0f;
	/// <summary>
	/// Each lollipop hit removes 3, so 120 hit points last 40 hits.
	/// </summary>
	float blood = 120;
	float timescale;
	GameObject attackBox;
	GameObject yanwuFx;
	float offset = 0.1f;
	int lolipopCount = 0;
	bool isDie = false;
	zzx_blur_chrome blur_eff;
	GameObject mainCam;
	bool bExit = false;
	
	int count = 0;
	
	void Awake()
	{
		animEntry = animation["entry"];
		animIdle = animation["idle"];
		animAttack = animation["attack"];
		animHurt1 = animation["hurt1"];
		animHurt2 = animation["hurt2"];
		animDie = animation["die"];
		animEntry.wrapMode = WrapMode.Once;
		animIdle.wrapMode = WrapMode.Loop;
		animAttack.wrapMode = WrapMode.Once;
		animHurt1.wrapMode = WrapMode.Once;
		animHurt2.wrapMode = WrapMode.Once;
		animDie.wrapMode = WrapMode.Loop;
		
		
		var obj = GameObject.FindGameObjectWithTag(TagManager.Runner);
		runner = obj.GetComponent<Runner>();
		runnerTrans = runner.transform;
		Vector3 runnerPos = runner.transform.position;
		// Spawns 2.5 units ahead of and 1 unit above the runner, at the runner's depth. Update
		// then brings it in to a 1.2 unit gap.
		transform.position = new Vector3(runnerPos.x+2.5f, runnerPos.y+1.0f, runnerPos.z);
		
		animation.Play(animEntry.name);
		animation.CrossFadeQueued(animIdle.name);
		SoundManager.PlaySfxBossPaoxiao();
		
		// First action at 3 s, then every 3 s. With iAction % 2 the roar and the attack alternate:
		// roar at 3 s, attack at 6 s, roar at 9 s.
		InvokeRepeating("ExecuteAction", 3.0f, 3.0f);
		mainCam = Camera.main.transform.gameObject;
		blur_eff = mainCam.GetComponent<zzx_blur_chrome>();
	}
	
	void Start () {
		
	}
	
	void ExecuteAction() {
		
		int iAc = (iAction % 2);
		if (iAc == 0){
			animation.CrossFade(animIdle.name);
			SoundManager.PlaySfxBossPaoxiao();
			var bossUlti = PathologicalGames.PoolManager.Pools["ParticlePool"].Spawn("long_penqi_fx");
			bossUlti.gameObject.transform.parent = transform;
			bossUlti.transform.localPosition = Vector3.zero;
			bossUlti.transform.localEulerAngles = new Vector3(0,0,0);
		
		}else{
			
			// Only the attack step checks for death, and it returns before iAction is incremented.
			if (isDie == true){
				return;
			}
			animation.Play(animAttack.name);
			animation.CrossFadeQueued(animIdle.name);
			var bossUlti = PathologicalGames.PoolManager.Pools["ParticlePool"].Spawn("long_attack_fx");
			bossUlti.gameObject.transform.parent = transform;
			bossUlti.transform.localPosition = Vector3.zero;
			bossUlti.transform.localEulerAngles = new Vector3(0, 25, -15);
			// The damaging collider exists from 1.5 s to 1.7 s after the attack clip starts, a 0.2
			// s window. The attack sound plays at 1 s.
			Invoke("ActiveAttackBox", 1.5f);
			Invoke("DiactiveAttackBox", 1.7f);
			Invoke("PlayAttackSound",1f);
		}
		
		iAction ++;
		
	}
	
	void PlayAttackSound()
	{
		SoundManager.PlaySfxBossLighting();
	}
	
	void ActiveAttackBox() {
		
		Object prefab = Resources.Load("ColliderBox/BossAttackBox");
		attackBox = (GameObject)Instantiate(prefab) ;
		attackBox.transform.parent = transform;
		// Places the box in front of and below the boss, with a negative local z, and parents it
		// so the box moves with the boss.
		attackBox.transform.localPosition = new Vector3(1.16f, -0.65f, -1.0f);
	}
	
	void DiactiveAttackBox() {
		// Hides the box now because Destroy is deferred to the end of the frame, then shakes the
		// camera for the strike.
		attackBox.SetActive(false);
		Destroy(attackBox);
		attackBox = null;
		Camera.main.GetComponent<PeriodicShake>().duration = 0.3f;
		Camera.main.GetComponent<PeriodicShake>().magnitude = 0.12f;
		Camera.main.GetComponent<PeriodicShake>().speed = 12.0f;
		Camera.main.GetComponent<PeriodicShake>().PlayShake (true, true, false); 
		
	}
	
	// Update is called once per frame
	void Update () {
		
		// Exit mode: eases toward a point 4 units ahead of the runner by deltaTime per frame,
		// skipping the follow logic.
		if (bExit == true) {
			ownpos.x = runnerTrans.position.x + 4f;
			ownpos.y = 0.8f;
			ownpos.z = 0.0f;
			transform.position = Vector3.Lerp(transform.position, ownpos, Time.deltaTime);
			return;
		}
		
	
		// If the boss is more than 1.2 units ahead, it eases toward the runner. Otherwise it is
		// pinned at runner.x + 1.2, y = 0.8; for example, with the runner at x=5 the boss sits at
		// x=6.2.
		if ((transform.position.x - runnerTrans.position.x) > 1.2f) {
			ownpos.x = runnerTrans.position.x;
			ownpos.y = runnerTrans.position.y;
			ownpos.z = 0.0f;
			transform.position = Vector3.Lerp(transform.position, ownpos, 1.0f *  Time.deltaTime);
		}else {
			
			ownpos.x = runnerTrans.position.x + 1.2f;
			ownpos.y = 0.8f;
			ownpos.z = 0.0f;
			transform.position = ownpos;
		}
	}
	
	void OnTriggerEnter(Collider other){
		
		if (other.tag == TagManager.BulletLolipop){
			Destroy(other.gameObject);
			var bossbleed = PathologicalGames.PoolManager.Pools["ParticlePool"].Spawn("long_shouji_fx");
			bossbleed.gameObject.transform.parent = transform;
			bossbleed.transform.localPosition = Vector3.zero;
			SoundManager.PlaySfxBossHurt();
			lolipopCount ++;
			blood = blood - 3;
			
			if (blood <= 0) {
				isDie = true;

				 // Because the die clip loops, this check stops later hits from restarting the
				 // death sequence.
				 if (!animation.IsPlaying(animDie.name)) {
						animation.CrossFade(animDie.name);
						CancelInvoke("ExecuteAction");
						SoundManager.PlaySfxBossPaoxiao();
						SoundManager.PlayHitFloorFx();
				 		blur_eff.setZero(30);
				 		Invoke("TriggerExit", 3.5f);
						Invoke("ResetTimescale", 1.0f);
						timescale = Time.timeScale;
						Time.timeScale = timescale/3;
				}
				 
			}else if (lolipopCount > 0 && (lolipopCount % 5) == 0 && animation.IsPlaying(animIdle.name)) {
				
				animation.CrossFade(animHurt1.name);
				animation.CrossFadeQueued(animIdle.name);
				HOTween.To(transform, 0.7f, new TweenParms()
					.Prop("rotation", new Vector3(30, 180, 0))
					.Ease(EaseType.EaseOutBounce));
				HOTween.To(transform, 0.7f, new TweenParms()
					.Prop("rotation", new Vector3(0, 180, 0))
					.Delay(0.7f)
					.Ease(EaseType.EaseOutBounce));
				
			}
				 
		}

	}
	
	/// <summary>
	/// Runs 1.0 s of game time after death. It restores the saved time scale and starts ten
	/// explosions from 0.3 s to 2.4 s; exit movement starts at 0.5 s.
	/// </summary>
	void ResetTimescale()
	{
		Time.timeScale = timescale;
		blur_eff.exitZero(30);
		
		var bossUlti = PathologicalGames.PoolManager.Pools["ParticlePool"].Spawn("baozha_01");
		bossUlti.gameObject.transform.parent = transform;
		bossUlti.transform.localPosition = new Vector3(-0.2f, 0.3f, 0.0f);
		
		var bossUlti2 = PathologicalGames.PoolManager.Pools["ParticlePool"].Spawn("baozha_01");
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
		var bossUlti = PathologicalGames.PoolManager.Pools["ParticlePool"].Spawn("baozha_01");
		bossUlti.gameObject.transform.parent = transform;
		float StartXpos = Random.Range(-0.4f, 0.1f);
		float StartYpos = Random.Range(-0.2f, 0.2f);
		
		// From the 5th call on, x jitter changes from -0.4..0.1 to 1..1.2, so local x moves from
		// -1.1..-0.6 to 0.3..0.5.
		if (count > 4) {
			StartXpos = Random.Range(1f, 1.2f);
			StartYpos = Random.Range(-0.2f, 0.0f);
		}
		bossUlti.transform.localPosition = new Vector3(-0.7f + StartXpos, 0.5f+StartYpos, 0.0f);
		SoundManager.PlayExposionSound();
	}
	
	/// <summary>
	/// Scheduled 3.5 s after death; leaves boss mode through the event manager and the global flag.
	/// </summary>
	void TriggerExit() {
		GameEventManager.TriggerExitBossMode();
		SoundManager.PlaySfxRunningDialog();
		GameState.isInBossMode = false;
	}
	
	public float GetBossHP()
	{
		return blood;
		
	}
}
