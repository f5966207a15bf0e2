using UnityEngine;

// Triggered by other scripts and received by superior logical scripts
// Triggered by superior logical scripts and received by other scripts

public static class GameEventManager
{
	#region Event Trigger
	/// <summary>
	/// Trigger the event of game start.
	/// </summary>
	public static void TriggerGameStart ()
	{
		// Raising an event with no subscribers would throw NullReferenceException, so every
		// trigger below checks for null first and silently does nothing when no one is listening.
		if (GameStart != null) {
			// Listeners run in subscription order. If one throws, the rest are skipped and the
			// exception reaches the caller of the trigger.
			GameStart ();	
		}
	}

	/// <summary>
	/// Trigger the event of game over.
	/// </summary>
	public static void TriggerGameOver ()
	{
		if (GameOver != null) {
			GameOver ();
		}
	}

	/// <summary>
	/// Trigger the event of game pause.
	/// </summary>
	public static void TriggerGamePause ()
	{
		if (GamePause != null) {
			GamePause ();
		}
	}

	/// <summary>
	/// Trigger the event of game resume.
	/// </summary>
	public static void TriggerGameResume ()
	{
		if (GameResume != null) {
			GameResume ();
		}
	}

	/// <summary>
	/// Trigger the event of game reborn.
	/// </summary>
	public static void TriggerGameReborn ()
	{
		if (GameReborn != null) {
			GameReborn ();
		}
	}

	/// <summary>
	/// Raises GotoRewardScene. The trigger and the event have different names, so search for both
	/// when tracing it.
	/// </summary>
	public static void TriggerRewardScene ()
	{
		if (GotoRewardScene != null) {
			GotoRewardScene ();	
		}
	}

	/// <summary>
	/// Trigger the event of landing.
	/// </summary>
	public static void TriggerLanded ()
	{
		if (Landed != null) {
			Landed ();
		}
	}
	/// <summary>
	/// Trigger the event of jumping.
	/// </summary>
	public static void TriggerJumped ()
	{
		if (Jumped != null) {
			Jumped ();
		}
	}

	public static void TriggerJumpTwo ()
	{
		if (JumpTwo != null) {
			JumpTwo ();
		}
	}

	/// <summary>
	/// Trigger the event of entering the huddle up mode.
	/// </summary>
	public static void TriggerHuddleUp ()
	{
		if (HuddleUp != null) {
			HuddleUp ();
		}
	}

	/// <summary>
	/// Trigger the event of a attack
	/// </summary>
	public static void TriggerAttack (AttackState state)
	{
		if (Attack != null) {
			Attack (state);	
		}
	}

	/// <summary>
	/// Trigger the event of clearing attack range
	/// </summary>
	public static void TriggerClearAttackRange ()
	{
		if (ClearAttackRange != null) {
			ClearAttackRange ();	
		}
	}

	public static void TriggerClearFullScreenEnemy ()
	{
		if (ClearFullScreenEnemy != null) {
			ClearFullScreenEnemy ();	
		}
	}

	/// <summary>
	/// Passes status and the reply object through unchanged. Listeners must decide how to read
	/// status and whether o can be null.
	/// </summary>
	public static void TriggerNetworkGacha (int status, Gacha_Return o)
	{
		if (NetworkGachaResult != null) {
			NetworkGachaResult (status, o);
		}	
	}

	/// <summary>
	/// Like the gacha trigger, id, status and o reach every NetworkResult listener as given. Each
	/// listener has to filter by id itself.
	/// </summary>
	public static void TriggerNetwork (int id, int status, Login_Return o)
	{
		if (NetworkResult != null) {
			NetworkResult (id, status, o);	
		}
	}

	/// <summary>
	/// HuddleUp2 and HuddleUp3 are separate events from HuddleUp. Raising one never raises the
	/// others.
	/// </summary>
	public static void TriggerHuddleUp2 (float param)
	{
		if (HuddleUp2 != null) {
			HuddleUp2 (param);
		}
	}

	public static void TriggerHuddleUp3 (float param)
	{
		if (HuddleUp3 != null) {
			HuddleUp3 (param);
		}
	}

	/// <summary>
	/// Trigger the event of entering the fall mode.
	/// </summary>
	public static void TriggerFalled ()
	{
		if (Falled != null) {
			Falled ();
		}
	}

	/// <summary>
	/// Trigger the event of entering the run mode.
	/// </summary>
	public static void TriggerRunned ()
	{
		if (Runned != null) {
			Runned ();
		}
	}

