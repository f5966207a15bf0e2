/*
 * Static switchboard that turns game events into AudioController calls by clip or music name.
 * Background tracks go through PlayMusic and are gated by bEnableMusic, while effects go through
 * Play and are gated by bEnableSfx. The Enable and Disable methods only flip those flags, so they
 * affect later calls and not sound that is already playing. Character voice lines pick a clip name
 * from GameState.iCurrentCharacter, and three of them share a field that keeps one voice line from
 * starting over another. Music volume is set on each call, with scene tracks at 0.7 and boss
 * tracks at 1.0.
 */
using UnityEngine;

public static class SoundManager {

    /// <summary>
    /// Name of the last voice clip started by PlaySfxHurt, PlaySfxDie or PlaySfxRunningDialog. Each
    /// of those returns early while AudioController still reports this clip as playing. It starts
    /// null and is overwritten only when one of the three gets past its checks.
    /// </summary>
    private static string  mutexSfxDlgInRunning = null; // 避免相同对象发声重叠

    /// <summary>
    /// Checked by every method that starts a track through PlayMusic. PauseMusic, ResumeMusic and
    /// SetMusicVolume ignore it, and setting it to false does not stop a track already playing.
    /// </summary>
    public static bool bEnableMusic = true; // 音乐开关。。。
    /// <summary>
    /// Checked by every Play-based effect method, and by StopSprintFx. StopSheild and StopMagnetFx
    /// ignore it.
    /// </summary>
    public static bool bEnableSfx = true; //音效开关。。。

    /// <summary>
    /// The music volume is set to 0.7 before a track is chosen, so it changes even when iGameScene
    /// is outside 1 to 6 and no new track starts. For example, scene 3 plays "Dungeon", while scene
    /// 7 leaves the current track playing at 0.7.
    /// </summary>
    public static void PlayGameBgSound (int iGameScene)  {
        if(!bEnableMusic)
            return;

        AudioController.SetCategoryVolume("Music", 0.7f);

        if (iGameScene == 1) // 森林场景
        {
            AudioController.PlayMusic("Forest");
        }
        else if (iGameScene == 2)// 沙漠场景
        {
            AudioController.PlayMusic("Desert");
        }
        else if (iGameScene == 3)// 地牢场景
        {
            AudioController.PlayMusic("Dungeon");
        }
        else if (iGameScene == 4)// 城内场景
        {
            AudioController.PlayMusic("Castle");
        }
        else if (iGameScene == 5)// 城外场景
        {
            AudioController.PlayMusic("Castleout");
        }
        else if (iGameScene == 6)// 雪地场景
        {
            AudioController.PlayMusic("Iceworld");
        }
    }

    /// <summary>
    /// Goes straight to AudioController without checking bEnableMusic. ResumeMusic likewise turns
    /// music back on there even while the game-level flag is false.
    /// </summary>
    public static void PauseMusic(){
        AudioController.EnableMusic(false);
    }

    public static void ResumeMusic(){
        AudioController.EnableMusic(true);
    }

    /// <summary>
    /// Boss tracks play at full volume 1.0, which replaces any level from SetMusicVolume or the 0.7
    /// scene level. bossType 2 picks the fire dragon track, and every other value, including 0 or
    /// negatives, falls back to "bg_boss".
    /// </summary>
    public static void PlayBossBgMusic (int bossType)  {
        if(!bEnableMusic)
            return;

        AudioController.SetCategoryVolume("Music", 1.0f);
        if( bossType == 2 )
        {
            AudioController.PlayMusic("bg_boss_firedragon");
        }else
        {
            AudioController.PlayMusic("bg_boss");
        }

    }

