using System;

/// <summary>
/// A player's cloud profile, stored as one document of the Users collection.
/// </summary>
[Serializable]
public class InfoUser
{
    public string id = string.Empty;
    public string nickName = string.Empty;
    public string avata = string.Empty;
    public string idClan = string.Empty;
    public string character = "0";
    public int coin;
    public int xp;
    public int typeRank;
    public int stepRank = -1;
    public int levelUnlock = 1;
    public int[] itemLevel = new int[5];
    public Achivement[] achivements = { new Achivement(), new Achivement(), new Achivement(), new Achivement() };
    public string[] notification = new string[0];

    public InfoUser()
    {
    }

    public void GetInfo(InfoUser info)
    {
        id = info.id;
        nickName = info.nickName;
        avata = info.avata;
        idClan = info.idClan;
        character = info.character;
        coin = info.coin;
        xp = info.xp;
        typeRank = info.typeRank;
        stepRank = info.stepRank;
        levelUnlock = info.levelUnlock;
        itemLevel = info.itemLevel;
        achivements = info.achivements;
        notification = info.notification;
    }
}

/// <summary>
/// Best coins and xp of one kind of run.
/// </summary>
[Serializable]
public class Achivement
{
    public int coin;
    public int xp;
}

/// <summary>
/// A clan, stored as one document of the Clans collection; its id is its creator's id and member holds the
/// members' chat user names.
/// </summary>
[Serializable]
public class InfoClans
{
    public string id;
    public string name = string.Empty;
    public string description = string.Empty;
    public string type = "Public";
    public string minimumTrophies = "Bronze";
    public string avata = string.Empty;
    public string[] member = new string[0];

    public InfoClans(string id)
    {
        this.id = id;
    }
}

/// <summary>
/// The signed-in player's name and avatar, shown by Home.
/// </summary>
public class SaveValue
{
    public static UnityEngine.Sprite avata;
    public static string nickName = string.Empty;
}