	/// <summary>
	/// Trigger the event of entering the idle mode.
	/// </summary>
	public static void TriggerIdled ()
	{
		if (Idled != null) {
			Idled ();
		}
	}

	public static void TriggerFlyMode ()
	{
		if (FlyMode != null) {
			FlyMode ();
		}
	}

	public static void TriggerStopFlyMode ()
	{
		if (StopFlyMode != null) {
			StopFlyMode ();
		}
	}

	public static void TriggerSprint ()
	{
		if (Sprint != null) {
			Sprint ();
		}
	}

	public static void TriggerStopSprint ()
	{
		if (StopSprint != null) {
			StopSprint ();
		}
	}

	public static void TriggerMagnet ()
	{
		if (Magnet != null) {
			Magnet ();
		}
	}

	public static void TriggerStopMagnet ()
	{
		if (StopMagnet != null) {
			StopMagnet ();
		}
	}

	public static void TriggerProtection ()
	{
		if (Protection != null) {
			Protection ();
		}
	}

	public static void TriggerStopProtection ()
	{
		if (StopProtection != null) {
			StopProtection ();
		}
	}

	public static void TriggerHurtless ()
	{
		if (Hurtless != null) {
			Hurtless ();
		}
	}

	public static void TriggerStopHurtless ()
	{
		if (StopHurtless != null) {
			StopHurtless ();
		}
	}

	/// <summary>
	/// Matching is exact and case-sensitive, so "Tiger" or " tiger" raises nothing. An unknown or
	/// null name is ignored. If the name matches but that form has no listener, the later branches
	/// cannot match either, so nothing is raised.
	/// </summary>
	public static void TriggerShapeShifting (string beastName)
	{
		if (beastName == "tiger" && TransformIntoTiger != null) {
			TransformIntoTiger ();
		} else if (beastName == "bear" && TransformIntoBear != null) {
			TransformIntoBear ();
		} else if (beastName == "deer" && TransformIntoDeer != null) {
			TransformIntoDeer ();
		} else if (beastName == "crane" && TransformIntoCrane != null) {
			TransformIntoCrane ();
		} else if (beastName == "monkey" && TransformIntoMonkey != null) {
			TransformIntoMonkey ();
		}
	}

	/// <summary>
	/// Uses the same exact names as TriggerShapeShifting. A start and its stop must be called with
	/// the same string to pair up. The branch order differs from the start method, but since the
	/// names are distinct this changes nothing.
	/// </summary>
	public static void TriggerStopShapeShifting (string beastName)
	{
		if (beastName == "crane" && StopTransformIntoCrane != null) {
			StopTransformIntoCrane ();
		} else if (beastName == "bear" && StopTransformIntoBear != null) {
			StopTransformIntoBear ();
		} else if (beastName == "tiger" && StopTransformIntoTiger != null) {
			StopTransformIntoTiger ();
		} else if (beastName == "deer" && StopTransformIntoDeer != null) {
			StopTransformIntoDeer ();
		} else if (beastName == "monkey" && StopTransformIntoMonkey != null) {
			StopTransformIntoMonkey ();
		}
	}

	/// <summary>
	/// Trigger the event of destroying block.
	/// </summary>
	public static void TriggerDestroyBlock ()
	{
		if (DestroyBlock != null) {
			DestroyBlock ();
		}
	}

	/// <summary>
	/// Trigger the event of collecting coin.
	/// </summary>
	public static void TriggerCollectCoin (int type, GameObject obj, int id)
	{
		// Arguments are forwarded in the order (type, obj, id). This matches CollectCointEvent,
		// whose last parameter is named i.
		if (CollectCoin != null) {
			CollectCoin (type, obj, id);
		}
	}
	

	/// <summary>
	/// Trigger the event of speed up.
	/// </summary>
	public static void TriggerSpeedUp (float deltaSpeed)
	{
		// Passes the speed change as given. Whether it is added or scaled is up to the listeners.
		if (SpeedUp != null) {
			SpeedUp (deltaSpeed);
		}
	}

	/// <summary>
	/// Trigger the event of slow down.
	/// </summary>
	public static void TriggerSlowDown (float deltaSpeed)
	{
		if (SlowDown != null) {
			SlowDown (deltaSpeed);
		}
	}

	public static void TriggerInsertLivelyRun ()
	{
		if (InsertLivelyRun != null) {
			InsertLivelyRun ();	
		}
	}