	/// <summary>
	/// Plays the same track as PlayAdventureVicSound. Like it, this is gated by the music flag
	/// because PlayMusic replaces the current background track.
	/// </summary>
	public static void PlayResultSceneSound()
	{
		if(!bEnableMusic)
			return;
		
		AudioController.PlayMusic("Adventure_vic");	
	}
    public static void PlayAdventureVicSound()
    {
        if (!bEnableMusic)
            return;

        AudioController.PlayMusic("Adventure_vic");
    }
    public static void PlayAdventureFailSound()
    {
        if (!bEnableMusic)
            return;

        AudioController.PlayMusic("Adventure_fail");
    }
    /// <summary>
    /// This goes through PlayMusic even though it sounds like an effect. It therefore replaces the
    /// background track and is silenced by the music flag, not the effects flag.
    /// </summary>
    public static void PlayPowerUpSound()
    {
        if (!bEnableMusic)
            return;

        AudioController.PlayMusic("Chongci");
    }
    /// <summary>
    /// Unlike the methods around it, this is an effect: it uses Play and checks bEnableSfx.
    /// </summary>
    public static void PlayFlyPowerSound()
    {
        if (!bEnableSfx)
            return;
        AudioController.Play("Flypowerup");
    }
    public static void PlayMainSceneMusic()
    {
        if(!bEnableMusic)
            return;

        AudioController.PlayMusic("Mainscene");
    }

    /// <summary>
    /// Applies at once and ignores bEnableMusic. The next PlayGameBgSound or PlayBossBgMusic
    /// overwrites it with 0.7 or 1.0.
    /// </summary>
    public static void SetMusicVolume( float volume )
    {
        AudioController.SetCategoryVolume("Music", volume);
    }

    public static void PlayGuankaSceneMusic()
    {
        if (!bEnableMusic)
            return;

        AudioController.PlayMusic("guanka_music");
    }


    public static void PlayJump()
    {
        if(!bEnableSfx)
            return;

        AudioController.Play("Jump");
    }
    public static void PlayJump2()
    {
        if(!bEnableSfx)
            return;
        
        AudioController.Play("Jump2");
    }

    public static void PlayLanded()
    {
        if(!bEnableSfx)
            return;
        
        AudioController.Play("Landing");
    }

    public static void PlayCarTrunk()
    {
        if(!bEnableSfx)
            return;

        AudioController.Play("CarHorn");
    }

    //角色受伤时的音效
    public static void PlaySfxHurt()
    {
        if(!bEnableSfx)
            return;

        // Skips the cry while the last guarded voice clip is still playing, so rapid hits do not
        // stack voices.
        if( AudioController.IsPlaying(mutexSfxDlgInRunning) ) // 还在播放上一次的语音
        {
            return;
        }

        // Character index 0 to 4 selects the suffix, so index 1 gives "Hurt_Feifei". Any other
        // index leaves the name empty, and that empty name is still stored and passed to Play.
        string sfxName = string.Empty;
        if( GameState.iCurrentCharacter == 0 )
        {
            sfxName = "Hurt_ZZX";
        }else if( GameState.iCurrentCharacter == 1 )
        {
            sfxName = "Hurt_Feifei";
        }else if( GameState.iCurrentCharacter == 2 )
        {
            sfxName = "Hurt_Bobe";
        }else if( GameState.iCurrentCharacter == 3 )
        {
            sfxName = "Hurt_XDD";
        }else if( GameState.iCurrentCharacter == 4)
        {
            sfxName = "Hurt_CRQ";
        }

        // Recorded before playing so the next call of any of the three guarded voice methods can
        // test it.
        mutexSfxDlgInRunning = sfxName;
        AudioController.Play(sfxName);
    }

