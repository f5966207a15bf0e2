/*
 * A full-screen box that, when ClearFullScreenEnemy is raised, sweeps away the monsters, bullets
 * and oil tanks overlapping it. Start sizes it to 1.5 times the camera's visible width at the
 * runner's depth, and FixedUpdate re-centres it on screen on every physics step. The trigger
 * callbacks keep two dictionaries keyed by collider instance ID: one for monsters and one for
 * bullets and oil tanks. ClearFullEnemy records the current character and starts Clear. Clear
 * spawns that character's effect and shakes the camera, then, for one second, empties both
 * dictionaries every frame and passes each live target to OnImpact, which flings it away, shows a
 * score label and destroys it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

public class ClearBox : MonoBehaviour
{
    private Transform target;
    private Dictionary<int, Collider> monsters;
    /// <summary>
    /// Bullets and oil tanks overlapping the box, keyed by instance ID in the same way as monsters.
    /// </summary>
    private Dictionary<int, Collider> bullets;

    /// <summary>
    /// How long each clear keeps removing targets, in seconds.
    /// </summary>
    private const float clearDuration = 1.0f;
    /// <summary>
    /// Lightning effects spawned in the current clear; it is capped at four and reset when a clear
    /// starts, and any clears that overlap share it.
    /// </summary>
    private int lightingCount = 0;
    /// <summary>
    /// Chooses the full-screen effect in Clear and allows the lightning only when it is 0.
    /// </summary>
    private int clearEffectID = 0;
    
    private float ilastX;

    private void Start()
    {        
        monsters = new Dictionary<int, Collider>();
        bullets = new Dictionary<int, Collider>();
        // Found by tag; if no runner exists, this line throws.
        target = GameObject.FindWithTag(TagManager.Runner).transform;        
        
        // Must come after target is set, because SetFullScreen measures the view at the runner's
        // depth.
        SetFullScreen();
        GameEventManager.ClearFullScreenEnemy += this.ClearFullEnemy;
    }
    
    void Update()
    {
    }

    private void FixedUpdate()
    {
        if (target != null)
        {
            //follow the target to deal with media attack
            float Zdistance = Camera.main.WorldToViewportPoint(target.position).z;
            // Re-centring at the runner's depth on every physics step keeps the box over the view
            // as the runner and camera move.
            Vector3 center = Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, Zdistance));     
            
            transform.position = center;
        }
    }

    private void OnDestroy()
    {
        GameEventManager.ClearFullScreenEnemy -= this.ClearFullEnemy;
    }

    private void ClearFullEnemy()
    {
        // Copied on every clear, so a later character change alters the effect of later clears and
        // the lightning check of any clear still running.
        clearEffectID = GameState.iCurrentCharacter;

        StartCoroutine(Clear());
    }

    private IEnumerator Clear()
    {
        // Each clear keeps its own timer, so a clear raised within another's window cuts neither short.
        float clearInterval = 0f;
        Object prefab = null;
        // The runner is looked up again so the effects attach to the current runner object.
        target = GameObject.FindWithTag(TagManager.Runner).transform;

        //Position and Rotation
        if (clearEffectID == 0)
        {
            //Wind
            prefab = Resources.Load("Beasts/effect_disappear");
            GameObject EffectDisappear = (GameObject)GameObject.Instantiate(prefab);

            // Effect 0 is parented to the runner and moves with it.
            EffectDisappear.transform.parent = target;
            EffectDisappear.transform.localPosition = new Vector3(0.1f, 0.1f, 0);
            EffectDisappear.transform.localEulerAngles = new Vector3(0, 270, 0);
        
            prefab = null;
        }
        else if (clearEffectID == 1)
        {
            //Thunderbolt
            prefab = Resources.Load("Mdaoguang2");
            GameObject EffectClear = (GameObject)GameObject.Instantiate(prefab);
            // Effect 1 is placed in world space, 1.3 units along +x and 0.2 below the runner, and
            // does not follow it.
            EffectClear.transform.position = new Vector3(target.transform.position.x + 1.3f, target.transform.position.y - 0.2f, target.transform.position.z);
            EffectClear.transform.localScale = new Vector3(1, 1, 1);
            
            prefab = null;
            this.Invoke("PlayLightningSound", 0.05f);
            
        }
        else if (clearEffectID == 2)
        {
            //light, camera, action!
            prefab = Resources.Load("full_attact_002_fx");
            GameObject EffectClear = (GameObject)GameObject.Instantiate(prefab);
            EffectClear.transform.position = target.position;
            EffectClear.transform.localScale = Vector3.one;
            this.Invoke("PlayLightningSound", 0.05f);
            
        }
        else if (clearEffectID == 3)
        {
            //fly flowers
            prefab = Resources.Load("full_attact_fx_003");
            GameObject EffectClear = (GameObject)GameObject.Instantiate(prefab);
            EffectClear.transform.position = target.position;
            EffectClear.transform.localScale = Vector3.one;
            this.Invoke("PlayLightningSound", 0.05f);
        }
        else if(clearEffectID == 4)
        {
            //controlled by NGUI machine
            prefab = Resources.Load("full_attact_004");
            GameObject EffectClear = (GameObject)GameObject.Instantiate(prefab);
            // Effect 4 is parented to the runner at a small local offset, like effect 0.
            EffectClear.transform.parent = target;
            EffectClear.transform.localPosition = new Vector3(0,0.08f,0.6f);
            EffectClear.transform.localScale = Vector3.one;
            this.Invoke("PlayLightningSound", 0.05f);
        }
        // IDs outside 0 to 4 spawn no effect, but the shake and the sweep below still run.
        lightingCount = 0;
        //make some shake on camera
        Camera.main.GetComponent<PeriodicShake>().duration = 0.7f;
        Camera.main.GetComponent<PeriodicShake>().magnitude = 0.1f;
        Camera.main.GetComponent<PeriodicShake>().speed = 20;
        // The 0.7 s shake runs once per clear, inside the one-second sweep; OnImpact adds no shake
        // of its own.
        Camera.main.GetComponent<PeriodicShake>().PlayShake(true, true, true);

        // Every frame until one second of frame time has built up, all targets registered during
        // that frame are swept, so targets that enter later in the window are caught too.
        while (clearInterval < clearDuration)
        {
            
            foreach (KeyValuePair<int, Collider> kv in monsters)   
                // this statement means can't operate Dictionary monsters in cycle.
                // so we adopt "deepClone" in this condition.
            {
                // A monster an attack already struck flies off with its colliders off (no trigger exit here).
                if (kv.Value == null || !kv.Value.enabled)
                {
                    continue;
                }
                
                Vector3 pos = kv.Value.bounds.center;
                
                // All colliders on the target are turned off, which stops its trigger callbacks;
                // if it is still listed on a later frame, the enabled check above skips it.
                Collider[] colliders = kv.Value.gameObject.GetComponents<Collider>();
                foreach (Collider c in colliders)
                {
                    c.enabled = false;
                }
                
                //Lighting
                if (lightingCount < 4 && clearEffectID == 0)
                {
                    // With effect 0, the first four targets of a clear each get a lightning bolt,
                    // coloured blue, orange, pink and violet in that order. The count covers
                    // monsters and bullets together, so two monsters leave two bolts for bullets.
                    string name = GetEffectName(lightingCount);
                    Object lightingprefab = Resources.Load(name);
                    GameObject effect = (GameObject)GameObject.Instantiate(lightingprefab);
                    effect.transform.localPosition = kv.Value.transform.position;
						float degreez = UnityEngine.Random.Range(-5f, 5f);
                    // Each bolt is tilted at random by up to 5° either way on z.
                    effect.transform.localEulerAngles = new Vector3(0, 0, degreez);
                    effect.transform.localScale = new Vector3(0.05f, 0.1f, 0.1f);
                    
                    prefab = null;
                    lightingCount += 1;
                    this.Invoke("PlayLightningSound", 0.05f);
                    
                }

                //OnImpactee
                OnImpact(kv.Value.transform);                

                // Only monsters add to MonsterNum; the bullets handled below do not.
                GameData.MonsterNum++;
                SoundManager.PlaySfxHitContact();
            }

            // Clear the monsters Dictionary since all monsters are destroyed.
            List<int> buffer = new List<int>(monsters.Keys);
            // Every key is dropped, including null or disabled entries, so the next frame handles
            // only targets registered since.
            foreach (int key in buffer) 
            {
                Collider val;
                if (monsters.TryGetValue(key, out val)) 
                {
                    monsters.Remove(key);
                }
            }
            //kill bullets
            foreach (KeyValuePair<int, Collider> kkv in bullets)   
                // this statement means can't operate Dictionary monsters in cycle.
                // so we adopt "deepClone" in this condition.
            {
                // Bullets and oil tanks skip only destroyed entries, then go through the same
                // collider shutdown, lightning and fling as monsters.
                if (kkv.Value == null)
                {
                    continue;
                }
                
                Vector3 pos = kkv.Value.bounds.center;
                
                Collider[] colliders = kkv.Value.gameObject.GetComponents<Collider>();
                foreach (Collider c in colliders)
                {
                    c.enabled = false;
                }
                
                //Lighting
                if (lightingCount < 4 && clearEffectID == 0)
                {
                    string name = GetEffectName(lightingCount);
                    Object lightingprefab = Resources.Load(name);
                    GameObject effect = (GameObject)GameObject.Instantiate(lightingprefab);
                    effect.transform.localPosition = kkv.Value.transform.position;
						float degreez = UnityEngine.Random.Range(-5f, 5f);
                    effect.transform.localEulerAngles = new Vector3(0, 0, degreez);
                    effect.transform.localScale = new Vector3(0.05f, 0.1f, 0.1f);
                    
                    prefab = null;
                    lightingCount += 1;
                    this.Invoke("PlayLightningSound", 0.05f);
                    
                }
                
                //OnImpactee
                OnImpact(kkv.Value.transform);                
                
                SoundManager.PlaySfxHitContact();
            }
            
            // Clear the bullets Dictionary since all bullets are destroyed.
            List<int> buffer1 = new List<int>(bullets.Keys);
            // The bullets dictionary is emptied the same way on every frame of the sweep.
            foreach (int key in buffer1) 
            {
                Collider val;
                if (bullets.TryGetValue(key, out val)) 
                {
                    bullets.Remove(key);
                }
            }
            
            clearInterval += Time.deltaTime;
            yield return null;
        }        

        clearInterval = 0f;
    }

    /// <summary>
    /// Playlightnings the sound.
    /// </summary>
    public void PlayLightningSound()
    {
        SoundManager.PlaySfxLightning();
    }

    //Get Lighting Name
    private string GetEffectName(int i)
    {
        // Any index other than 1 to 3 returns the blue name; Clear asks only for 0 to 3 because it
        // stops at four bolts.
        string name = "fx_magic_lightning_falling_surround_balls_blue";
        if (i == 0)
        {
            name = "fx_magic_lightning_falling_surround_balls_blue";
        }
        else if (i == 1)
        {
            name = "xiaokai/fx_magic_lightning_falling_surround_balls_orange";
        }
        else if (i == 2)
        {
            name = "xiaokai/fx_magic_lightning_falling_surround_balls_pink";
        }
        else if (i == 3)
        {
            name = "xiaokai/fx_magic_lightning_falling_surround_balls_violet";
        }
        return name;
    }    

    /// <summary>
    /// On the impact.
    /// </summary>
    private void OnImpact(Transform other)
    {        
        // The target is parented to an anchor 0.5 units up and to the right of it. The anchor then
        // takes a relative 1.8 s tween, moving by (10, 0 to 8, 4) and turning three full turns on
        // each axis, before DestroyOther removes it together with the target.
        GameObject anchor = new GameObject("Fly Anchor");
        anchor.transform.position = other.position + new Vector3(0.5f, 0.5f, 0);
        other.transform.parent = anchor.transform;
        float OffSetY = UnityEngine.Random.Range(0f, 8f);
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

        // Each swept target also gets a floating score label under UI Root.
        GameObject uiroot = GameObject.Find("UI Root");
        GameObject prefab = (GameObject)Resources.Load("UI/FlyLabel");
        GameObject FlyIcon = NGUITools.AddChild(uiroot, prefab);
        // Random.Range with ints excludes 3, so the label reads +300 or +400.
        int score = UnityEngine.Random.Range(1, 3);
        int iNumber = 100;
        if(score == 1)
        {
            iNumber = 300;
        }
        else if(score == 2)
        {
            iNumber = 400;
        }
        else if(score == 3)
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
        if (e.parms != null)
        {
            // The tween passes back the anchor; destroying it also destroys the target parented
            // under it.
            Transform other = (Transform)e.parms[0];
            Destroy(other.gameObject);
        }
    }
    
    private void OnTriggerEnter(Collider other)
    {
        // Trigger colliders are ignored for both dictionaries.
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
        
        if(!other.isTrigger)
        {
            // Bullets and oil tanks share one dictionary and are processed alike in Clear.
            if (other.tag == TagManager.Bullet || other.tag == TagManager.OilTank)
            {
                if (!bullets.ContainsKey(other.GetInstanceID()))
                {
                    
                    bullets.Add(other.GetInstanceID(), other);
                    
                }
            }
        }
    }

    private void OnTriggerStay(Collider other)
    {
        // Stay repeats Enter's rules on every physics step; the ContainsKey guards stop a key from
        // being added twice.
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
        
        if(!other.isTrigger)
        {
            if (other.tag == TagManager.Bullet || other.tag == TagManager.OilTank)
            {
                if (!bullets.ContainsKey(other.GetInstanceID()))
                {
                    
                    bullets.Add(other.GetInstanceID(), other);
                    
                }
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if(other.isTrigger)
        {
            return;
        }

        // A target that leaves the box is dropped, so a clear does not sweep it.
        if (other.tag == TagManager.Monster)
        {
            
            if(monsters.ContainsKey(other.GetInstanceID()))
            {
                
                monsters.Remove(other.GetInstanceID());
                
            }
        }
        
        if(!other.isTrigger)
        {
            if (other.tag == TagManager.Bullet || other.tag == TagManager.OilTank)
            {
                if (bullets.ContainsKey(other.GetInstanceID()))
                {
                    
                    bullets.Remove(other.GetInstanceID());
                    
                }
            }
        }
    }


    private void SetFullScreen()
    {
        // Width is 1.5 times the view's width at the runner's depth. A 16-unit view gives a box 24
        // wide, which, centred by FixedUpdate, reaches 4 units past each side edge; the height
        // matches the view and the depth keeps the collider's z size.
        float Zdistance = Camera.main.WorldToViewportPoint(target.position).z;
        Vector3 leftDown = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, Zdistance));
        Vector3 rightUp = Camera.main.ViewportToWorldPoint(new Vector3(1, 1, Zdistance));
        float width = rightUp.x - leftDown.x;
        float height = rightUp.y - leftDown.y;
        float length = collider.bounds.size.z;
        BoxCollider box = GetComponent<BoxCollider>();
        box.size = new Vector3(width*1.5f, height, length);
    }
}
