/*
 * Drives the player character. Once Begin sets checkBegin, Update moves it sideways by dragging a
 * touch or by tilting the device, clamps it between the follow borders and sets the Animator
 * integer "Title" to a tilt pose. TapDown and TapUp are called from outside to start and end a
 * drag. OnTriggerEnter2D dispatches on the collider's tag to collect coins, die on or break
 * barriers, recolor the scene and start power-ups. Power-up strengths and durations are read from
 * MngPlay.mng.logic.upgrade item counts at the player's level, and their endings are scheduled
 * with Invoke by method name, so renaming UnMagnet, UnShield, CancleShield or UnAccelerated
 * silently stops them firing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Character : MonoBehaviour
{
    public Rigidbody2D rb;
    public Animator anim;
    public SpriteRenderer spr;
    public ParticleSystem effectDie;
    public Magnet magnet;
    /// <summary>
    /// dirShoot[0] is the origin and entries 1..11 are aim points; Bullet fires along the vector
    /// from dirShoot[0] to a random one, so the array needs at least 12 entries.
    /// </summary>
    public Transform[] dirShoot;
    /// <summary>
    /// Indexed by MngLevel.indexCharacter in Start; sprSkill is used when MngLevel.isSkillCharacter
    /// is set, spNormal otherwise.
    /// </summary>
    public Sprite[] spNormal, sprSkill;
    public Animation boosterEffect, shieldEffect;
    public GameObject magnetEffect;
    public Transform effectSum;
    /// <summary>
    /// Coins collected this run; a big coin adds its upgrade amount instead of 1, and the total is
    /// shown through ui.Show.
    /// </summary>
    public int score;
    /// <summary>
    /// Gates all movement in Update; set by Begin and cleared on death.
    /// </summary>
    public bool checkBegin;
    /// <summary>
    /// Horizontal world bounds for the character, the follow borders inset 0.25 units.
    /// </summary>
    private float limitL;
    private float limitR;
    /// <summary>
    /// Screen x offset in pixels from finger to character at touch down, added to the finger x
    /// while dragging so the character keeps that offset instead of jumping under the finger.
    /// </summary>
    private int distanceOld;
    /// <summary>
    /// Finger x in whole pixels from the last change; comparing the current x with it picks the
    /// tilt pose.
    /// </summary>
    private int tempMousePosition;
    /// <summary>
    /// Latest Input.acceleration.x, stored by the tilt branch's condition and then used as the
    /// horizontal step.
    /// </summary>
    private float accelerometer;

    private bool checkColor;
    private float speedTemp;
    private bool checkTap;
    /// <summary>
    /// Static, so both keep their values across scene loads; the Barrier branch of OnTriggerEnter2D
    /// updates them on death.
    /// </summary>
    public static float bestInLevel;
    public static int bestLevel;
    /// <summary>
    /// Tutorial swipe distance in pixels, one third of the screen width; a 1080 px wide screen
    /// gives 360.
    /// </summary>
    private int dis;
    private int layerGood;
    /// <summary>
    /// Finger x in pixels that the current tutorial swipe is measured from.
    /// </summary>
    private int x;

    /// <summary>
    /// Each lets its tutorial step start its coroutine only once.
    /// </summary>
    private bool tapTutorialLeft;
    private bool tapTutorialRight;
    /// <summary>
    /// While true, barriers are broken instead of killing the character; set by ShieldBig and
    /// cleared by CancleShield.
    /// </summary>
    private bool isShield;

    private void Start()
    {
        if (MngLevel.isTutorial)
        {
            this.dis = Screen.width / 3;
        }

        if (!MngLevel.isSkillCharacter)
        {
            this.spr.sprite = this.spNormal[MngLevel.indexCharacter];
        }
        else
        {
            this.spr.sprite = this.sprSkill[MngLevel.indexCharacter];
        }

        this.layerGood = LayerMask.GetMask("Good");
        // Borders are read only here, so later changes to their x do not affect the clamp.
        this.limitL = MngPlay.mng.follow.borderL.position.x + 0.25f;
        this.limitR = MngPlay.mng.follow.borderR.position.x - 0.25f;
    }

    private void Update()
    {
        if (this.checkBegin)
        {
            if (!MngLevel.isTilt)
            {
                // Touch mode moves only while a drag started by TapDown is active.
                if (checkTap)
                {
                    // Target x is the finger x plus distanceOld, converted to world space; Lerp
                    // with factor 25 * deltaTime (about 0.42 at 60 fps) eases toward it, and the
                    // result is clamped to limitL..limitR.
                    base.transform.position = new Vector3(Mathf.Clamp(Mathf.Lerp(base.transform.position.x, Camera.main.ScreenToWorldPoint(new Vector2(Input.GetTouch(0).position.x + this.distanceOld, 0)).x, 25f * Time.deltaTime), this.limitL, this.limitR), base.transform.position.y, 0);
                    // A change in the finger's pixel x tilts left or right; an unchanged x returns
                    // to the center pose.
                    if (this.tempMousePosition != (int)Input.GetTouch(0).position.x)
                    {
                        if (this.tempMousePosition > (int)Input.GetTouch(0).position.x)
                        {
                            this.AnimTiltLeft();
                        }
                        else if (this.tempMousePosition < (int)Input.GetTouch(0).position.x)
                        {
                            this.AnimTiltRight();
                        }
                        this.tempMousePosition = (int)Input.GetTouch(0).position.x;
                    }
                    else
                    {
                        this.TilteCenter();
                    }
                }
            }
            else if (Mathf.Abs(this.accelerometer = Input.acceleration.x) >= 0.02f)
            {
                base.transform.position = new Vector3(Mathf.Clamp(Mathf.Lerp(base.transform.position.x, base.transform.position.x + this.accelerometer, 25f * Time.deltaTime), this.limitL, this.limitR), base.transform.position.y, 0);
                if (this.accelerometer < 0)
                {
                    this.AnimTiltLeft();
                }
                else if (this.accelerometer > 0)
                {
                    this.AnimTiltRight();
                }
                else
                {
                    this.TilteCenter();
                }
            }
            else
            {
                this.TilteCenter();
            }
            // effectSum carries the shield and magnet visuals, so it follows the character only
            // while one of them is active.
            if (this.shieldEffect.gameObject.activeInHierarchy || this.magnet.collider.enabled)
            {
                this.effectSum.transform.position = base.transform.position;
            }
        }
    }

    public void Begin()
    {
        this.checkBegin = true;
    }

    /// <summary>
    /// Polls every 0.02 s until a finger is down dis pixels from where the tutorial touch began,
    /// then starts the right-swipe prompt.
    /// </summary>
    private IEnumerator TutorialLeft()
    {
        while (Input.touchCount == 0 || Mathf.Abs(Input.GetTouch(0).position.x - this.x) < this.dis)
        {
            yield return new WaitForSeconds(0.02f);
        }

        // The right swipe is then measured from where the left one ended.
        this.x = (int)Input.GetTouch(0).position.x;
        MngPlay.mng.ui.animUI.Play("TutorialSwipeRight");
    }

    /// <summary>
    /// Waits the same way as TutorialLeft, then stores Tutorial = 1 in PlayerPrefs, clears the
    /// static flag and reloads the Gameplay scene.
    /// </summary>
    private IEnumerator TutorialRight()
    {
        while (Input.touchCount == 0 || Mathf.Abs(Input.GetTouch(0).position.x - this.x) < this.dis)
        {
            yield return new WaitForSeconds(0.02f);
        }

        MngLevel.isTutorial = false;
        PlayerPrefs.SetInt("Tutorial", 1);
        SceneManager.LoadScene("Gameplay");
    }

    /// <summary>
    /// Ignored while a drag is active, so a second finger does not reset the offset; reads touch 0,
    /// so at least one touch must exist.
    /// </summary>
    public void TapDown()
    {
        if (!checkTap)
        {
            if (MngLevel.isTutorial)
            {
                this.x = (int)Input.GetTouch(0).position.x;
            }

            this.tempMousePosition = (int)Input.GetTouch(0).position.x;
            // Character screen x minus finger x: a character at 500 px and a finger at 420 px give
            // 80.
            this.distanceOld = (int)(Camera.main.WorldToScreenPoint(base.transform.position).x - Input.GetTouch(0).position.x);

            this.checkTap = true;
        }
    }

    public void TapUp()
    {
        // The drag ends only when Input.touchCount is 1; with more fingers down, checkTap stays
        // true.
        if (this.checkTap && Input.touchCount == 1)
        {
            this.checkTap = false;
            this.TilteCenter();
        }
    }

    /// <summary>
    /// In the tutorial a left tilt counts only while the UI animator shows the TutorialSwipeLeft
    /// prompt, and only once. Outside it, Range(0, 100) yields 0..99 and 0..70 pass, so pose 1 is
    /// picked about 71% of the time and pose 4 otherwise.
    /// </summary>
    private void AnimTiltLeft()
    {
        if (MngLevel.isTutorial)
        {
            if (!this.tapTutorialLeft)
            {
                if (MngPlay.mng.ui.animUI.GetCurrentAnimatorStateInfo(0).IsName("TutorialSwipeLeft"))
                {
                    if (this.anim.GetInteger("Title") != 1)
                    {
                        this.anim.SetInteger("Title", 1);
                    }

                    this.tapTutorialLeft = true;
                    StartCoroutine(this.TutorialLeft());
                }
            }
        }
        else
        {
            if (UnityEngine.Random.Range(0, 100) <= 70)
            {
                if (this.anim.GetInteger("Title") != 1)
                {
                    this.anim.SetInteger("Title", 1);
                }
            }
            else
            {
                if (this.anim.GetInteger("Title") != 4)
                {
                    this.anim.SetInteger("Title", 4);
                }
            }
        }
    }

    /// <summary>
    /// Sets pose 2; like the tilt methods, it writes the parameter only when its value differs.
    /// </summary>
    private void TilteCenter()
    {
        if (this.anim.GetInteger("Title") != 2)
        {
            this.anim.SetInteger("Title", 2);
        }
    }

    /// <summary>
    /// Mirror of AnimTiltLeft: TutorialSwipeRight gates the tutorial step, and outside it poses 3
    /// and 5 replace 1 and 4.
    /// </summary>
    private void AnimTiltRight()
    {
        if (MngLevel.isTutorial)
        {
            if (!this.tapTutorialRight)
            {
                if (MngPlay.mng.ui.animUI.GetCurrentAnimatorStateInfo(0).IsName("TutorialSwipeRight"))
                {
                    if (this.anim.GetInteger("Title") != 1)
                    {
                        this.anim.SetInteger("Title", 1);
                    }

                    this.tapTutorialRight = true;
                    StartCoroutine(this.TutorialRight());
                }
            }
        }
        else
        {
            if (UnityEngine.Random.Range(0, 100) <= 70)
            {
                if (this.anim.GetInteger("Title") != 3)
                {
                    this.anim.SetInteger("Title", 3);
                }
            }
            else
            {
                if (this.anim.GetInteger("Title") != 5)
                {
                    this.anim.SetInteger("Title", 5);
                }
            }
        }
    }

    /// <summary>
    /// Every branch other than Barrier and Destination deactivates the collided object and takes it
    /// off the magnet's list through CheckAndRemoveListMagnet.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag == "Color")
        {
            MngHome.mng.sound.PlaySoundOneShot(4);
            this.score++;
            if (MngLevel.infinite)
            {
                // In infinite mode the coin is also counted on the level object.
                MngPlay.mng.level.countCoinInfinite++;
            }
            col.gameObject.SetActive(false);
            ParticleSystem p = MngPlay.mng.pool.GetCoinEffect();
            p.transform.position = col.transform.position;
            p.gameObject.SetActive(true);
            p.Play();
            this.CheckAndRemoveListMagnet(col.transform);
            MngPlay.mng.ui.Show(this.score.ToString());
        }
        else if (col.tag == "Barrier")
        {
            // Without a shield the hit ends the run: death effect, game over, record update, then
            // the character object is disabled, which also stops Update.
            if (!this.isShield)
            {
                this.effectDie.transform.position = base.transform.position;
                this.effectDie.gameObject.SetActive(true);
                this.effectDie.Play();
                col.gameObject.SetActive(false);
                this.checkBegin = false;
                MngPlay.mng.ui.GameOver();

                // Same level as the record keeps the higher y; any other level replaces both. With
                // bestLevel 3 and bestInLevel 40, dying at y 55 in level 3 stores 55, while dying
                // in level 4 stores level 4 and its y.
                if (MngLevel.indexLevel == Character.bestLevel)
                {
                    if (Character.bestInLevel < base.transform.position.y)
                    {
                        Character.bestInLevel = base.transform.position.y;
                    }
                }
                else
                {
                    Character.bestLevel = MngLevel.indexLevel;
                    Character.bestInLevel = base.transform.position.y;
                }
                base.gameObject.SetActive(false);
            }
            else
            {
                MngHome.mng.sound.PlaySoundOneShot(1);
                // With a shield the barrier is broken and the run goes on; the hit effect is the
                // first inactive entry of listEffectCollisionBarier.
                GameObject g = Array.Find(MngPlay.mng.effect.listEffectCollisionBarier, l => !l.activeInHierarchy);
                g.transform.position = col.transform.position;
                g.SetActive(true);
                col.gameObject.SetActive(false);
            }
        }
        else if (col.tag == "Destination")
        {
            // Range(0, 1000) yields 0..999 and 350 values pass, a 35% chance to switch the scene
            // to a random color set.
            if (UnityEngine.Random.Range(0, 1000) < 350)
            {
                // indexColor selects the same row in colorItem, colorBackGround and gradient, so
                // those must be at least as long as colorBackGround; lightRay2D and tail need two
                // entries each.
                MngPlay.mng.ui.indexColor = UnityEngine.Random.Range(0, MngPlay.mng.ui.colorBackGround.Length);
                for (int i = 0; i < 2; i++)
                {
                    MngPlay.mng.ui.lightRay2D[i].color1 = MngPlay.mng.ui.colorItem[MngPlay.mng.ui.indexColor];
                    MngPlay.mng.ui.lightRay2D[i].color2 = MngPlay.mng.ui.colorBackGround[MngPlay.mng.ui.indexColor];
                    MngPlay.mng.ui.tail[i].colorGradient = MngPlay.mng.ui.gradient[MngPlay.mng.ui.indexColor];
                }
                MngPlay.mng.ui.bg.color = MngPlay.mng.ui.colorBackGround[MngPlay.mng.ui.indexColor];
                MngPlay.mng.ui.vertical1.color = MngPlay.mng.ui.vertical2.color = MngPlay.mng.ui.sprScreen.color = MngPlay.mng.ui.colorItem[MngPlay.mng.ui.indexColor];
                // Recolors the sprites of every barrier in the pool, active or not.
                for (int i = 0; i < MngPlay.mng.pool.listBarrier.Length; i++)
                {
                    for (int j = 0; j < MngPlay.mng.pool.listBarrier[i].spr.Length; j++)
                    {
                        MngPlay.mng.pool.listBarrier[i].spr[j].color = MngPlay.mng.ui.colorItem[MngPlay.mng.ui.indexColor];
                    }
                }
            }
            // The parent object's name must be an integer string, or Int32.Parse throws; it is
            // stored as the percent and shown with a % sign.
            MngPlay.mng.ui.percent = Int32.Parse(col.transform.parent.name);
            MngPlay.mng.ui.effectScreen.gameObject.SetActive(true);
            MngPlay.mng.ui.effectScreen.Play();
            MngPlay.mng.ui.Show(col.transform.parent.name + "%");
        }
        else if (col.tag == "BigCoin")
        {
            // BigCoin adds the amount to score before the text is built and returns the amount
            // shown.
            MngPlay.mng.ui.Show("+" + this.BigCoin() + " COIN");
            MngHome.mng.sound.PlaySoundOneShot(3);
            ParticleSystem p = MngPlay.mng.pool.GetBigCoinEffect();
            p.transform.position = col.transform.position;
            p.gameObject.SetActive(true);
            p.Play();
            this.CheckAndRemoveListMagnet(col.transform);
            col.gameObject.SetActive(false);
        }
        else if (col.tag == "Bullet")
        {
            MngPlay.mng.ui.Show("SHOOT");
            col.gameObject.SetActive(false);
            this.CheckAndRemoveListMagnet(col.transform);
            Bullet();
        }
        else if (col.tag == "Magnet")
        {
            MngPlay.mng.ui.Show("MAGNET");
            MngHome.mng.sound.PlaySoundOneShot(7);
            this.magnetEffect.SetActive(true);
            col.gameObject.SetActive(false);

            this.CheckAndRemoveListMagnet(col.transform);
            Magnet();
        }
        else if (col.tag == "Shield")
        {
            MngPlay.mng.ui.Show("SHIELD");
            MngHome.mng.sound.PlaySoundOneShot(2);
            col.gameObject.SetActive(false);
            this.CheckAndRemoveListMagnet(col.transform);
            this.shieldEffect.gameObject.SetActive(true);
            this.shieldEffect.Play("k");
            // Unlike the Destination branch, a Shield pickup always recolors the scene, then gives
            // a fixed 3-second shield.
            MngPlay.mng.ui.indexColor = UnityEngine.Random.Range(0, MngPlay.mng.ui.colorBackGround.Length);
            for (int i = 0; i < 2; i++)
            {
                MngPlay.mng.ui.lightRay2D[i].color1 = MngPlay.mng.ui.colorItem[MngPlay.mng.ui.indexColor];
                MngPlay.mng.ui.lightRay2D[i].color2 = MngPlay.mng.ui.colorBackGround[MngPlay.mng.ui.indexColor];
                MngPlay.mng.ui.tail[i].colorGradient = MngPlay.mng.ui.gradient[MngPlay.mng.ui.indexColor];
            }
            for (int i = 0; i < MngPlay.mng.pool.listBarrier.Length; i++)
            {
                for (int j = 0; j < MngPlay.mng.pool.listBarrier[i].spr.Length; j++)
                {
                    MngPlay.mng.pool.listBarrier[i].spr[j].color = MngPlay.mng.ui.colorItem[MngPlay.mng.ui.indexColor];
                }
            }
            MngPlay.mng.ui.bg.color = MngPlay.mng.ui.colorBackGround[MngPlay.mng.ui.indexColor];
            MngPlay.mng.ui.vertical1.color = MngPlay.mng.ui.vertical2.color = MngPlay.mng.ui.sprScreen.color = MngPlay.mng.ui.colorItem[MngPlay.mng.ui.indexColor];
            ShieldBig(3f);
        }
        else if (col.tag == "ShieldBig")
        {
            MngPlay.mng.ui.Show("SHIELD BIG");
            MngHome.mng.sound.PlaySoundOneShot(2);
            col.gameObject.SetActive(false);
            this.CheckAndRemoveListMagnet(col.transform);
            this.shieldEffect.gameObject.SetActive(true);
            this.shieldEffect.Play("k");

            if (MngHome.mng.login.type == TypeLogin.none)
            {
                // The duration is upgrade item 1's count at the player's level, chosen the same
                // way as in Bullet.
                ShieldBig(MngPlay.mng.logic.upgrade.item[1].count[PlayerPrefs.GetInt(MngPlay.mng.logic.upgrade.item[1].name, 0)]);
            }
            else
            {
                ShieldBig(MngPlay.mng.logic.upgrade.item[1].count[MngHome.mng.clan.infoUser.itemLevel[1]]);
            }
        }
        else if (col.tag == "Accelerated")
        {
            MngHome.mng.sound.PlaySoundOneShot(6);
            MngPlay.mng.ui.Show("FAST");
            col.gameObject.SetActive(false);
            this.CheckAndRemoveListMagnet(col.transform);
            this.Accelerated();
        }
    }

    private void CheckAndRemoveListMagnet(Transform tran)
    {
        if (this.magnet.items.Length > 0)
        {
            this.magnet.Remove(tran);
        }
    }

    /// <summary>
    /// Fires as many bullets as upgrade item 0's count at the player's level. The level comes from
    /// PlayerPrefs under the item's name (default 0) when login type is none, and from
    /// clan.infoUser.itemLevel otherwise; items 1 to 4 are read the same way elsewhere in this
    /// class.
    /// </summary>
    public void Bullet()
    {
        if (MngHome.mng.login.type == TypeLogin.none)
        {
            for (int i = 0; i < MngPlay.mng.logic.upgrade.item[0].count[PlayerPrefs.GetInt(MngPlay.mng.logic.upgrade.item[0].name, 0)]; i++)
            {
                // Integer Range(1, 12) yields 1..11, so any aim point except the origin.
                int x = UnityEngine.Random.Range(1, 12);
                MngPlay.mng.pool.GetBullet().Shoot(new Vector2(-this.dirShoot[0].position.x + this.dirShoot[x].position.x, -this.dirShoot[0].transform.position.y + this.dirShoot[x].position.y));
            }
        }
        else
        {
            for (int i = 0; i < MngPlay.mng.logic.upgrade.item[0].count[MngHome.mng.clan.infoUser.itemLevel[0]]; i++)
            {
                int x = UnityEngine.Random.Range(1, 12);
                MngPlay.mng.pool.GetBullet().Shoot(new Vector2(-this.dirShoot[0].position.x + this.dirShoot[x].position.x, -this.dirShoot[0].transform.position.y + this.dirShoot[x].position.y));
            }
        }
    }

    /// <summary>
    /// Adds upgrade item 3's count, truncated to int, to both score and ui.dertBigCoin, and returns
    /// it.
    /// </summary>
    public int BigCoin()
    {
        if (MngHome.mng.login.type == TypeLogin.none)
        {
            int big = (int)MngPlay.mng.logic.upgrade.item[3].count[PlayerPrefs.GetInt(MngPlay.mng.logic.upgrade.item[3].name, 0)];
            this.score += big;
            MngPlay.mng.ui.dertBigCoin += big;
            return big;
        }
        else
        {
            int big = (int)MngPlay.mng.logic.upgrade.item[3].count[MngHome.mng.clan.infoUser.itemLevel[3]];
            this.score += big;
            MngPlay.mng.ui.dertBigCoin += big;
            return big;
        }
    }

    /// <summary>
    /// Cancelling a pending UnMagnet first makes a second pickup restart the timer instead of
    /// ending early.
    /// </summary>
    public void Magnet()
    {
        this.magnet.collider.enabled = true;
        if (base.IsInvoking("UnMagnet")) base.CancelInvoke("UnMagnet");
        // The item's count is also the duration in seconds; without login the radius grows
        // linearly with it: a count of 3 gives 4 units, 9 gives 4 + 6 / 6 * 2.68 = 6.68.
        if (MngHome.mng.login.type == TypeLogin.none)
        {
            (this.magnet.collider as CircleCollider2D).radius = 4f + (MngPlay.mng.logic.upgrade.item[4].count[PlayerPrefs.GetInt(MngPlay.mng.logic.upgrade.item[4].name, 0)] - 3f) / 6f * 2.68f;
            base.Invoke("UnMagnet", MngPlay.mng.logic.upgrade.item[4].count[PlayerPrefs.GetInt(MngPlay.mng.logic.upgrade.item[4].name, 0)]);
        }
        else
        {
            base.Invoke("UnMagnet", MngPlay.mng.logic.upgrade.item[4].count[MngHome.mng.clan.infoUser.itemLevel[4]]);
        }
    }

    /// <summary>
    /// Protects for time seconds plus the one-second off phase in UnShield; callers show
    /// shieldEffect themselves. Cancelling both pending calls means a new shield restarts the timer
    /// and a CancleShield left from an earlier one cannot switch it off early.
    /// </summary>
    public void ShieldBig(float time)
    {
        this.isShield = true;
        if (base.IsInvoking("UnShield")) base.CancelInvoke("UnShield");
        if (base.IsInvoking("CancleShield")) base.CancelInvoke("CancleShield");
        base.Invoke("UnShield", time);
    }

    /// <summary>
    /// Starts a boost only if none is running: layer 11, booster effect and a boost of 15 on the
    /// follow object for the current mode. A running boost just has its pending end cancelled, so
    /// pickups extend the time without stacking. Either way UnAccelerated is scheduled after item
    /// 2's count in seconds.
    /// </summary>
    public void Accelerated()
    {
        if (!base.IsInvoking("UnAccelerated"))
        {
            base.gameObject.layer = 11;
            this.boosterEffect.gameObject.SetActive(true);
            this.boosterEffect.Play("buffOn");
            if (!MngLevel.infinite)
            {
                MngPlay.mng.follow.BoostLevel(15);
            }
            else
            {
                MngPlay.mng.follow.BoostInfinite(15);
            }
        }
        else
        {
            base.CancelInvoke("UnAccelerated");
        }

        if (MngHome.mng.login.type == TypeLogin.none)
        { 
            base.Invoke("UnAccelerated", MngPlay.mng.logic.upgrade.item[2].count[PlayerPrefs.GetInt(MngPlay.mng.logic.upgrade.item[2].name, 0)]);
        }
        else
        {
            base.Invoke("UnAccelerated", MngPlay.mng.logic.upgrade.item[2].count[MngHome.mng.clan.infoUser.itemLevel[2]]);
        }
    }

    private void UnShield()
    {
        // isShield stays true for one more second while "koff" plays; CancleShield then clears it.
        this.shieldEffect.Play("koff");
        base.Invoke("CancleShield", 1f);
    }

    private void CancleShield()
    {
        this.isShield = false;
    }

    private void UnMagnet()
    {
        this.magnetEffect.SetActive(false);
        // With the collider off, Update stops moving effectSum unless the shield is still shown.
        this.magnet.collider.enabled = false;
    }

    /// <summary>
    /// Ends the boost for the current mode, restores layer 8 and follows with ShieldBig(2f), so the
    /// character stays protected for 3 seconds counting the off phase.
    /// </summary>
    private void UnAccelerated()
    {
        if (!MngLevel.infinite)
        {
            MngPlay.mng.follow.EndBoostLevel();
        }
        else
        {
            MngPlay.mng.follow.EndBoostInfinite();
        }
        this.boosterEffect.Play("buffOff");
        base.gameObject.layer = 8;
        this.shieldEffect.gameObject.SetActive(true);
        this.shieldEffect.Play("k");
        ShieldBig(2f);
    }

    private void BackToHome()
    {
        SceneManager.LoadScene(0);
    }
}