	//角色死亡的音效
	public static void PlaySfxDie()
	{
		if(!bEnableSfx)
			return;

		// Shares the guard with PlaySfxHurt and PlaySfxRunningDialog, so a death cry is dropped
		// while a clip from either is still playing.
		if( AudioController.IsPlaying(mutexSfxDlgInRunning) ) // 还在播放上一次的语音
		{
			return;
		}
		
		// Uses the same index-to-suffix table as PlaySfxHurt, so index 4 gives "Die_CRQ".
		string sfxName = string.Empty;
		if( GameState.iCurrentCharacter == 0 )
		{
			sfxName = "Die_ZZX";
		}else if( GameState.iCurrentCharacter == 1 )
		{
			sfxName = "Die_Feifei";
		}else if( GameState.iCurrentCharacter == 2 )
		{
			sfxName = "Die_Bobe";
		}else if( GameState.iCurrentCharacter == 3 )
		{
			sfxName = "Die_XDD";
		}else if( GameState.iCurrentCharacter == 4)
		{
			sfxName = "Die_CRQ";
		}
		
		mutexSfxDlgInRunning = sfxName;
		AudioController.Play(sfxName);
	}

    public static void PlayBeingHit()
    {
    }
    
    //爆炸碰撞
    public static void PlayExposionSound()
    {
        if(!bEnableSfx)
            return;

        AudioController.Play("Explosion");
    }

    //单体爆炸
    public static void PlaySingleExplosionSound()
    {
        if(!bEnableSfx)
            return;

        AudioController.Play("SingleExplosion");
    }

    

    //收集到金币
    public static void PlayCoinSound()
    {
        if(!bEnableSfx)
            return;

        AudioController.Play("Coin");
    }
	// 收集bonus
    public static void PlayCoinBonusSound()
    {
        if(!bEnableSfx)
            return;
        
        AudioController.Play("CollectBonusitem");
    }
    
    //护盾破碎时
    public static void PlayBrokenShield()
    {
        if(!bEnableSfx)
            return;

        AudioController.Play("BrokenShieldc");
    }
    
    //激活护盾
    public static void PlayShield()
    {
        if(!bEnableSfx)
            return;
        
        // PlayShield and StopSheild both refer to "Invicible" by name, so the two must be changed
        // together.
        AudioController.Play("Invicible");
    }

    //冲刺结束
    public static void StopSheild()
    {
        // Stops the clip started by PlayShield; both use the same clip name. It stops even when the
        // effects were switched off after the loop started.
        AudioController.Stop("Invicible");
    }

    // 磁铁药水生效的持续声效
    public static void PlayMagnetFx()
    {
        if(!bEnableSfx)
            return;
        
        // StopMagnetFx ends this clip using the same name.
        AudioController.Play("StartMagnet");
    }

    public static void StopMagnetFx()
    {
        // Pairs with PlayMagnetFx by clip name; it stops even when the effects were switched off
        // after the loop started.
        AudioController.Stop("StartMagnet");
    }

    public static void PlayCollectMagnet()
    {
        if(!bEnableSfx)
            return;
        
        AudioController.Play("collect_magnet");
    }

    public static void PlaySprintFx()
    {
        if(!bEnableSfx)
            return;
        
        // StopSprintFx ends this clip using the same name.
        AudioController.Play("StartSprint");
    }

    public static void StopSprintFx()
    {
        // Unlike StopSheild and StopMagnetFx, this stop is skipped while effects are off. If
        // effects are turned off after PlaySprintFx, this call leaves that clip running.
        if(!bEnableSfx)
            return;
        
        AudioController.Stop("StartSprint");
    }

    public static void PlayShapeShifting()
    {
        if(!bEnableSfx)
            return;
        AudioController.Play("StartShifting");
    }
    
    //着陆时
    public static void PlayHitFloorFx()
    {
        if(!bEnableSfx)
            return;
        
        AudioController.Play("HitFloor");
    }

    // 踩蘑菇
    public static void PlayHitMushroom()
    {
        if(!bEnableSfx)
            return;

        AudioController.Play("mushroom");
    }

    // 小火龙踩到枕头上的音效
    public static void PlayHitPillow()
    {
        if(!bEnableSfx)
            return;
        
        AudioController.Play("Pillow");
    }
    
