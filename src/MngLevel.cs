/*
 * Streams a level's barriers, coins, items and destination markers out of object pools as the
 * spawn line above the screen reaches their heights. Start loads the layout from a JSON resource,
 * sets the follow speed and places each entry already below the line. Update then calls ModeLevel
 * or ModeInfinite once the character has begun. Each category keeps its own cursor into the loaded
 * arrays, and at most one entry per category is spawned a frame. In infinite mode, random parts
 * are loaded one after another and stacked on the last barrier, each part raising follow speed and
 * percent.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class MngLevel : MonoBehaviour {
    
    public Transform posCheckZen;
    public Transform victoryPos;
    /// <summary>
    /// Static, so it persists across scenes; levels above 20 reuse layouts 1 to 20 in a cycle.
    /// </summary>
    public static int indexLevel = 0;
    public InfoLevel info;
    public int countCoinTmp;
    public int countCoinInfinite;
    public static bool isTilt;
    public bool [] isTiltLevelData;
    public bool [] isTiltPartData;
    public static bool infinite;
    public static int indexCharacter;
    public static bool isSkillCharacter;
    public static bool isTutorial;
    /// <summary>
    /// Cursors to the next unspawned entry of each array in info; the entries before them are
    /// already out.
    /// </summary>
    int countBarrier, countCoin, countDestination, countItem;
    /// <summary>
    /// Y offset added to every position of the current infinite part, so parts stack upward.
    /// </summary>
    float localInfinite = 0;
    /// <summary>
    /// Set once the barrier or coin cursor has run off the end of the current infinite part; the
    /// next part loads only after both are set.
    /// </summary>
    bool infiniteBarrier, infiniteCoin;
    /// <summary>
    /// objB keeps the last barrier handed out, and its y becomes the base of the next infinite
    /// part.
    /// </summary>
    GameObject objB, objC, objI;
    DestinationObj des;

    void Start () {
        if(isTutorial == false)
        {
            if(indexLevel <= 20)
            {
                // Levels up to 20 move at 8 units per second; later ones move at 10.
                MngPlay.mng.follow.speed = 8;
            }else{
                MngPlay.mng.follow.speed = 10;
            }
            // The spawn line sits 5 world units above the top edge of the screen, so objects
            // appear out of view.
            posCheckZen.position = new Vector3(0, Camera.main.ScreenToWorldPoint(new Vector2(0, Screen.height)).y + 5, 0);
            if(infinite == false)
            {
                // The level number wraps to 1..20, and the tilt flag array is indexed from 0.
                // Level 40 reads flag 19 and file Level20; level 23 reads flag 2 and file Level3.
                if(isTilt && isTiltLevelData[(indexLevel%20 == 0) ? 19 : indexLevel%20 -1])
                {
                    info = JsonUtility.FromJson<InfoLevel>((Resources.Load("TiltLevel/Level" + ((indexLevel%20 == 0) ? 20 : indexLevel%20))).ToString ());
                }else{
                    info = JsonUtility.FromJson<InfoLevel>((Resources.Load("Level/Level" + ((indexLevel%20 == 0) ? 20 : indexLevel%20))).ToString ());
                }
                // countCoinTmp totals the coins loaded so far; infinite mode adds each new part's
                // count.
                countCoinTmp = info.coin.Length;
                // Item cursor starts at the first item above the spawn line.
                countItem = Array.FindIndex (info.item, b => b.position.y > posCheckZen.position.y);
                countItem = countItem >= 0 ? countItem : 0;
            }else{
                info = JsonUtility.FromJson<InfoLevel>((Resources.Load("Part/Part1")).ToString ());
                countCoinTmp = info.coin.Length;
                // Infinite mode starts from Part1 and gets a random non-colour item every 10 to 15
                // seconds through GenItemInfinite.
                Invoke ("GenItemInfinite", Random.Range (10f, 15f));
            }
            // FindIndex gives the first entry above the line. When none is above, the -1 it
            // returns becomes 0, so nothing is placed now and the mode methods spawn those entries
            // one per frame instead.
            countBarrier = Array.FindIndex (info.barrier, b => b.position.y > posCheckZen.position.y);
            countCoin = Array.FindIndex (info.coin, b => b.position.y > posCheckZen.position.y);
            countBarrier = countBarrier >= 0 ? countBarrier : 0;
            countCoin = countCoin >= 0 ? countCoin : 0;
            // Entries already below the spawn line are placed at start; only barriers, coins and
            // items are handled here. Each is activated before the next Get, or the pool hands the
            // same object back.
            for(int i = 0; i < countBarrier; ++i)
            {
                objB = MngPlay.mng.pool.GetBarrier(info.barrier[i].index).gameObject;
                objB.transform.position = new Vector3(info.barrier[i].position.x, info.barrier[i].position.y, 0);
                objB.transform.localEulerAngles = new Vector3(0, 0, info.barrier[i].angle);
                objB.transform.localScale = new Vector2(info.barrier[i].scale.x, info.barrier[i].scale.y);
                objB.SetActive(true);
            }
            for(int i = 0; i < countCoin; ++i)
            {
                objC = MngPlay.mng.pool.GetCoin();
                objC.transform.position = new Vector3(info.coin[i].position.x, info.coin[i].position.y, 0);
                objC.SetActive(true);
            }
            if(infinite == false)
            {
                for(int i = 0; i < countItem; ++i)
                {
                    // Integer Random.Range excludes the upper bound, so this picks pool items 2 up
                    // to Length - 1, leaving 0 and 1 to the colour items.
                    objI = MngPlay.mng.pool.GetItem(Random.Range (2, MngPlay.mng.pool.item.Length));
                    objI.transform.position = new Vector3(info.item[i].position.x, info.item[i].position.y, 0);
                    objI.SetActive(true);
                }
            }
        }else{
            // The tutorial skips all spawning and hides the parent object of the first booster.
            MngPlay.mng.ui.boosters[0].transform.parent.gameObject.SetActive (false);
        }
    }
    void Update () {
        // Nothing spawns until the character's checkBegin is true.
        if(isTutorial == false && MngPlay.mng.ui.character.checkBegin == true)
        {
            if(infinite == false)
            {
                ModeLevel ();
            }else{
                ModeInfinite ();
            }
        }
    }
    void ModeLevel () {
        // Each block tests only the entry at its cursor, so entries are taken strictly in array
        // order. The catch swallows the out-of-range error once a cursor passes the end, which is
        // how an exhausted category stops.
        try
        {
            if(info.barrier[countBarrier].position.y <= posCheckZen.position.y)
            {
                objB = MngPlay.mng.pool.GetBarrier(info.barrier[countBarrier].index).gameObject;
                objB.transform.position = new Vector3(info.barrier[countBarrier].position.x, info.barrier[countBarrier].position.y, 0);
                objB.transform.localEulerAngles = new Vector3(0, 0, info.barrier[countBarrier].angle);
                objB.transform.localScale = new Vector2(info.barrier[countBarrier].scale.x, info.barrier[countBarrier].scale.y);
                objB.SetActive(true);
                countBarrier++;
            }
        }catch{}
        try
        {
            if(info.coin[countCoin].position.y <= posCheckZen.position.y)
            {
                objC = MngPlay.mng.pool.GetCoin();
                objC.transform.position = new Vector3(info.coin[countCoin].position.x, info.coin[countCoin].position.y, 0);
                objC.SetActive (true);
                countCoin++;
            }
        }catch{}
        try
        {
            if(info.item[countItem].position.y <= posCheckZen.position.y)
            {
                // The item type depends on whether the newest barrier repeats the one before it; a
                // colour item, also taken while fewer than two are placed, is registered with the
                // pool and given the current UI colour.
                if(countBarrier > 1 && info.barrier[countBarrier -1].index == info.barrier[countBarrier -2].index)
                {
                    objI = MngPlay.mng.pool.GetItem(Random.Range (2, MngPlay.mng.pool.item.Length));
                }else{
                    // Random.Range (0, 2) yields 0 or 1.
                    objI = MngPlay.mng.pool.GetItem(Random.Range (0, 2));
                    Array.Resize <BarrierColor> (ref MngPlay.mng.pool.listBarrier, MngPlay.mng.pool.listBarrier.Length + 1);
                    BarrierColor barrierColor = objI.GetComponent <BarrierColor>();
                    MngPlay.mng.pool.listBarrier [MngPlay.mng.pool.listBarrier.Length -1] = barrierColor;
                    for(int i = 0; i < barrierColor.spr.Length; ++i)
                    {
                        barrierColor.spr[i].color = MngPlay.mng.ui.colorItem [MngPlay.mng.ui.indexColor];
                    }
                }
                objI.transform.position = new Vector3(info.item[countItem].position.x, info.item[countItem].position.y, 0);
                objI.SetActive (true);
                countItem++;
            }
        }catch{}
        try
        {
            if(info.destination[countDestination].position.y <= posCheckZen.position.y)
            {
                // An index below 10 places a progress marker showing index × 10 percent; for
                // example, 3 gives the name "30" and the text "30%". Any other index places the
                // victory object instead. Its cursor does not advance, so that entry is reapplied
                // every frame after.
                if(info.destination[countDestination].index < 10)
                {
                    des = MngPlay.mng.pool.GetDestination();
                    des.transform.position = new Vector3(info.destination[countDestination].position.x, info.destination[countDestination].position.y, 0);
                    des.name = (info.destination[countDestination].index * 10).ToString ();
                    des.text.text = des.name + "%";
                    des.gameObject.SetActive (true);
                    countDestination++;
                }else{
                    victoryPos.position = new Vector3(info.destination[countDestination].position.x, info.destination[countDestination].position.y, 0);
                    victoryPos.gameObject.SetActive (true);
                }
            }
        }catch{}
    }
    /// <summary>
    /// Spawns barriers and coins as ModeLevel does, with positions offset by localInfinite. Items
    /// come from GenItemInfinite and from the colour item placed at each part switch.
    /// </summary>
    void ModeInfinite () {
        try
        {
            // Part coordinates are relative, and localInfinite shifts them onto the stack; for
            // example, base 120 and part y 7 spawn at 127.
            if((localInfinite + info.barrier[countBarrier].position.y) <= posCheckZen.position.y)
            {
                objB = MngPlay.mng.pool.GetBarrier(info.barrier[countBarrier].index).gameObject;
                objB.transform.position = new Vector3(info.barrier[countBarrier].position.x, localInfinite + info.barrier[countBarrier].position.y, 0);
                objB.transform.localEulerAngles = new Vector3(0, 0, info.barrier[countBarrier].angle);
                objB.transform.localScale = new Vector2(info.barrier[countBarrier].scale.x, info.barrier[countBarrier].scale.y);
                objB.SetActive(true);
                countBarrier++;
            }
        }catch{
            if(infiniteBarrier == false)
            {
                infiniteBarrier = true;
            }else if (infiniteCoin == true) {
                infiniteBarrier = infiniteCoin = false;
                // The new part starts at the last barrier placed from the old one.
                localInfinite = objB.transform.position.y;
                objI = MngPlay.mng.pool.GetItem(Random.Range (0, 2));
                BarrierColor barrierColor = objI.GetComponent <BarrierColor>();
                Array.Resize <BarrierColor> (ref MngPlay.mng.pool.listBarrier, MngPlay.mng.pool.listBarrier.Length + 1);
                MngPlay.mng.pool.listBarrier [MngPlay.mng.pool.listBarrier.Length -1] = barrierColor;
                for(int i = 0; i < barrierColor.spr.Length; ++i)
                {
                    barrierColor.spr[i].color = MngPlay.mng.ui.colorItem [MngPlay.mng.ui.indexColor];
                }
                // A colour item is dropped at a random x between the follow borders, 1 to 4 units
                // above the new base.
                objI.transform.position = new Vector3(Random.Range (MngPlay.mng.follow.borderL.position.x, MngPlay.mng.follow.borderR.position.x), localInfinite + Random.Range (1f, 4f), 0);
                objI.SetActive (true);
                // Uses the old part's coin count before info is replaced; for example,
                // countCoinInfinite 12 over 20 coins gives 1.8, cut to 1.
                MngPlay.mng.ui.xpInfinite += (int) ((countCoinInfinite * 1f) / info.coin.Length * 3);
                // Integer Random.Range excludes 19, so parts 1 to 18 are possible; the tilt flag
                // for part n sits at n - 1.
                int indexPart = Random.Range (1, 19);
                if(isTilt && isTiltPartData[indexPart -1])
                {
                    info = JsonUtility.FromJson<InfoLevel>((Resources.Load("TiltPart/Part" + (indexPart))).ToString ());
                }else{
                    info = JsonUtility.FromJson<InfoLevel>((Resources.Load("Part/Part" + (indexPart))).ToString ());
                }
                MngPlay.mng.ui.percent += 5;
                // Each part adds 0.35 to follow speed and restarts the follow tween at the new
                // speed through EndBoostInfinite.
                MngPlay.mng.follow.speed += 0.35f;
                MngPlay.mng.follow.EndBoostInfinite ();
                countCoinTmp += info.coin.Length;
                // Cursors are recomputed against the offset, and entries already below the line
                // are placed at once, as in Start.
                countBarrier = Array.FindIndex (info.barrier, b => (localInfinite + b.position.y) > posCheckZen.position.y);
                countCoin = Array.FindIndex (info.coin, b => (localInfinite + b.position.y) > posCheckZen.position.y);
                countBarrier = countBarrier >= 0 ? countBarrier : 0;
                countCoin = countCoin >= 0 ? countCoin : 0;
                for(int i = 0; i < countBarrier; ++i)
                {
                    objB = MngPlay.mng.pool.GetBarrier(info.barrier[i].index).gameObject;
                    objB.transform.position = new Vector3(info.barrier[i].position.x, localInfinite + info.barrier[i].position.y, 0);
                    objB.transform.localEulerAngles = new Vector3(0, 0, info.barrier[i].angle);
                    objB.transform.localScale = new Vector2(info.barrier[i].scale.x, info.barrier[i].scale.y);
                    objB.SetActive(true);
                }
                for(int i = 0; i < countCoin; ++i)
                {
                    objC = MngPlay.mng.pool.GetCoin();
                    objC.transform.position = new Vector3(info.coin[i].position.x, localInfinite + info.coin[i].position.y, 0);
                    objC.SetActive(true);
                }
            }
        }
        try
        {
            if((localInfinite + info.coin[countCoin].position.y) <= posCheckZen.position.y)
            {
                objC = MngPlay.mng.pool.GetCoin();
                objC.transform.position = new Vector3(info.coin[countCoin].position.x, localInfinite + info.coin[countCoin].position.y, 0);
                objC.SetActive (true);
                countCoin++;
            }
        }catch{
            // Mirrors the barrier catch above with the flags swapped.
            if(infiniteCoin == false)
            {
                infiniteCoin = true;
            }else if(infiniteBarrier == true) {
                infiniteBarrier = infiniteCoin = false;
                localInfinite = objB.transform.position.y;
                objI = MngPlay.mng.pool.GetItem(Random.Range (0, 2));
                BarrierColor barrierColor = objI.GetComponent <BarrierColor>();
                Array.Resize <BarrierColor> (ref MngPlay.mng.pool.listBarrier, MngPlay.mng.pool.listBarrier.Length + 1);
                MngPlay.mng.pool.listBarrier [MngPlay.mng.pool.listBarrier.Length -1] = barrierColor;
                for(int i = 0; i < barrierColor.spr.Length; ++i)
                {
                    barrierColor.spr[i].color = MngPlay.mng.ui.colorItem [MngPlay.mng.ui.indexColor];
                }
                objI.transform.position = new Vector3(Random.Range (MngPlay.mng.follow.borderL.position.x, MngPlay.mng.follow.borderR.position.x), localInfinite + Random.Range (1f, 4f), 0);
                objI.SetActive (true);
                MngPlay.mng.ui.xpInfinite += (int) ((countCoinInfinite * 1f) / info.coin.Length * 3);
                int indexPart = Random.Range (1, 19);
                if(isTilt && isTiltPartData[indexPart -1])
                {
                    info = JsonUtility.FromJson<InfoLevel>((Resources.Load("TiltPart/Part" + (indexPart))).ToString ());
                }else{
                    info = JsonUtility.FromJson<InfoLevel>((Resources.Load("Part/Part" + (indexPart))).ToString ());
                }
                MngPlay.mng.ui.percent += 5;
                MngPlay.mng.follow.speed += 0.35f;
                MngPlay.mng.follow.EndBoostInfinite ();
                countCoinTmp += info.coin.Length;
                countBarrier = Array.FindIndex (info.barrier, b => (localInfinite + b.position.y) > posCheckZen.position.y);
                countCoin = Array.FindIndex (info.coin, b => (localInfinite + b.position.y) > posCheckZen.position.y);
                countBarrier = countBarrier >= 0 ? countBarrier : 0;
                countCoin = countCoin >= 0 ? countCoin : 0;
                for(int i = 0; i < countBarrier; ++i)
                {
                    objB = MngPlay.mng.pool.GetBarrier(info.barrier[i].index).gameObject;
                    objB.transform.position = new Vector3(info.barrier[i].position.x, localInfinite + info.barrier[i].position.y, 0);
                    objB.transform.localEulerAngles = new Vector3(0, 0, info.barrier[i].angle);
                    objB.transform.localScale = new Vector2(info.barrier[i].scale.x, info.barrier[i].scale.y);
                    objB.SetActive(true);
                }
                for(int i = 0; i < countCoin; ++i)
                {
                    objC = MngPlay.mng.pool.GetCoin();
                    objC.transform.position = new Vector3(info.coin[i].position.x, localInfinite + info.coin[i].position.y, 0);
                    objC.SetActive(true);
                }
            }
        }
    }
    void GenItemInfinite () {
        // Drops a random non-colour item on the spawn line, with x between the follow borders,
        // then schedules itself again in 10 to 15 seconds, so it keeps repeating.
        objI = MngPlay.mng.pool.GetItem(Random.Range (2, MngPlay.mng.pool.item.Length));
        objI.transform.position = new Vector3(Random.Range (MngPlay.mng.follow.borderL.position.x, MngPlay.mng.follow.borderR.position.x), posCheckZen.position.y, 0);
        objI.SetActive (true);
        Invoke ("GenItemInfinite", Random.Range (10f, 15f));
    }
}