	public static void TriggerFireMissles ()
	{
		if (FireMissles != null) {
			FireMissles ();
		}
	}

	public static void TriggerGameTransitionComplete ()
	{
		if (GameTransitionComplete != null) {
			GameTransitionComplete ();
		}
	}

	/// <summary>
	/// sceneid is forwarded without any range check.
	/// </summary>
	public static void TriggerChangeGameScene (int sceneid)
	{
		if (ChangeGameScene != null) {
			ChangeGameScene (sceneid);
		}
	}

	public static void TriggerTryJump ()
	{
		if (TryJump != null) {
			TryJump ();
		}
	}

	public static void TriggerPlayIdle ()
	{
		if (GamePlayIdle != null) {
			GamePlayIdle();	
		}
	}

	public static void TriggerStopIdle ()
	{
		if (GameStopIdle != null) {
			GameStopIdle();	
		}
	}

	public static void TriggerHurt ()
	{
		if (Hurt != null) {
			Hurt ();
		}
	}

	public static void TriggerCriticalStrike ()
	{
		if (CriticalStrike != null) {
			CriticalStrike ();
		}
	}

	public static void TriggerHitMonster ()
	{
		if (HitMonster != null) {
			HitMonster ();
		}
	}

	public static void TriggerCheckHit ()
	{
		if (CheckHit != null) {
			CheckHit ();	
		}
	}

	/// <summary>
	/// Raises UpdateEnergy. The method name is spelled differently from the event.
	/// </summary>
	public static void TriggerUpdateEngergy ()
	{
		if (UpdateEnergy != null) {
			UpdateEnergy ();
		}
	}

	public static void TriggerEndLoopTutorial (int id)
	{
		if (EndTutorialLoop != null) {
			EndTutorialLoop (id);
		}
	}

	public static void TriggerShowTutorial (int id)
	{
		if (ShowTutorial != null) {
			ShowTutorial (id);
		}
	}

	public static void TriggerDismissTipDialogue ()
	{
		if (DismissTipDialog != null) {
			DismissTipDialog ();
		}
	}

	public static void TriggerEnterQteMode ()
	{
		if (EnterQteMode != null) {
			EnterQteMode ();
		}
	}

	public static void TriggerExitQteMode ()
	{
		if (ExitQteMode != null) {
			ExitQteMode ();
		}
	}

	public static void TriggerMoveRunnerAndMonster ()
	{
		if (MoveRunnerAndMonster != null) {
			MoveRunnerAndMonster ();
		}
	}
	public static void TriggerReplacePlatform ()
	{
		if (ReplacePlatform != null) {
			ReplacePlatform ();
		}
	}

	public static void TriggerEnterBossMode ()
	{
		if (EnterBossMode != null) {
			EnterBossMode ();
		}
	}

	public static void TriggerExitBossMode ()
	{
		if (ExitBossMode != null) {
			ExitBossMode ();
		}
	}
	public static void TriggerReplaceBossPlatform ()
	{
		if (ReplaceBossPlatform != null) {
			ReplaceBossPlatform ();
		}
	}

	/// <summary>
	/// ForceShapeShift carries no beast name. Listeners of TransformIntoTiger and the other forms
	/// are not raised by it.
	/// </summary>
	public static void TriggerForceShapeShift ()
	{
		if (ForceShapeShift != null) {
			ForceShapeShift ();
		}
	}

	/// <summary>
	/// Raises ShapeShiftReplacePlatform, which is a different event from ReplacePlatform and
	/// ReplaceBossPlatform.
	/// </summary>
	public static void TriggerForceShapeShiftReplacePlatform ()
	{
		if (ShapeShiftReplacePlatform != null) {
			ShapeShiftReplacePlatform ();
		}
	}

	/// <summary>
	/// TransformIntoOther takes a numeric id instead of the string names used by
	/// TriggerShapeShifting. The two paths raise different events.
	/// </summary>
	public static void TriggerTransformToOther (int id)
	{
		if (TransformIntoOther != null) {
			TransformIntoOther (id);
		}
	}

	public static void TriggerShowGamecodeGift ()
	{
		if (ShowGameCodeGift != null) {
			ShowGameCodeGift ();
		}
	}

	public static void TriggerShowGamecodeError ()
	{
		if (ShowGameCodeError != null) {
			ShowGameCodeError ();
		}
	}