    //收集到宝石
    public static void PlayGem1Sound()
    {
        if(!bEnableSfx)
            return;

        AudioController.Play("gem1");
    }
    
    //收集到宝石
    public static void PlayGem2Sound()
    {
        if(!bEnableSfx)
            return;
        
        AudioController.Play("gem1");
    }

    // 收集到钻石时
    public static void PlayGemSound()
    {
        if(!bEnableSfx)
            return;

        AudioController.Play("sfx_gem");
    }

    // 收集到星星时候
    public static void PlayStarSound()
    {
        if(!bEnableSfx)
            return;
        
        AudioController.Play("sfx_star");
    }

    public static void PlayDiamondSound()
    {
        if(!bEnableSfx)
            return;
        
        AudioController.Play("sfx_diamond");
    }

    public static void PlayCardShowSound()
    {
        if(!bEnableSfx)
            return;
        
        AudioController.Play("sfx_card_show");
    }

    public static void PlayCardturnSound()
    {
        if(!bEnableSfx)
            return;
        
        AudioController.Play("sfx_card_turn");
    }

    public static void PlayWarningSound()
    {
        if(!bEnableSfx)
            return;
        
        AudioController.Play("sfx_warning");
    }

    // 播放大角色变成小角色的音效
    public static void PlaySfxShapeShift()
    {
        if(!bEnableSfx)
            return;

        AudioController.Play("ShiftShape");
    }

    // 踩一元钱
    public static void PlayBrimeviaCoin1()
    {
        if(!bEnableSfx)
            return;
        
        AudioController.Play("brimevia_coin1");
    }
    
    // 踩5元钱
    public static void PlayBrimeviaCoin5()
    {
        if(!bEnableSfx)
            return;
        
        AudioController.Play("brimevia_coin5");
    }

    // 踩到swipe妹妹
    public static void PlayTigerImpactSound()
    {
        if(!bEnableSfx)
            return;
        
        AudioController.Play("tiger_impact");
    }

    // 落到craneger上发出的声音
    public static void PlayCraneCollisionSound()
    {
        if( !bEnableSfx)
            return;

        AudioController.Play("crane_explosion");
    }

    // 好友搭的台子
    public static void PlayStepBoxSound()
    {
        if(!bEnableSfx)
            return;

        AudioController.Play("stepbox");
    }

    // 播放收集道具的音效
    public static void PlayCollectPowerupSound()
    {
        if(!bEnableSfx)
            return;

        AudioController.Play("collect_powerup");
    }

    // 牛顿脚部碰撞音效
    public static void PlayBearFootSound()
    {
        if(!bEnableSfx)
            return;

        AudioController.Play("footbig");
    }

    // 玩家攻击boss时候的声音
    public static void PlayPunchSfx()
    {
        if(!bEnableSfx)
            return;

        AudioController.Play("sfx_punch");
    }

    public static void PlaySfxHitContact()
    {
        if(!bEnableSfx)
            return;

        AudioController.Play("HitContact");
    }

    public static void PlaySfxHitStart()
    {
        if(!bEnableSfx)
            return;

        AudioController.Play("HitStart");
    }

    public static void PlaySfxSea()
    {
        if(!bEnableSfx)
            return;

        AudioController.Play("Sea");
    }

	public static void PlaySfxClickButton()
	{
		if(!bEnableSfx)
            return;

        AudioController.Play("ClickButton");
	}

	public static void PlaySfxScoreAnim()
	{
		if(!bEnableSfx)
            return;

        AudioController.Play("Score_anim");
	}

	public static void PlaySfxSlotInsert()
	{	
		if(!bEnableSfx)
            return;
		
		AudioController.Play("SlotInsert");
	}
    public static void PlaySfxSlotMachine()
    {
        if(!bEnableSfx)
            return;
        AudioController.Play("Slot_Machine");
    }
	public static void PlaySfxSlotResult()
	{		
		if(!bEnableSfx)
            return;
		
		AudioController.Play("slot_result");
	}

