/*
 * Keeps reusable pools of bullets, coins, destination markers, barriers, items and three kinds of
 * particle effect, each as a template field paired with an array of copies. Every Get method
 * returns the first copy that is inactive in the hierarchy. When none is, it instantiates a new
 * copy from the template and appends it, so a pool only grows. A reused copy comes back still
 * inactive, so the caller must set it active before asking again, or the same copy is returned.
 * Only bullets are created ahead of time, in Awake.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class MngPool : MonoBehaviour
{
    /// <summary>
    /// Number of bullets made in Awake. At 0 or below none are made, and GetBullet builds them on
    /// demand instead.
    /// </summary>
    public int sizeBullet = 11;
    public Bullet bulletPrefab;
    /// <summary>
    /// Pool arrays start empty and grow by one element per new copy, and Array.Resize copies the
    /// whole array each time.
    /// </summary>
    private Bullet[] listBullet = new Bullet[0];

    public GameObject coin;
    private GameObject[] listCoin = new GameObject[0];

    public DestinationObj destination;
    private DestinationObj[] listDestination = new DestinationObj[0];

    public BarrierColor[] barrier;
    /// <summary>
    /// Holds barrier copies of every kind together. Each copy's name is its template index, which
    /// is how GetBarrier tells the kinds apart.
    /// </summary>
    public BarrierColor[] listBarrier = new BarrierColor[0];

    public GameObject[] item;
    private GameObject[] listItem = new GameObject[0];

    public ParticleSystem coinEffect;

    private ParticleSystem[] coinEffects = new ParticleSystem[0];
    public ParticleSystem bigCoinEffect;
    private ParticleSystem[] bigCoinEffects = new ParticleSystem[0];
    public ParticleSystem enemyDieEffect;
    private ParticleSystem[] enemyDieEffects = new ParticleSystem[0];

    void Awake()
    {
        for (int i = 0; i < sizeBullet; i++)
        {
            AddBullet();
        }
    }
    public DestinationObj GetDestination()
    {
        // Searches in array order, so the earliest inactive copy is reused first.
        int index = Array.FindIndex(listDestination, l => !l.gameObject.activeInHierarchy);
        if (index < 0)
            return AddDestination();
        return listDestination[index];
    }

    private DestinationObj AddDestination()
    {
        DestinationObj a = Instantiate(destination, destination.transform.position, destination.transform.rotation);
        Array.Resize(ref listDestination, listDestination.Length + 1);
        listDestination[listDestination.Length - 1] = a;
        return a;
    }

    public BarrierColor GetBarrier(int indexBarrier)
    {
        // For example, if only copies named "0" and "2" are inactive, GetBarrier(0) reuses the "0"
        // copy, while GetBarrier(1) falls through to AddBarrier and makes a new copy of
        // barrier[1].
        int index = Array.FindIndex(listBarrier, l => !l.gameObject.activeInHierarchy && l.name == indexBarrier.ToString());
        if (index < 0)
            return AddBarrier(indexBarrier);
        return listBarrier[index];
    }
    private BarrierColor AddBarrier(int indexBarrier)
    {
        BarrierColor a = Instantiate(barrier[indexBarrier], barrier[indexBarrier].transform.position, barrier[indexBarrier].transform.rotation);
        Array.Resize(ref listBarrier, listBarrier.Length + 1);
        listBarrier[listBarrier.Length - 1] = a;
        // Without this name the new copy could never be matched by GetBarrier and would be
        // instantiated again on every request.
        a.name = indexBarrier.ToString();
        // The tint is chosen once, from the colour selected in MngPlay's UI at creation. A reused
        // barrier keeps that colour even if the selection later changes.
        for (int i = 0; i < a.spr.Length; i++)
        {
            a.spr[i].color = MngPlay.mng.ui.colorItem[MngPlay.mng.ui.indexColor];
        }
        return a;
    }
    public GameObject GetItem(int indexItem)
    {
        // Matching is by name, as with barriers, but by the name a copy of the template gets: a
        // kind number would also match the colour items that listBarrier holds.
        int index = Array.FindIndex(listItem, l => !l.activeInHierarchy && l.name == item[indexItem].name + "(Clone)");
        if (index < 0)
            return AddItem(indexItem);
        return listItem[index];
    }
    private GameObject AddItem(int indexItem)
    {
        // indexItem must be a valid index into item, since both GetItem's match and this call read
        // item[indexItem].
        GameObject a = Instantiate(item[indexItem], item[indexItem].transform.position, item[indexItem].transform.rotation);
        Array.Resize(ref listItem, listItem.Length + 1);
        listItem[listItem.Length - 1] = a;
        return a;
    }

    public GameObject GetCoin()
    {
        int index = Array.FindIndex(listCoin, l => !l.activeInHierarchy);
        if (index < 0)
            return AddCoin();
        return listCoin[index];
    }

    private GameObject AddCoin()
    {
        GameObject a = Instantiate(coin, coin.transform.position, coin.transform.rotation);
        Array.Resize(ref listCoin, listCoin.Length + 1);
        listCoin[listCoin.Length - 1] = a;
        return a;
    }

    private Bullet AddBullet()
    {
        Bullet a = Instantiate(bulletPrefab, bulletPrefab.transform.position, bulletPrefab.transform.rotation);
        int length = listBullet.Length;
        Array.Resize(ref listBullet, length + 1);
        listBullet[length] = a;
        return a;
    }
    public Bullet GetBullet()
    {
        int index = Array.FindIndex(listBullet, l => !l.gameObject.activeInHierarchy);
        if (index < 0)
        {
            Bullet b = AddBullet();
            // Integer Random.Range excludes its upper bound, so the angle is a whole degree from 0
            // to 359. The scale is a float from 0.1 to 0.3, used for both x and y.
            b.transform.localEulerAngles = new Vector3(0, 0, Random.Range(0, 360));
            float size = Random.Range(0.1f, 0.3f);
            b.transform.localScale = new Vector2(size, size);
            return b;
        }
        // A reused bullet gets a fresh random angle and size, so its earlier look does not carry
        // over.
        Bullet a = listBullet[index];
        a.transform.localEulerAngles = new Vector3(0, 0, Random.Range(0, 360));
        float size1 = Random.Range(0.1f, 0.3f);
        a.transform.localScale = new Vector2(size1, size1);
        return a;
    }

    /// <summary>
    /// The three effect pools work like the coin pool, each drawing on its own template and array.
    /// </summary>
    public ParticleSystem GetCoinEffect()
    {
        int index = Array.FindIndex(coinEffects, l => !l.gameObject.activeInHierarchy);
        if (index < 0)
        {
            return AddCoinEffect();
        }
        return coinEffects[index];
    }
    private ParticleSystem AddCoinEffect()
    {
        ParticleSystem a = Instantiate(coinEffect, coinEffect.transform.position, coinEffect.transform.rotation);
        Array.Resize(ref coinEffects, coinEffects.Length + 1);
        coinEffects[coinEffects.Length - 1] = a;
        return a;
    }
    public ParticleSystem GetBigCoinEffect()
    {
        int index = Array.FindIndex(bigCoinEffects, l => !l.gameObject.activeInHierarchy);
        if (index < 0)
        {
            return AddBigCoinEffect();
        }
        return bigCoinEffects[index];
    }
    private ParticleSystem AddBigCoinEffect()
    {
        ParticleSystem a = Instantiate(bigCoinEffect, bigCoinEffect.transform.position, bigCoinEffect.transform.rotation);
        Array.Resize(ref bigCoinEffects, bigCoinEffects.Length + 1);
        bigCoinEffects[bigCoinEffects.Length - 1] = a;
        return a;
    }
    public ParticleSystem GetDieEnemyEffect()
    {
        int index = Array.FindIndex(enemyDieEffects, l => !l.gameObject.activeInHierarchy);
        if (index < 0)
        {
            return AddDieEnemyEffect();
        }
        return enemyDieEffects[index];
    }
    private ParticleSystem AddDieEnemyEffect()
    {
        // Like the others, this pool never shrinks: copies stay in the array after use and are
        // found again once deactivated.
        ParticleSystem a = Instantiate(enemyDieEffect, enemyDieEffect.transform.position, enemyDieEffect.transform.rotation);
        Array.Resize(ref enemyDieEffects, enemyDieEffects.Length + 1);
        enemyDieEffects[enemyDieEffects.Length - 1] = a;
        return a;
    }
}
