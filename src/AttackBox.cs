/*
 * Collects the solid monster colliders overlapping this box and, when game events arrive, either
 * reports hits or knocks those monsters away. The trigger callbacks keep the monsters dictionary
 * up to date, keyed by collider instance ID. CheckHit raises TriggerHitMonster on each frame of a
 * 0.15 s window in which any monster is registered. ClearAttackBox runs a 0.15 s Clear loop: it
 * disables each monster's colliders, spawns a pooled hit effect, schedules score labels and passes
 * the monster to OnImpact, which flings it off and destroys it. With isCriticalStrike set, the box
 * covers the camera view at the runner's depth and answers only the critical strike event;
 * otherwise it follows the runner and answers the attack-range and hit-check events.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

public class AttackBox : MonoBehaviour
{
    // This attck box maybe effect to full screen.
    public bool isCriticalStrike = false;

    /// <summary>
    /// The runner's transform, found by tag in Start; if no object has that tag, the .transform
    /// access in Start throws.
    /// </summary>
    private Transform target;
    /// <summary>
    /// Each collider is held at most once because it is keyed by its instance ID; a value can turn
    /// null once its object is destroyed, and Clear skips such entries.
    /// </summary>
    private Dictionary<int, Collider> monsters;
    private GameObject comboLabel;
    private ComboLabel combol;

    private const float clearDuration = 0.15f;
    /// <summary>
    /// Doubles as a running flag: zero means no hit check is in progress, and CheckHitCourtine sets
    /// it back to zero when it ends.
    /// </summary>
    private float checkHitInterval = 0f;
    /// <summary>
    /// Shared by every running Clear coroutine: overlapping clears each add their frame time to it,
    /// and the first one to finish resets it to zero.
    /// </summary>
    private float clearInterval = 0f;
    /// <summary>
    /// Real time of the last critical label, used by ShowBaojiNum to keep labels at least 0.8 s
    /// apart.
    /// </summary>
    private float showtime = 0f;

    
    /// <summary>
    /// Number shown on the combo label; ShowNormalNum adds one per call.
    /// </summary>
    private int attackCount = 0;

    private void Start()
    {        
        monsters = new Dictionary<int, Collider>();

        target = GameObject.FindWithTag(TagManager.Runner).transform;                
        // OnDestroy removes exactly the handlers added here, so both places must stay in step.
        if (isCriticalStrike)
        {
            GameEventManager.CriticalStrike += this.ClearAttackBox;

            SetFullScreen();
        }
        else
        {
            GameEventManager.ClearAttackRange += this.ClearAttackBox;
            GameEventManager.CheckHit += this.CheckHit;
        }
    }       

    private void OnDestroy()
    {
        if (isCriticalStrike)
        {
            GameEventManager.CriticalStrike -= this.ClearAttackBox;
        }
        else
        {
            GameEventManager.ClearAttackRange -= this.ClearAttackBox;
            GameEventManager.CheckHit -= this.CheckHit;
        }
    }

    private void FixedUpdate()
    {
        if (target != null)
        {
            //follow the target to deal with media attack
            if (isCriticalStrike)
            {
                // The runner's depth from the camera is used so the box centre lies on the same
                // depth plane that SetFullScreen measured.
                float Zdistance = Camera.main.WorldToViewportPoint(target.position).z;
                Vector3 center = Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, Zdistance));

                transform.position = center;
            }
            else
            {
                transform.position = target.position;
            }
        }
    }

    /// <summary>
    /// Raises the trigger enter event.
    /// We use "trigger" deal with the enter event
    /// </summary>
    /// <param name='other'>
    /// Other.
    /// </param>
    private void OnTriggerEnter(Collider other)
    {
        // Colliders marked as triggers are ignored; only solid colliders tagged as monsters are
        // registered.
        if (other.isTrigger)
        {
            return;
        }
        if (other.tag == TagManager.Monster)
        {
            // The guard keeps Add from throwing on a key that is already present.
            if (!monsters.ContainsKey(other.GetInstanceID()))
            {
                monsters.Add(other.GetInstanceID(), other);
            }
        }
    }

    /// <summary>
    /// Raises the trigger stay event.
    /// We use "trigger" deal with the Stay event.
    /// </summary>
    /// <param name='other'>
    /// Other.
    /// </param>
    private void OnTriggerStay(Collider other)
    {  
        // Stay repeats Enter's rules on every physics step, so a monster that is still overlapping
        // after Clear emptied the dictionary is registered again.
        if (other.isTrigger)
        {
            return;
        }

        if (other.tag == TagManager.Monster)
        {
            if (!monsters.ContainsKey(other.GetInstanceID()))
            {
                monsters.Add(other.GetInstanceID(), other);
            }
        }
    }

    /// <summary>
    /// Raises the trigger exit event.
    /// We use trigger manage the Exit event
    /// </summary>
    /// <param name='other'>
    /// Other.
    /// </param>
    private void OnTriggerExit(Collider other)
    {
        if(other.isTrigger)
        {
            return;
        }

        if (other.tag == TagManager.Monster)
        {
            
            // Only a registered monster is removed, so an exit after a clear has already dropped
            // the key does nothing.
            if(monsters.ContainsKey(other.GetInstanceID()))
            {
                
                monsters.Remove(other.GetInstanceID());
                
            }
        }
    }

    /// <summary>
    /// Each call starts a new Clear coroutine; calls neither queue behind nor cancel one another.
    /// </summary>
    public void ClearAttackBox()
    {
        StartCoroutine(Clear());
    }

    private void CheckHit()
    {
        // Nothing starts while a check is running, so repeated CheckHit events do not stack
        // coroutines; Approximately is used because the field is a float built from frame times.
        if(Mathf.Approximately(checkHitInterval,0))
        {
            StartCoroutine(CheckHitCourtine());
        }
    }

    /// <summary>
    /// 检查攻击盒中探测到怪物
    /// 每帧检查一次，用于N/A技能在攻击时的攻击盒大小的改变。
    /// </summary>
    /// <returns>碰撞后触发的事件</returns>
    private IEnumerator CheckHitCourtine()
    {
        // At 60 fps deltaTime is about 0.0167, so the loop runs about 9 frames before passing 0.15
        // and raises TriggerHitMonster on each of those frames in which a monster is registered.
        while (checkHitInterval < clearDuration)
        {
            bool bHit = monsters.Count>0;
            if (bHit)
            {
                GameEventManager.TriggerHitMonster();                
            }
            checkHitInterval += Time.deltaTime;
            yield return null;
        }       
        // Resetting to zero lets the next CheckHit start a new check.
        checkHitInterval = 0f;
    }
    
    private IEnumerator Clear()
    {
        // Runs every frame until 0.15 s of frame time has built up, so monsters that enter during
        // that window are knocked away too.
        while (clearInterval < clearDuration)
        {
            foreach (KeyValuePair<int, Collider> kv in monsters)   
                // this statement means can't operate Dictionary monsters in cycle.
                // so we adopt "deepClone" in this condition.
            {
                if (kv.Value == null)
                {
                    continue;
                }

                Vector3 pos = kv.Value.bounds.center;

                // All colliders on the monster are turned off so that trigger callbacks stop
                // reporting it and it is not registered again while it flies off.
                Collider[] colliders = kv.Value.gameObject.GetComponents<Collider>();
                foreach (Collider c in colliders)
                {
                    c.enabled = false;
                }
                string effecName = "MZ";
                if (isCriticalStrike)
                {
                    effecName = "MZ_baoji";
                    SoundManager.PlaySfxBaoji();
                    // Resets this instance's combo count on every critical hit.
                    this.Invoke("ClearAttackCount", 0);
                }

                // A pooled hit effect is taken by name from the pool called ParticlePool and
                // placed at the monster's bounds centre.
                Transform mzeffect = PathologicalGames.PoolManager.Pools["ParticlePool"].Spawn(effecName);
                mzeffect.position = pos;
                //传递数
                if (!isCriticalStrike)
                {
                    // A normal hit shows one label 0.1 s later.
                    this.Invoke("ShowNormalNum", 0.1f);
                }
                else
                {
                    // A critical hit schedules three labels, at 0, 0.8 and 1.6 s, and ShowBaojiNum
                    // thins them to at most one per 0.8 s of real time.
                    this.Invoke("ShowBaojiNum", 0);
                    this.Invoke("ShowBaojiNum", 0.8f);
                    this.Invoke("ShowBaojiNum", 1.6f);
                    
                }
                // 改由DestroyOther处理怪物
                OnImpact(kv.Value.transform);

                // Counted once for each monster processed.
                GameData.MonsterNum++;
                SoundManager.PlaySfxHitContact();
            }

            // Clear the monsters Dictionary since all monsters are destroyed.
            List<int> buffer = new List<int>(monsters.Keys);
            // Every registered key is removed, including the null entries skipped above, so the
            // next frame sees only monsters added since.
            foreach (int key in buffer) 
            {
                Collider val;
                if (monsters.TryGetValue(key, out val)) 
                {
                    monsters.Remove(key);
                }
            }

            clearInterval += Time.deltaTime;
            yield return null;
        }        

        clearInterval = 0f;
    }

    private IEnumerator ShowBaojiWenzi()
    {
        yield return new WaitForSeconds(0.1f);
        
        // Waits 0.1 s, then adds the critical text prefab under UI Root at (0, -60), tilted 10° on
        // z, turned 180° on y and scaled by 600.
        GameObject uiroot = GameObject.Find("UI Root");
        GameObject prefab = (GameObject)Resources.Load("UI/wenzi/baoji");
        GameObject baoji = NGUITools.AddChild(uiroot, prefab);
        
        baoji.transform.localPosition = new Vector3(0, -60, 0);
        baoji.transform.localEulerAngles = new Vector3(0, 180, 10);
        baoji.transform.localScale = new Vector3(600, 600, 600);
        prefab = null;
    }

    /// <summary>
    /// On the impact.
    /// </summary>
    private void OnImpact(Transform other)
    {
        if (!isCriticalStrike)
        {
            // The shake lasts clearDuration, matching the clear window; critical hits skip this
            // per-monster shake.
            Camera.main.GetComponent<PeriodicShake>().duration = clearDuration;
            Camera.main.GetComponent<PeriodicShake>().magnitude = 0.08f;
            Camera.main.GetComponent<PeriodicShake>().speed = 20;
            Camera.main.GetComponent<PeriodicShake>().PlayShake(true, true, false);
        }
        // The monster is parented to a new anchor placed 0.5 units up and to the right of it, and
        // the anchor is what gets tweened, so the monster swings around that point as the anchor
        // spins.
        GameObject anchor = new GameObject("Fly Anchor");
        anchor.transform.position = other.position + new Vector3(0.5f, 0.5f, 0);
        other.transform.parent = anchor.transform;
        float OffSetY = UnityEngine.Random.Range(0f, 8f);
        // The tween is relative and lasts 1.8 s: the anchor moves by (10, 0 to 8, 4) and turns
        // 1080° (three full turns) on each axis, then DestroyOther receives the anchor.
        HOTween.To(anchor.transform, 1.8f, new TweenParms()
                .Prop("position", new Vector3(10f, OffSetY, 4f), true)
                .Prop("rotation", new Vector3(-1080f, 1080f, 1080f), true)
                .Ease(EaseType.EaseInOutQuad)
                .OnComplete(DestroyOther, anchor.transform));


        float screenWidth = 1920.0f;
        float screenHeight = 1080.0f;
        Vector3 screenPos = Camera.main.WorldToViewportPoint(other.transform.position);
        screenPos.x = (screenPos.x > 0.5f) ? screenPos.x * screenWidth / 2 : -screenPos.x * screenWidth / 2;
        screenPos.y = (screenPos.y > 0.5f) ? screenPos.y * screenHeight / 2 : -screenPos.y * screenHeight / 2;
    }

    private void ClearAttackCount()
    {
        attackCount = 0;
    }

    //Show Normal NumberEffect
    public void ShowNormalNum()
    {
        GameObject uiroot = GameObject.Find("UI Root");
        GameObject prefab = (GameObject)Resources.Load("UI/FlyLabel");
        GameObject FlyIcon = NGUITools.AddChild(uiroot, prefab);
        UIWidget widget = FlyIcon.GetComponent<UIWidget>();
        widget.depth = 4000;
        // The int overload of Random.Range excludes its upper bound, so score is 1 or 2 and the
        // label reads +300 or +400.
        int score = UnityEngine.Random.Range(1, 3);
        int iNumber = 100;
        if (score == 1)
        {
            iNumber = 300;
        }
        else if (score == 2)
        {
            iNumber = 400;
        }
        else if (score == 3)
        {
            iNumber = 500;
        }
        else
        {
            iNumber = 500;
        }

        FlyIcon.GetComponent<UILabel>().text = "+" + iNumber.ToString();
        FlyIcon.GetComponent<FlyFadeLabel>().StartAnimate();

        // One combo label per box is created under UI Root at (225, 100) and reused after that.
        if (comboLabel == null)
        {
            comboLabel = NGUITools.AddChild(uiroot, (GameObject)Resources.Load("UI/ComboLabel"));
            comboLabel.transform.localPosition = new Vector3(225, 100, 0);
        }

        attackCount++;

        combol = comboLabel.GetComponent<ComboLabel>();
        combol.SetNum(attackCount);

    }

    //Show Critical NumberEffect
    public void ShowBaojiNum()
    {
        // Calls that arrive within 0.8 s of real time of the last shown label return at once. For
        // example, three monsters hit in one critical clear each schedule a call at time 0, and
        // only the first of those calls shows a label.
        if (Time.realtimeSinceStartup - showtime < 0.8f) return;
        showtime = Time.realtimeSinceStartup;
        GameObject uiroot = GameObject.Find("UI Root");
        GameObject prefab = (GameObject)Resources.Load("UI/FlyLabel");
        GameObject FlyIcon = NGUITools.AddChild(uiroot, prefab);
        UIWidget widget = FlyIcon.GetComponent<UIWidget>();
        widget.depth = 4000;
        int score = UnityEngine.Random.Range(1, 3);
        int iNumber = 100;
        if (score == 1)
        {
            iNumber = 300;
        }
        else if (score == 2)
        {
            iNumber = 400;
        }
        else if (score == 3)
        {
            iNumber = 500;
        }
        else
        {
            iNumber = 500;
        }

        FlyIcon.GetComponent<UILabel>().text = "+" + iNumber.ToString();
        FlyIcon.GetComponent<FlyFadeLabel>().StartAnimate();
    }


    private void DestroyOther(TweenEvent e)
    {
        // e.parms holds the anchor passed to OnComplete; destroying the anchor also destroys the
        // monster parented under it.
        if (e.parms != null)
        {
            Transform other = (Transform)e.parms[0];
            Destroy(other.gameObject);
        }
    }

    /// <summary>
    /// 设置攻击盒大小为全屏
    /// </summary>
    private void SetFullScreen()
    {
        // The view's corners at the runner's depth give the box's width and height. For example, a
        // view spanning x from -8 to 8 gives a box 16 wide; the box keeps the collider's current z
        // size.
        float Zdistance = Camera.main.WorldToViewportPoint(target.position).z;
        Vector3 leftDown = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, Zdistance));
        Vector3 rightUp = Camera.main.ViewportToWorldPoint(new Vector3(1, 1, Zdistance));
        float width = rightUp.x - leftDown.x;
        float height = rightUp.y - leftDown.y;
        float length = collider.bounds.size.z;
        BoxCollider box = GetComponent<BoxCollider>();
        box.size = new Vector3(width, height, length);
    }
}