    public static void PlaySfxRebornDrop()
    {
        if(!bEnableSfx)
            return;

        AudioController.Play("sfx_reborn_drop");
    }

    public static void PlaySfxClearFullEnemy()
    {
        if(!bEnableSfx)
            return;
        
        AudioController.Play("sfx_clearfullenemy");
    }

    public static void PlaySfxLightning()
    {
        if(!bEnableSfx)
            return;
        
        AudioController.Play("sfx_lightning");
    }



    // 播放Bobe的语音
    public static string PlaySfxDialogueBobe()
    {
        // Returns the audioID of the started clip so a caller can refer to it later. When effects
        // are off, nothing plays and string.Empty is returned, so callers must handle an empty ID.
        if(!bEnableSfx)
            return string.Empty;
        
        return AudioController.Play("DialogueBobe").audioID;
    }

    // 播放Feifei的语音
    public static string PlaySfxDialogueFeifei()
    {
        // Returns the same way as PlaySfxDialogueBobe: the audioID when the clip plays,
        // string.Empty when effects are off.
        if(!bEnableSfx)
            return string.Empty;

        return AudioController.Play("DialogueFeifei").audioID;
    }


    // 播放 cat player 的语音
    public static string PlaySfxDialogueCRQ()
    {
        if(!bEnableSfx)
            return string.Empty;

        return AudioController.Play("DialogueCRQ").audioID;
    }

    // 播放 ZZX 的语音
    public static string PlaySfxDialogueZZX()
    {
        if(!bEnableSfx)
            return string.Empty;

        return AudioController.Play("DialogueZZX").audioID;
    }

    // 播放 XDD 的语音
    public static string PlaySfxDialogueXDD()
    {
        if(!bEnableSfx)
            return string.Empty;

        return AudioController.Play("DialogueXDD").audioID;
    }

    // 播放 panda 的语音
    public static string PlaySfxDialoguePanda()
    {
        // Like the other dialogue methods, this gives string.Empty when effects are off and the
        // clip's audioID otherwise.
        if(!bEnableSfx)
            return string.Empty;
        return AudioController.Play("DialoguePanda").audioID;
    }

    // 准备说话时候的语音
    public static void PlaySfxReadyToRunDialog()
    {

        // Neither checks nor sets mutexSfxDlgInRunning, so this line can play on top of a hurt,
        // death or running voice clip.
        if(!bEnableSfx)
            return;

        // Index 2 gives "ReadyToRun_Bobe", and an index outside 0 to 4 passes an empty name.
        string sfxName = string.Empty;
        if( GameState.iCurrentCharacter == 0 )
        {
            sfxName = "ReadyToRun_ZZX";
        }else if( GameState.iCurrentCharacter == 1 )
        {
            sfxName = "ReadyToRun_Feifei";
        }else if( GameState.iCurrentCharacter == 2 )
        {
            sfxName = "ReadyToRun_Bobe";
        }else if( GameState.iCurrentCharacter == 3 )
        {
            sfxName = "ReadyToRun_XDD";
        }else if( GameState.iCurrentCharacter == 4)
        {
            sfxName = "ReadyToRun_CRQ";
        }

        AudioController.Play(sfxName);

    }

    // 准备开始冒险时候
    public static void PlaySfxRunningDialog()
    {
        if(!bEnableSfx)
            return;

        // Shares the guard with PlaySfxHurt and PlaySfxDie and records its own clip, so none of
        // the three starts while another's clip is still playing.
        if( AudioController.IsPlaying(mutexSfxDlgInRunning) ) // 还在播放上一次的语音
        {
            return;
        }
        
        string sfxName = string.Empty;
        if( GameState.iCurrentCharacter == 0 )
        {
            sfxName = "Running_ZZX";
        }else if( GameState.iCurrentCharacter == 1 )
        {
            sfxName = "Running_Feifei";
        }else if( GameState.iCurrentCharacter == 2 )
        {
            sfxName = "Running_Bobe";
        }else if( GameState.iCurrentCharacter == 3 )
        {
            sfxName = "Running_XDD";
        }else if( GameState.iCurrentCharacter == 4)
        {
            sfxName = "Running_CRQ";
        }
        
        mutexSfxDlgInRunning = sfxName;
        AudioController.Play(sfxName);
    }