	/// <summary>
	/// Raises MoveOutofScecondMenu, spelled as declared. dir is forwarded without any check.
	/// </summary>
	public static void TriggerMoveoutofSecondMenu (int dir)
	{
		if (MoveOutofScecondMenu != null) {
			MoveOutofScecondMenu (dir);
		}
	}

	public static void TriggerBuyGiftPack (int type)
	{
		if (BuyGiftPack != null) {
			BuyGiftPack (type);	
		}
	}
	#endregion

	#region Event Handlers

	#region Delegate
	/// <summary>
	/// Game event.
	/// </summary>
	public delegate void GameEvent ();

	/// <summary>
	/// Game event with GameObject parameter.
	/// </summary>
	public delegate void GameEventWithGO (GameObject go);

	/// <summary>
	/// Game event with int parameter.
	/// </summary>
	public delegate void GameEventWithInt (int param);

	/// <summary>
	/// Game event with float parameter.
	/// </summary>
	public delegate void GameEventWithFloat (float param);

	/// <summary>
	/// Collect coin event.
	/// </summary>
	public delegate void CollectCointEvent (int type, GameObject obj, int i);

	/// <summary>
	/// Change speed event.
	/// </summary>
	public delegate void ChangeSpeedEvent (float deltaSpeed);

	/// <summary>
	/// Separate delegate types with matching signatures, such as ChangeSpeedEvent and
	/// GameEventWithFloat, are still distinct types. A variable of one cannot be assigned to an
	/// event of the other, although the same method can subscribe to both.
	/// </summary>
	public delegate void GameAttackEvent (AttackState state);

	public delegate void NetworkEvent (int id, int status, Login_Return o);

	public delegate void NetworkGachaEvent (int status, Gacha_Return o);
	#endregion

	#region Event
	/// <summary>
	/// Occurs when game start.
	/// </summary>
	public static event GameEvent GameStart;

	/// <summary>
	/// Occurs when game over.
	/// </summary>
	public static event GameEvent GameOver;

	/// <summary>
	/// Occurs when game pause.
	/// </summary>
	public static event GameEvent GamePause;

	/// <summary>
	/// Occurs when game resume.
	/// </summary>
	public static event GameEvent GameResume;

	/// <summary>
	/// These events are static, so a subscriber stays attached across scene loads until it removes
	/// itself with -= or UnregisterAll clears it. A destroyed object left subscribed is still
	/// called.
	/// </summary>
	public static event GameEvent GameReborn;

	public static event GameEvent GamePlayIdle;
	public static event GameEvent GameStopIdle;

	public static event GameEvent Runned;

	public static event GameEvent Landed;

	/// <summary>
	/// Occurs when jumping.
	/// </summary>
	public static event GameEvent Jumped;

	/// <summary>
	/// Occurs when jumping.
	/// </summary>
	public static event GameEvent JumpTwo;

	/// <summary>
	/// Occurs when falling.
	/// </summary>
	public static event GameEvent Falled;

	/// <summary>
	/// Occurs when idling.
	/// </summary>
	public static event GameEvent Idled;

	/// <summary>
	/// Occurs when huddle up.
	/// </summary>
	public static event GameEvent HuddleUp;

	public static event GameEvent FlyMode;

	public static event GameEvent StopFlyMode;

	public static event GameEvent TryJump;

	public static event GameEvent Hurt;

	public static event GameEvent Magnet;
	public static event GameEvent StopMagnet;

	public static event GameEvent Sprint;
	public static event GameEvent StopSprint;

	public static event GameEvent Protection;
	public static event GameEvent StopProtection;

	public static event GameEvent Hurtless;
	public static event GameEvent StopHurtless;

	public static event GameEvent TransformIntoTiger;
	public static event GameEvent TransformIntoDeer;
	public static event GameEvent TransformIntoBear;
	public static event GameEvent TransformIntoCrane;
	public static event GameEvent TransformIntoMonkey;

	public static event GameEvent StopTransformIntoCrane;
	public static event GameEvent StopTransformIntoBear;
	public static event GameEvent StopTransformIntoTiger;
	public static event GameEvent StopTransformIntoDeer;
	public static event GameEvent StopTransformIntoMonkey;

	/// <summary>
	/// Occurs when destroy block.
	/// </summary>
	public static event GameEvent DestroyBlock;

	public static event GameEvent GotoRewardScene;

	/// <summary>
	/// Occurs when fire missles
	/// </summary>
	public static event GameEvent FireMissles;

