/*
 * Turns off vsync and targets 300 fps. In level mode, when indexLevel equals Character.bestLevel,
 * it instantiates objBest at y = Character.bestInLevel and replaces the field with that instance.
 */
using UnityEngine;

public class MngLogic : MonoBehaviour {

    public Character character;
    public GameObject objBest;
    public Upgrade upgrade;
    public int [] rankValue;
    public int [] xpCross;
    public float [] rankLevelValue;
    public string [] rankLevelString;
    public bool [] rankLevelBool;
    void Start () {
        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = 300;
        if(MngLevel.infinite == false && MngLevel.indexLevel == Character.bestLevel)
        {
            objBest = Instantiate(objBest, new Vector3(0, Character.bestInLevel, 0), objBest.transform.rotation);
        }
    }
}