    public static void PlaySfxResultDlg()
    {

        // Unguarded like PlaySfxReadyToRunDialog. The result, success, failure and heal voices all
        // play even while another voice clip is sounding.
        if(!bEnableSfx)
            return;
        
        string sfxName = string.Empty;
        if( GameState.iCurrentCharacter == 0 )
        {
            sfxName = "Result_ZZX";
        }else if( GameState.iCurrentCharacter == 1 )
        {
            sfxName = "Result_Feifei";
        }else if( GameState.iCurrentCharacter == 2 )
        {
            sfxName = "Result_Bobe";
        }else if( GameState.iCurrentCharacter == 3 )
        {
            sfxName = "Result_XDD";
        }else if( GameState.iCurrentCharacter == 4)
        {
            sfxName = "Result_CRQ";
        }

        AudioController.Play(sfxName);
    }
    //冒险成功
    public static void PlaySfxAdventureSuccess()
    {
        if(!bEnableSfx)
            return;

        // Same 0 to 4 suffix table as the other voice methods, so index 0 gives "AdSuccess_ZZX".
        string sfxName = string.Empty;
        if( GameState.iCurrentCharacter == 0 )
        {
            sfxName = "AdSuccess_ZZX";
        }else if( GameState.iCurrentCharacter == 1 )
        {
            sfxName = "AdSuccess_Feifei";
        }else if( GameState.iCurrentCharacter == 2 )
        {
            sfxName = "AdSuccess_Bobe";
        }else if( GameState.iCurrentCharacter == 3 )
        {
            sfxName = "AdSuccess_XDD";
        }else if( GameState.iCurrentCharacter == 4)
        {
            sfxName = "AdSuccess_CRQ";
        }

        AudioController.Play(sfxName);
    }
    //冒险失败
    public static void PlaySfxAdventureFail()
    {
        if(!bEnableSfx)
            return;
        
        string sfxName = string.Empty;
        if( GameState.iCurrentCharacter == 0 )
        {
            sfxName = "AdFail_ZZX";
        }else if( GameState.iCurrentCharacter == 1 )
        {
            sfxName = "AdFail_Feifei";
        }else if( GameState.iCurrentCharacter == 2 )
        {
            sfxName = "AdFail_Bobe";
        }else if( GameState.iCurrentCharacter == 3 )
        {
            sfxName = "AdFail_XDD";
        }else if( GameState.iCurrentCharacter == 4)
        {
            sfxName = "AdFail_CRQ";
        }
        
        AudioController.Play(sfxName);
    }
    //加血时候听到的语音
    public static void PlaySfxAddBlood()
    {
        if(!bEnableSfx)
            return;
        
        // Index 3 gives "Xue_XDD", and any value outside 0 to 4 leaves the name empty.
        string sfxName = string.Empty;
        if( GameState.iCurrentCharacter == 0 )
        {
            sfxName = "Xue_ZZX";
        }else if( GameState.iCurrentCharacter == 1 )
        {
            sfxName = "Xue_Feifei";
        }else if( GameState.iCurrentCharacter == 2 )
        {
            sfxName = "Xue_Bobe";
        }else if( GameState.iCurrentCharacter == 3 )
        {
            sfxName = "Xue_XDD";
        }else if( GameState.iCurrentCharacter == 4)
        {
            sfxName = "Xue_CRQ";
        }
        
        AudioController.Play(sfxName);
    }

