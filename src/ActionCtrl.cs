using UnityEngine;

/// <summary>
/// The runner's controller, beside Runner and AnimController on each character prefab: forward motion,
/// jump and double jump, glide, attacks, hits and HP, the failed state, the blinking after a hit or a
/// revive and the tutorial's guide steps. It raises the movement events AnimController and Runner
/// listen for.
/// </summary>
public class ActionCtrl : MonoBehaviour {
    public float baseVelocity = 2f;     // forward speed, units/s; no file gives it
    public float jumpSpeed = 3.5f;      // upward speed of a jump; no file gives it
    public float glideSpeed = 0.3f;     // fall speed while gliding; no file gives it
    public float glideCost = 50f;       // strength (Runner refills it to 100) spent per second of glide; no file gives it
    public float hurtDamage = 30f;      // HP a hit takes: what one blood bottle (GameData.XuepingHP) gives back; no file gives it
    public float flashTime = 2f;        // seconds of blinking, free from hits, after a hit or a revive; no file gives it
    public float beastTime = 10f;       // seconds a beast form lasts; no file gives it
    public bool CanTap;

    // A sprint runs at this many times the base speed; no file gives it.
    private const float sprintFactor = 2f;
    // The guide step each tutorial card shows with its lines (TutorialConfig): the jump (cards 0 and 1), the double
    // jump, the attack, the glide and, on card 5, whose dismissal ends the tutorial, the clear skill and the bottle.
    private static int[] lessonGuide = new int[] { GameGUI.GUIDE_ID_JUMP, GameGUI.GUIDE_ID_JUMP, GameGUI.GUIDE_ID_2JUMP_ONE,
        GameGUI.GUIDE_ID_ATTACK, GameGUI.GUIDE_ID_JUMPATTACK_JUMP, GameGUI.GUIDE_ID_CLEARENEMY };

    private Runner runner;
    private GameGUI gui;
    private AttackState attackState = AttackState.ShortRange;
    private ActionState actionState = ActionState.Idle;
    private bool bRunning;
    private bool bFailed;
    private bool bSprintOver;
    private bool bGrounded;
    private bool bFree;
    private int jumpCount;
    private int maxJumps = 2;
    private float speed;
    private float accel = 8f;
    private float lastVy;
    private float flash;
    private float blink;
    private int guideId = -1;
    private RunnerState beast;
    private string beastName;

    void Awake() {
        runner = GetComponent<Runner>();
        GameEventManager.GameStart += HandleGameStart;
        GameEventManager.SpeedUp += HandleSpeedChange;
        GameEventManager.SlowDown += HandleSpeedChange;
        GameEventManager.ShowTutorial += HandleShowTutorial;
        GameEventManager.TransformIntoTiger += HandleTiger;
        GameEventManager.TransformIntoBear += HandleBear;
        GameEventManager.TransformIntoDeer += HandleDeer;
        GameEventManager.TransformIntoCrane += HandleCrane;
        GameEventManager.TransformIntoMonkey += HandleMonkey;
    }

    void Start() {
        GameObject go = GameObject.Find("GameGUI");
        if (go != null) {
            gui = go.GetComponent<GameGUI>();
        }
    }

    void OnDestroy() {
        GameEventManager.GameStart -= HandleGameStart;
        GameEventManager.SpeedUp -= HandleSpeedChange;
        GameEventManager.SlowDown -= HandleSpeedChange;
        GameEventManager.ShowTutorial -= HandleShowTutorial;
        GameEventManager.TransformIntoTiger -= HandleTiger;
        GameEventManager.TransformIntoBear -= HandleBear;
        GameEventManager.TransformIntoDeer -= HandleDeer;
        GameEventManager.TransformIntoCrane -= HandleCrane;
        GameEventManager.TransformIntoMonkey -= HandleMonkey;
    }

    private void HandleGameStart() {
        if (!bRunning) {
            actionState = ActionState.Idle;
            GameEventManager.TriggerIdled();
        }
    }