	/// <summary>
	/// Occurs when collecting coin
	/// </summary>
	public static event CollectCointEvent CollectCoin;

	/// <summary>
	/// Occurs when speed up.
	/// </summary>
	public static event ChangeSpeedEvent SpeedUp;

	/// <summary>
	/// Occurs when slow down.
	/// </summary>
	public static event ChangeSpeedEvent SlowDown;

	public static event GameEvent InsertLivelyRun;

	public static event GameEventWithFloat HuddleUp2;
	public static event GameEventWithFloat HuddleUp3;

	/// <summary>
	/// Netwark callback
	/// </summary>
	public static event NetworkEvent NetworkResult;
	public static event NetworkGachaEvent NetworkGachaResult;

	public static event GameEvent GameTransitionComplete;

	public static event GameEventWithInt ChangeGameScene;

	/// <summary>
	/// Occurs when attacking
	/// </summary>
	public static event GameAttackEvent Attack;

	public static event GameEvent ClearAttackRange;

	public static event GameEvent CriticalStrike;

	public static event GameEvent HitMonster;

	public static event GameEvent CheckHit;

	public static event GameEvent ClearFullScreenEnemy;

	public static event GameEvent UpdateEnergy;

	public static event GameEventWithInt EndTutorialLoop;
	public static event GameEventWithInt ShowTutorial;

	public static event GameEvent DismissTipDialog;

	public static event GameEvent EnterQteMode;

	public static event GameEvent ExitQteMode;

	public static event GameEvent ReplacePlatform;

	public static event GameEvent MoveRunnerAndMonster;

	public static event GameEvent ForceShapeShift;

	public static event GameEvent ShapeShiftReplacePlatform;

	public static event GameEvent EnterBossMode;
	public static event GameEvent ExitBossMode;
	public static event GameEvent ReplaceBossPlatform;

	public static event GameEventWithInt TransformIntoOther;

	public static event GameEvent ShowGameCodeGift;
	public static event GameEvent ShowGameCodeError;

	public static event GameEventWithInt MoveOutofScecondMenu;

	public static event GameEventWithInt BuyGiftPack;
	#endregion

	/// <summary>
	/// Assigning null is only allowed inside this class, because outside code can use only += and
	/// -= on an event. This method clears only the events listed here. GamePause, GameResume,
	/// GameReborn, GamePlayIdle, GameStopIdle, HuddleUp, HuddleUp2, HuddleUp3, FlyMode,
	/// StopFlyMode, TryJump, Hurt, InsertLivelyRun, the network results, GameTransitionComplete,
	/// ChangeGameScene, Attack, ClearAttackRange, CriticalStrike, HitMonster, CheckHit,
	/// ClearFullScreenEnemy, UpdateEnergy, ShowTutorial, ReplacePlatform, MoveRunnerAndMonster, the
	/// boss events and MoveOutofScecondMenu keep their listeners.
	/// </summary>
	public static void UnregisterAll ()
	{
		GameStart = null;
		GameOver = null;
		Runned = null;
		Landed = null;
		Jumped = null;
		JumpTwo = null;
		Falled = null;
		Idled = null;
		Sprint = null;
		StopSprint = null;
		Magnet = null;
		StopMagnet = null;
		Protection = null;
		StopProtection = null;
		Hurtless = null;
		StopHurtless = null;
		TransformIntoCrane = null;
		TransformIntoDeer = null;
		TransformIntoBear = null;
		TransformIntoTiger = null;
		TransformIntoMonkey = null;
		StopTransformIntoCrane = null;
		StopTransformIntoBear = null;
		StopTransformIntoTiger = null;
		StopTransformIntoDeer = null;
		StopTransformIntoMonkey = null;
		DestroyBlock = null;
		CollectCoin = null;
		SpeedUp = null;
		SlowDown = null;
		GotoRewardScene = null;
		FireMissles = null;
		// EndTutorialLoop is cleared, but ShowTutorial is not, so tutorial listeners can still be
		// shown after this call.
		EndTutorialLoop = null;
		DismissTipDialog = null;
		EnterQteMode = null;
		ExitQteMode = null;
		ForceShapeShift = null;
		ShapeShiftReplacePlatform = null;
		TransformIntoOther = null;
		ShowGameCodeError = null;
		ShowGameCodeGift = null;
		BuyGiftPack = null;
	}
	#endregion
}