    // 倒数时候播放的音效
    public static void PlaySfxCountdown()
    {
        if(!bEnableSfx)
            return;

        AudioController.Play("countdown");
    }

    // 活动job中暴击播放的特效
    public static void PlaySfxBaoji()
    {
        if(!bEnableSfx)
            return;

        AudioController.Play("sfx_baoji");
    }

    // 烟花礼物玩家打开礼包后的
    public static void PlaySfxFireworks()
    {
        if(!bEnableSfx)
            return;
        
        AudioController.Play("Fireworks");
    }

    //BossQTE相关
    public static void PlaySfxQteWarning()
    {
        if(!bEnableSfx)
            return;

        AudioController.Play("qte_boss_appear");
    }
    public static void PlaySfxQteRight()
    {
        if(!bEnableSfx)
            return;

        AudioController.Play("qte_right");
    }
    public static void PlaySfxQteWrong()
    {
        if(!bEnableSfx)
            return;

        AudioController.Play("qte_wrong");
    }
    public static void PlaySfxQteComplete()
    {
        if(!bEnableSfx)
            return;

        AudioController.Play("qte_complete");
    }

    //grumpy战中
    // boss 普通攻击
    public static void PlaySfxBossPaoxiao()
    {
        if(!bEnableSfx)
            return;
        
        AudioController.Play("boss_paoxiao");
    }

    // boss 打雷特效
    public static void PlaySfxBossLighting()
    {
        if(!bEnableSfx)
            return;
        
        AudioController.Play("boss_lighting");
    }

    // boss 吃棒棒糖
    public static void PlaySfxBossLolipop()
    {
        if(!bEnableSfx)
            return;
        
        AudioController.Play("boss_lolipop");
    }

    public static void PlaySfxBossHurt()
    {
        if(!bEnableSfx)
            return;
        
        AudioController.Play("boss_hurt");
    }

    public static void PlaySfxBossSlidein()
    {
        if(!bEnableSfx)
            return;
        
        AudioController.Play("boss_slidein");
    }


	//firedragon战中
	public static void PlaySfxFireLongAttack() // firedragon longattack
	{
		if(!bEnableSfx)
			return;
		
		AudioController.Play("sfx_boss_firelong_attack");
	}
	
	public static void PlaySfxFireDragonDie()
	{
		if(!bEnableSfx)
			return;
		
		AudioController.Play("sfx_boss_firedragon_die");
	}


    // 切换角色时候的声效
    public static void PlaySfxSwitchCharacter()
    {
        if(!bEnableSfx)
            return;

        AudioController.Play("sfx_switch_char");
    }

    public static void PlaySfxCharacterUnlock()
    {
        if(!bEnableSfx)
            return;
        
        AudioController.Play("sfx_character_unlock");
    }

    public static void PlaySfxCharacterUpgrade()
    {
        if(!bEnableSfx)
            return;
        
        AudioController.Play("sfx_character_upgrade");
    }

    public static void PlaySfxPetUpgrade()
    {
        if(!bEnableSfx)
            return;
        
        AudioController.Play("sfx_pet_upgarde");
    }

    // 玩家拾取血瓶道具时的声效
    public static void PlaySfxXueping()
    {
        if(!bEnableSfx)
            return;
        
        AudioController.Play("sfx_collect_xueping");
    }


    public static void DisableMusics()
    {
        // Only the flag changes. A track already playing continues, and later PlayMusic-based
        // calls return early.
        bEnableMusic = false;
    }

    public static void EnableMusics()
    {
        bEnableMusic = true;
    }

    public static void EnableSfx()
    {
        // Effects requested while the flag was off are not replayed. Only calls made after this
        // point can sound.
        bEnableSfx = true;
    }

    public static void DisableSfx()
    {
        // Clips already running keep going. StopSheild and StopMagnetFx can still end them, but
        // StopSprintFx cannot while the flag is off.
        bEnableSfx = false;
    }
}