    // Runner raises SpeedUp(8) and SlowDown(12) as speed changes begin: the rate, units/s per second, at which
    // the run reaches its new speed.
    private void HandleSpeedChange(float rate) {
        accel = rate;
    }

    public void StartRun() {
        CharacterAttribute c = PlayerConfig.GetCharacter(GameState.iCurrentCharacter);
        c = PlayerConfig.GetCharacterAttribute(c.id, c.curLevel);
        // The multi-jump skill jumps on and on (CharacterSkillType "一直跳").
        maxJumps = c.specialSkillType == CharacterSkillType.CA_SKILL_MULTIJUMP ? int.MaxValue : 2;
        // Extra HP bought in the pre-run shop: Runner.Start, which adds it, ran before the shop's Go.
        PowerupItemAttribute extra = PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_EXTRABLOOD);
        if (extra.bUse) {
            extra.bUse = false;
            runner.lifeHP += extra.bufValue;
            GameData.MaxLifeHP = runner.lifeHP;
        }
        bRunning = true;
        CanTap = true;
        speed = baseVelocity;
        actionState = ActionState.Run;
        SoundManager.PlaySfxReadyToRunDialog();
        GameEventManager.TriggerStopIdle();
        GameEventManager.TriggerRunned();
    }

    /// <summary>
    /// The bonus flight: the run with a jump on every tap.
    /// </summary>
    public void StartFlappyBird() {
        StartRun();
        maxJumps = int.MaxValue;
    }

    void FixedUpdate() {
        if (!bRunning || rigidbody.isKinematic) {
            return;
        }
        bool sprint = runner.IsStated(RunnerState.Sprint);
        // A sprint flies level and a glide sinks at glideSpeed: no gravity while they last.
        bool free = sprint || actionState == ActionState.Fly;
        if (free != bFree) {
            bFree = free;
            rigidbody.useGravity = !free;
        }
        Vector3 v = rigidbody.velocity;
        if (runner.IsStated(RunnerState.ReachEndPoint) || (bFailed && (!sprint || bSprintOver))) {
            speed = 0f;
        }
        else {
            float target = sprint ? baseVelocity * sprintFactor : baseVelocity;
            float step = accel * Time.fixedDeltaTime;
            speed = speed < target ? Mathf.Min(speed + step, target) : Mathf.Max(speed - step, target);
        }
        v.x = speed;

        if (sprint) {
            v.y = 0f;
        }
        else if (!bGrounded && lastVy < 0f && Mathf.Abs(v.y) < 0.001f) {
            // Stopped while falling: something was landed on.
            Land();
        }
        else if (actionState == ActionState.Fly) {
            v.y = -glideSpeed;
            runner.strength -= glideCost * Time.fixedDeltaTime;
            if (runner.strength <= 0f) {
                runner.strength = 0f;
                StopGlide();
            }
        }
        else if (actionState == ActionState.Jump && v.y < 0f) {
            actionState = ActionState.Fall;
            GameEventManager.TriggerFalled();
        }
        else if (bGrounded && v.y < -1f && !bFailed) {
            // Ran off an edge: that counts as the first jump.
            bGrounded = false;
            jumpCount = 1;
            actionState = ActionState.Fall;
            GameEventManager.TriggerFalled();
        }
        lastVy = v.y;
        rigidbody.velocity = v;
    }

    void Update() {
        if (flash <= 0f) {
            return;
        }
        flash -= Time.deltaTime;
        blink -= Time.deltaTime;
        if (flash <= 0f) {
            renderer.enabled = true;
            if (gui != null) {
                gui.EnableRedBlood(false);
            }
        }
        else if (blink <= 0f) {
            renderer.enabled = !renderer.enabled;
            blink = 0.1f;
        }
    }

    void OnCollisionEnter(Collision collision) {
        Collider other = collision.collider;
        if (other.CompareTag(TagManager.Ground)) {
            if (!bGrounded && other.bounds.max.y <= collider.bounds.min.y + 0.05f) {
                Land();
            }
        }
        else if (other.CompareTag(TagManager.Monster) || other.CompareTag(TagManager.Bullet) || other.CompareTag(TagManager.OilTank)) {
            if (Hit()) {
                // A monster breaks as the obstacles do: a disabled one would stay in AttackBox's list (no trigger
                // exit for it) and count as killed by the next attack. It breaks first, while its collider still
                // has the bounds that place the explosion.
                SimpleMonster monster = other.GetComponent<SimpleMonster>();
                if (monster != null) {
                    monster.HandleDestroyBlock();
                }
                // The runner goes on through what hit it.
                foreach (Collider c in other.gameObject.GetComponents<Collider>()) {
                    if (!c.isTrigger) {
                        c.enabled = false;
                    }
                }
            }
        }
    }

    void OnTriggerEnter(Collider other) {
        // The boss's strike and its fireballs.
        if (other.GetComponent<BossAttackBox>() != null || other.CompareTag(TagManager.Bullet)) {
            Hit();
        }
    }

    // A hit: the shield breaks on it, a sprint or Hurtless goes through, the blinking after a hit or a revive
    // ignores it; otherwise it costs hurtDamage HP and the hurt reaction, and the runner dies at 0 (no hurt
    // reaction then). True when the runner goes on through what hit it: a lethal hit too, out of a death sprint's way.
    private bool Hit() {
        // A dead runner takes no hit; the death sprint goes through what it meets, as a sprint does.
        if (!bRunning || (bFailed || runner.IsStated(RunnerState.Dead)) && !runner.IsStated(RunnerState.Sprint)) {
            return false;
        }
        if (runner.IsStated(RunnerState.Sprint) || runner.IsStated(RunnerState.Hurtless) || flash > 0f) {
            return true;
        }
        if (runner.IsStated(RunnerState.Protection)) {
            SoundManager.PlayBrokenShield();
            runner.StopProtection();
            return true;
        }
        runner.lifeHP -= hurtDamage;
        SoundManager.PlayBeingHit();
        SoundManager.PlaySfxHurt();
        if (runner.lifeHP <= 0f) {
            Die();
            return true;
        }
        GameEventManager.TriggerHurt();
        OnTriggerFlash();
        if (gui != null) {
            gui.EnableRedBlood(true);
        }
        return true;
    }

    private void Die() {
        runner.lifeHP = 0f;
        runner.AppendState(RunnerState.Dead);
        // Why an adventure level was lost, for its result ("Ditch" is a fall, Runner.Update).
        GameState.strDieCause = "Hurt";
        EnableHandleFailLevel(true);
        GetComponent<AnimController>().Died();
        runner.HandleWeak();
    }

    private void Land() {
        bGrounded = true;
        jumpCount = 0;
        if (actionState == ActionState.Fly) {
            GameEventManager.TriggerStopFlyMode();
        }
        if (bFailed || !bRunning) {
            return;
        }
        actionState = ActionState.Run;
        GameEventManager.TriggerLanded();
        GameEventManager.TriggerRunned();
    }

    private void StopGlide() {
        actionState = ActionState.Fall;
        GameEventManager.TriggerStopFlyMode();
    }

    private bool CanInput() {
        return bRunning && CanTap && (gui == null || !gui.IsCountDownPanelShow());
    }

    public void OnJumpDown() {
        if (gui != null) {
            gui.ChangeJumpBtnState(true);
        }
        if (!CanInput() || runner.IsStated(RunnerState.Sprint) || jumpCount >= maxJumps) {
            return;
        }
        if (actionState == ActionState.Fly) {
            StopGlide();
        }
        jumpCount++;
        bGrounded = false;
        Vector3 v = rigidbody.velocity;
        v.y = jumpSpeed;
        rigidbody.velocity = v;
        actionState = ActionState.Jump;
        if (jumpCount == 1) {
            GameData.jumpCountPerGame++;
            SoundManager.PlayJump();
            GameEventManager.TriggerJumped();
        }
        else {
            GameData.jump2CountPerGame++;
            SoundManager.PlayJump2();
            GameEventManager.TriggerJumpTwo();
        }
        if (guideId == GameGUI.GUIDE_ID_2JUMP_ONE) {
            SetGuide(GameGUI.GUIDE_ID_2JUMP_TWO);
        }
        else if (guideId == GameGUI.GUIDE_ID_JUMPATTACK_JUMP) {
            SetGuide(GameGUI.GUIDE_ID_JUMPATTACK_ATTACK);
        }
        else if (guideId == GameGUI.GUIDE_ID_JUMP || (guideId == GameGUI.GUIDE_ID_2JUMP_TWO && jumpCount > 1)) {
            SetGuide(-1);
        }
    }

    public void OnJumpUp() {
        if (gui != null) {
            gui.ChangeJumpBtnState(false);
        }
    }

    /// <summary>
    /// An attack in the current AttackState; in the air it also starts a glide, which lasts until landing,
    /// the next jump or the end of the runner's strength.
    /// </summary>
    public void OnAttackDown() {
        if (gui != null) {
            gui.ChangeAttackBtnState(true);
        }
        if (!CanInput()) {
            return;
        }
        GameEventManager.TriggerAttack(attackState);
        bool glide = !bGrounded && !runner.IsStated(RunnerState.Sprint) && actionState != ActionState.Fly && attackState != AttackState.BossRange && runner.strength > 0f;
        if (glide) {
            actionState = ActionState.Fly;
            GameEventManager.TriggerFlyMode();
        }
        if (guideId == GameGUI.GUIDE_ID_ATTACK || (guideId == GameGUI.GUIDE_ID_JUMPATTACK_ATTACK && glide)) {
            SetGuide(-1);
        }
    }

    public void OnAttackUp() {
        if (gui != null) {
            gui.ChangeAttackBtnState(false);
        }
    }

    /// <summary>
    /// A touch (FingerDownDetector, past GameGUI's touch filter): on the pause, clear-skill or blood-bottle button it
    /// does what that button's key does; elsewhere it attacks on the attack side of the screen (the left unless the
    /// settings swapped the sides, GameData.bLeftAttackOp) and jumps on the other.
    /// </summary>
    void OnFingerDown(FingerDownEvent e) {
        if (gui == null || gui.IsKaijuPanelShow() || Time.timeScale == 0f) {
            return;
        }
        if (gui.pauseBtn.activeInHierarchy && gui.IsInButtonRect(0, e)) {
            GameObject.Find("GameLogic").GetComponent<GameLogic>().OnPauseButtonClick();
        }
        else if (gui.bianshenJishiBtn.activeInHierarchy && gui.IsInButtonRect(1, e)) {
            gui.OnBianshenBtnClick();
            OnBianshengDown();
        }
        else if (gui.xuepingJishiBtn.activeInHierarchy && gui.IsInButtonRect(2, e)) {
            gui.OnXuepingBtnClick();
            OnXuepingDown();
        }
        else if (e.Position.x < Screen.width * 0.5f == GameData.bLeftAttackOp) {
            OnAttackDown();
            OnAttackUp();
        }
        else {
            OnJumpDown();
            OnJumpUp();
        }
    }

    /// <summary>
    /// The clear skill's key (GameGUI has used the skill): ends the tutorial's clear-skill step.
    /// </summary>
    public void OnBianshengDown() {
        if (guideId == GameGUI.GUIDE_ID_CLEARENEMY) {
            SetGuide(-1);
        }
    }

    /// <summary>
    /// The blood bottle's key: the clear-skill step shows both skill buttons, so it ends that step too.
    /// </summary>
    public void OnXuepingDown() {
        OnBianshengDown();
    }

    /// <summary>
    /// Drinks a blood bottle: one from stock, else 5 gold eggs (GameGUI.ResetJishi greys the bottle under 5),
    /// for GameData.XuepingHP up to the full HP.
    /// </summary>
    public void AddXuePing() {
        if (!bRunning || bFailed || runner.IsStated(RunnerState.Dead)) {
            return;
        }
        PowerupItemAttribute item = PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_XUEPING);
        if (item != null && item.count > 0) {
            PlayerConfig.UpdatePowerupItem(PowerupItemAttribute.POWERUP_XUEPING, item.count - 1);
        }
        else if (GameData.GoldEggNum >= 5) {
            GameData.GoldEggNum -= 5;
        }
        else {
            return;
        }
        runner.lifeHP = Mathf.Min(runner.lifeHP + GameData.XuepingHP, GameData.MaxLifeHP);
        SoundManager.PlaySfxAddBlood();
    }

    public void SetAttackState(AttackState state) {
        attackState = state;
    }

    public ActionState GetActionState() {
        return actionState;
    }

    public int GetGuideId() {
        return guideId;
    }

    private void HandleShowTutorial(int id) {
        if (id >= 0 && id < lessonGuide.Length) {
            SetGuide(lessonGuide[id]);
        }
    }

    // Shows the guide hand and key trail for the step, or hides them (-1).
    private void SetGuide(int id) {
        guideId = id;
        if (gui == null) {
            return;
        }
        if (id < 0) {
            gui.HideShouZhi();
        }
        else {
            gui.SetShouzhi(id);
        }
        gui.SetFocus(id);
    }

    /// <summary>
    /// Blinking, free from hits, for flashTime seconds (after a hit or a revive; the runner may still be
    /// inactive when a revive calls it).
    /// </summary>
    public void OnTriggerFlash() {
        flash = flashTime;
        blink = 0f;
    }

    public void UseGravity(bool use) {
        rigidbody.useGravity = use;
    }

    /// <summary>
    /// true when the runner has died (fallen or out of HP): no input, no forward motion except a death
    /// sprint's; false when it is revived, dropping back in.
    /// </summary>
    public void EnableHandleFailLevel(bool enable) {
        bFailed = enable;
        bSprintOver = false;
        if (enable) {
            CanTap = false;
            if (actionState == ActionState.Fly) {
                GameEventManager.TriggerStopFlyMode();
            }
            actionState = ActionState.Dead;
        }
        else {
            actionState = ActionState.Fall;
            bGrounded = false;
            jumpCount = 1;
            speed = baseVelocity;
        }
    }

    /// <summary>
    /// The death sprint is over: the runner stops and drops dead before the revive offer.
    /// </summary>
    public void GameOverSprintEnd() {
        bSprintOver = true;
        rigidbody.velocity = Vector3.zero;
        GetComponent<AnimController>().Died();
    }

    /// <summary>
    /// End of the tutorial: back to the main menu through the loading scene.
    /// </summary>
    public void GotoMainScene() {
        bRunning = false;
        CanTap = false;
        SetGuide(-1);
        Time.timeScale = 1f;
        GameState.iCurrentScreenId = GameState.GAMESCREEN_MAIN;
        Application.LoadLevel("Loading");
        GameState.preloadLevelName = "MainScene";
    }

    private void HandleTiger() { Shift(RunnerState.Tiger, "tiger"); }
    private void HandleBear() { Shift(RunnerState.Bear, "bear"); }
    private void HandleDeer() { Shift(RunnerState.Deer, "deer"); }
    private void HandleCrane() { Shift(RunnerState.Crane, "crane"); }
    private void HandleMonkey() { Shift(RunnerState.Monkey, "monkey"); }

    // A beast pill (Runner.OnTriggerEnter) or the Wuling lock (Runner.HandleForceShapeShift): the runner is the
    // beast for beastTime seconds; a child of the beast's name, if the character has one, is its body.
    private void Shift(RunnerState form, string name) {
        EndShift();
        beast = form;
        beastName = name;
        runner.AppendState(form);
        ShowBeast(true);
        SoundManager.PlayShapeShifting();
        Invoke("EndShift", beastTime);
    }

    private void EndShift() {
        if (beastName == null) {
            return;
        }
        CancelInvoke("EndShift");
        runner.SubState(beast);
        ShowBeast(false);
        SoundManager.PlaySfxShapeShift();
        string name = beastName;
        beastName = null;
        GameEventManager.TriggerStopShapeShifting(name);
    }

    private void ShowBeast(bool show) {
        Transform body = transform.FindChild(beastName);
        if (body != null) {
            body.gameObject.SetActive(show);
        }
    }
}
