/*
 * Runs the home screen: an Animator-driven set of panels, clan-creation pickers, the world and
 * clan chat feeds, join notifications, the profile, and settings. Most handlers play a button
 * sound, switch panels with anim.Play, and pass the real work to the shared MngHome.mng managers.
 * Several fields tie the handlers together. modePre holds the selected play mode, or -1 for chat.
 * exitName holds the clip the generic Exit must play. The Pre/Current bubble pairs and localPos
 * offsets let each chat feed grow one bubble at a time. Awake picks the background, Start rebuilds
 * the cached chat history, and OnEnable registers this instance as MngHome.mng.home.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using TMPro;

public class Home : MonoBehaviour {

    /// <summary>
    /// Main screen animator. Several handlers read its current state name (Login, Clan, Rank,
    /// Upgrade) to choose which transition clip to play.
    /// </summary>
    public Animator anim;
    public Animator animHomeEffect;

    /// <summary>
    /// Picker animators for clan creation. The chosen option is worked out from the current state
    /// name, and typeClanValue and minimumTrophiesValue mirror it as strings.
    /// </summary>
    public Animator typeClan;
    public Animator minimumTrophies;

    public Image avata;
    public Text nickName;

    public InputField keySearchFriend;
    public InputField keySearchClan;
    public InputField nameCreateClan;
    public InputField descriptionCreateClan;

    public TMP_InputField textChatClan;
    public TMP_InputField textChatWorld;

    public Transform selectSymbolCreateClan;
    public RawImage[] symbolCreateClan;

    public RectTransform contentSymbol;
    public RectTransform contentRank;
    public RectTransform contentClans;
    public GameObject scrollMainClans;
    public RectTransform contentMemberClans;
    public GameObject scrollMemberClans;
    public GameObject tableJoinClan;
    public GameObject tableCreateClan;
    public GameObject message;
    public Text messageText;
    public Text countMessageChat;
    public GameObject loadingClan;
    public GameObject loadingRank;
    public GameObject iconChatClan;
    public GameObject iconChatWorld;
    public GameObject clanChatObj;
    public GameObject worldChatObj;
    public GameObject upgradeObj;
    public GameObject skillObj;
    public Image[] modeButton;
    public Sprite[] spModeOn;
    public Sprite[] spModeOff;
    public Sprite avataDefaut;
    public Transform uiHome;
    public GameObject warning;
    public Transform[] bg;
    public Image logout;
    public Image fbButton;
    public Image twitterButton;
    public Sprite[] spSkill;
    public Sprite[] spUpgrade;
    public Image skill;
    public Image upgrade;

    public ScrollSnapRect scrollLevel;

    /// <summary>
    /// typeRankProfile is indexed by typeRank. stepRankProfile is read at stepRank + 1, so its slot
    /// 0 belongs to stepRank -1.
    /// </summary>
    public string[] typeRankProfile;
    public string[] stepRankProfile;
    /// <summary>
    /// MathRank reads indices 0 to 3 and treats tier i as five steps of rankValue[i] xp each.
    /// </summary>
    public int[] rankValue;
    public Text coinProfile;
    public Text nickNameProfile;
    public Text rankProfile;
    public Text ipProfile;
    public Text[] achivementProfile;
    public Image percentRankProfile;
    public Image spRankProfile;

    public Animator profile;
    public Shop shop;

    public GameObject popupRate;
    public GameObject enjoying;
    public GameObject rate;
    public GameObject feedback;
    public GameObject feedbackTable;
    public GameObject thankYouFeedback;
    public InputField contentFeedback;

    /// <summary>
    /// Index into symbolCreateClan of the chosen clan symbol, starting at 0. SelectSymbol sets it
    /// before its tween finishes, and EndSelectSymbol reads it when the tween completes.
    /// </summary>
    [HideInInspector]
    public int indexSymbol;

    //Chat
    public ElementChat elementChat1;
    /// <summary>
    /// elementChat1 is used for history entries with a sender id and for received messages.
    /// elementChat2 is used for history entries without one and for the player's own sent messages.
    /// </summary>
    public ElementChat elementChat2;
    public RectTransform contentChatClan;
    /// <summary>
    /// chatClanPre is the last bubble placed in the clan feed. Its frame height sets the next
    /// bubble's offset, and its sender decides whether avatars merge. chatClanCurrent is the bubble
    /// being built.
    /// </summary>
    private ElementChat chatClanPre;
    private ElementChat chatClanCurrent;
    public RectTransform contentChatWorld;
    private ElementChat chatWorldPre;
    private ElementChat chatWorldCurrent;

    /// <summary>
    /// Running y offset of the newest bubble in each feed. It starts at -5 and only decreases, and
    /// Start, Send and Receive share it so new bubbles land below the history.
    /// </summary>
    private float localPosClan = -5;
    private float localPosWorld = -5;

    //Sound
    public Slider sound;
    public Slider music;
    public Dropdown dropdown;

    //Bg
    public Image[] bgImage;
    public Sprite[] bgColor;

    //mode
    private int modePre;

    //notification
    public NotificationJoin notificationJoinPrefab;
    /// <summary>
    /// Pool of notification rows reused by Warning. It grows by one entry whenever no inactive row
    /// is free.
    /// </summary>
    public NotificationJoin[] notificationJoins;
    public GameObject notificationObj;
    public RectTransform content;
    /// <summary>
    /// Y position for the next notification row. Warning resets it to -11 each time the panel
    /// opens.
    /// </summary>
    private float local = -11f;

    /// <summary>
    /// ColorBg holds a bgColor index, or -1 when none was chosen, so the dropdown is offset by one.
    /// A stored 2 gives dropdown value 3 and bgColor[2]. An unset value gives dropdown 0 and a
    /// random index from 0 to bgColor.Length - 1, which is not written back here.
    /// </summary>
    private void Awake() {
        dropdown.value = PlayerPrefs.GetInt("ColorBg", -1) + 1;
        if(PlayerPrefs.GetInt("ColorBg", -1) < 0) {
            MngHome.colorBg = UnityEngine.Random.Range(0, bgColor.Length);
            for(int i = 0; i < bgImage.Length; i++) {
                bgImage[i].sprite = bgColor[MngHome.colorBg];
            }
        }
        else {
            MngHome.colorBg = PlayerPrefs.GetInt("ColorBg", -1);
            for(int i = 0; i < bgImage.Length; i++) {
                bgImage[i].sprite = bgColor[MngHome.colorBg];
            }
        }
    }

    //Turn On Effect
    public void TurnOnEffect() {
        // Enabling the Animator lets the home effect start playing. Nothing in this class disables
        // it again.
        animHomeEffect.enabled = true;
    }

    private void Start() {
        //Chat
        if(MngHome.mng.chat.chatWorld.Length > 0) {
            for(int i = 0; i < MngHome.mng.chat.chatWorld.Length; i++) {
                if(MngHome.mng.chat.chatWorld[i].idAvata != string.Empty) {
                    chatWorldCurrent = Instantiate(elementChat1, Vector3.zero, Quaternion.Euler(0, 0, 0));
                }
                else {
                    chatWorldCurrent = Instantiate(elementChat2, Vector3.zero, Quaternion.Euler(0, 0, 0));
                }
                chatWorldCurrent.transform.SetParent(contentChatWorld);
                chatWorldCurrent.GetText(MngHome.mng.chat.chatWorld[i].content);
                chatWorldCurrent.transform.localScale = new Vector2(1, 1);
                chatWorldCurrent.ChangeSize();

                if(MngHome.mng.chat.chatWorld[i].idAvata != string.Empty) {
                    if(chatWorldPre != null) {
                        localPosWorld -= chatWorldPre.fream.rectTransform.sizeDelta.y + 75f;
                        // Consecutive messages from one sender share an avatar. The new bubble
                        // copies the previous sprite and the previous avatar is hidden, so only
                        // the last bubble in a run shows it.
                        if(chatWorldPre.sender != MngHome.mng.chat.chatWorld[i].idAvata) {
                            chatWorldCurrent.sender = MngHome.mng.chat.chatWorld[i].idAvata;
                        }
                        else {
                            chatWorldCurrent.sender = MngHome.mng.chat.chatWorld[i].idAvata;
                            chatWorldCurrent.avata.sprite = chatWorldPre.avata.sprite;
                            chatWorldPre.avata.gameObject.SetActive(false);
                            chatWorldCurrent.avata.gameObject.SetActive(true);
                            chatWorldCurrent.gameObject.SetActive(true);
                        }
                    }
                    else {
                        chatWorldCurrent.sender = MngHome.mng.chat.chatWorld[i].idAvata;
                    }
                }
                else {
                    // Entries without a sender id still push the offset down, but they never take
                    // part in avatar merging.
                    if(chatWorldPre != null) {
                        localPosWorld -= chatWorldPre.fream.rectTransform.sizeDelta.y + 75f;
                    }
                }
                chatWorldCurrent.gameObject.SetActive(true);

                chatWorldCurrent.rect.anchoredPosition = new Vector3(0, localPosWorld, 0);

                // The content grows to cover the newest bubble so the scroll view can reach it.
                contentChatWorld.sizeDelta = new Vector2(contentChatWorld.sizeDelta.x, Mathf.Abs(localPosWorld) + chatWorldCurrent.fream.rectTransform.sizeDelta.y + 94f);
                chatWorldPre = chatWorldCurrent;
            }
        }

        // Same layout for the clan feed, using its own offset and previous-bubble fields.
        if(MngHome.mng.chat.chatClan.Length > 0) {
            for(int i = 0; i < MngHome.mng.chat.chatClan.Length; i++) {
                if(MngHome.mng.chat.chatClan[i].idAvata != string.Empty) {
                    chatClanCurrent = Instantiate(elementChat1, Vector3.zero, Quaternion.Euler(0, 0, 0));
                }
                else {
                    chatClanCurrent = Instantiate(elementChat2, Vector3.zero, Quaternion.Euler(0, 0, 0));
                }
                chatClanCurrent.transform.SetParent(contentChatClan);
                chatClanCurrent.GetText(MngHome.mng.chat.chatClan[i].content);
                chatClanCurrent.transform.localScale = new Vector2(1, 1);
                chatClanCurrent.ChangeSize();

                if(MngHome.mng.chat.chatClan[i].idAvata != string.Empty) {
                    if(chatClanPre != null) {
                        localPosClan -= chatClanPre.fream.rectTransform.sizeDelta.y + 75f;
                        if(chatClanPre.sender != MngHome.mng.chat.chatClan[i].idAvata) {
                            chatClanCurrent.sender = MngHome.mng.chat.chatClan[i].idAvata;
                        }
                        else {
                            chatClanCurrent.sender = MngHome.mng.chat.chatClan[i].idAvata;
                            chatClanCurrent.avata.sprite = chatClanPre.avata.sprite;
                            chatClanPre.avata.gameObject.SetActive(false);
                            chatClanCurrent.avata.gameObject.SetActive(true);
                            chatClanCurrent.gameObject.SetActive(true);
                        }
                    }
                    else {
                        chatClanCurrent.sender = MngHome.mng.chat.chatClan[i].idAvata;
                    }
                }
                else {
                    if(chatClanPre != null) {
                        localPosClan -= chatClanPre.fream.rectTransform.sizeDelta.y + 75f;
                    }
                }
                chatClanCurrent.gameObject.SetActive(true);

                chatClanCurrent.rect.anchoredPosition = new Vector3(0, localPosClan, 0);

                contentChatClan.sizeDelta = new Vector2(contentChatClan.sizeDelta.x, Mathf.Abs(localPosClan) + chatClanCurrent.fream.rectTransform.sizeDelta.y + 94f);
                chatClanPre = chatClanCurrent;
            }
        }

        //Music
        MngHome.mng.sound.music.volume = PlayerPrefs.GetFloat("VolumeMusic", 0.3f);
        MngHome.mng.sound.PlayMusic(0);

        //UiHome
        uiHome.localScale = new Vector2(MngHome.zoomIndex, MngHome.zoomIndex);

        //Warning
        if(MngHome.mng.clan.infoUser.id != string.Empty && MngHome.mng.clan.infoUser.notification.Length > 0) {
            warning.SetActive(true);
        }

        //Coin
        if(MngHome.mng.login.type == TypeLogin.none) {
            coinProfile.text = NumberToString.ToString(PlayerPrefs.GetInt("Coin"));
        }
        else {
            coinProfile.text = NumberToString.ToString(MngHome.mng.clan.infoUser.coin);
        }
    }

    private void OnEnable() {
        // Only the first enabled Home registers itself. Logout reaches it later through
        // MngHome.mng.home.
        if(MngHome.mng.home == null) {
            MngHome.mng.home = this;
        }

        if(SaveValue.nickName != string.Empty) {
            avata.sprite = SaveValue.avata;
            nickName.text = SaveValue.nickName;
        }
        else {
            avata.sprite = avataDefaut;
            nickName.text = "Your Name";
        }
    }

    //ModeClan
    public void SelectSymbol(int index) {
        // Clicking the already selected symbol does nothing. Otherwise every symbol that is
        // currently opaque (alpha above 0.8) is dimmed to 0.5. The selector then tweens over 0.15
        // s to the new symbol's x, keeping its own y and z, and EndSelectSymbol restores full
        // alpha on the chosen one.
        if(index != indexSymbol) {
            RawImage[] symbol = Array.FindAll(symbolCreateClan, (s) => s.color.a > 0.8f);
            for(int i = 0; i < symbol.Length; i++) {
                symbol[i].color = new Color(1, 1, 1, 0.5f);
            }
            indexSymbol = index;
            iTween.MoveTo(selectSymbolCreateClan.gameObject, iTween.Hash("position", new Vector3(symbolCreateClan[index].transform.position.x, selectSymbolCreateClan.position.y,
    selectSymbolCreateClan.position.z), "time", 0.15f, "easetype", iTween.EaseType.linear, "oncompletetarget", gameObject,
   "oncomplete", "EndSelectSymbol"));
        }
    }

    /// <summary>
    /// Called by name through iTween's oncomplete hash key. With quick repeated clicks it brightens
    /// whichever index was selected last.
    /// </summary>
    private void EndSelectSymbol() {
        symbolCreateClan[indexSymbol].color = new Color(1, 1, 1, 1);
    }

    /// <summary>
    /// Either "Public" or "Private", matching the picker state shown in typeClan.
    /// </summary>
    [HideInInspector]
    public string typeClanValue = "Public";
    public void PreTypeClan() {
        MngHome.mng.sound.PlaySoundOneShot((int)SoundHome.SOUNDHOME.BUTTON);
        // States 1 and 4 show Private, while New State, 2 and 3 show Public. Each press flips the
        // value. Pre plays 1 or 2 and Next plays 4 or 3, so the clip runs in the pressed
        // direction.
        if(typeClan.GetCurrentAnimatorStateInfo(0).IsName("New State") || typeClan.GetCurrentAnimatorStateInfo(0).IsName("2") || typeClan.GetCurrentAnimatorStateInfo(0).IsName("3")) {
            typeClanValue = "Private";
            typeClan.Play("1");
        }
        else {
            typeClanValue = "Public";
            typeClan.Play("2");
        }
    }

    public void NextTypeClan() {
        MngHome.mng.sound.PlaySoundOneShot((int)SoundHome.SOUNDHOME.BUTTON);
        if(typeClan.GetCurrentAnimatorStateInfo(0).IsName("New State") || typeClan.GetCurrentAnimatorStateInfo(0).IsName("3") || typeClan.GetCurrentAnimatorStateInfo(0).IsName("2")) {
            typeClanValue = "Private";
            typeClan.Play("4");
        }
        else {
            typeClanValue = "Public";
            typeClan.Play("3");
        }
    }

    /// <summary>
    /// One of Bronze, Silver, Gold or Diamond, matching the picker state shown in minimumTrophies.
    /// </summary>
    [HideInInspector]
    public string minimumTrophiesValue = "Bronze";
    public void PreMinimumTrophies() {
        MngHome.mng.sound.PlaySoundOneShot((int)SoundHome.SOUNDHOME.BUTTON);
        // State to value: New State, 4 and 8 are Bronze; 1 and 7 are Silver; 2 and 6 are Gold; 3
        // and 5 are Diamond. Pre steps backwards, for example Bronze to Diamond through clip 5. If
        // the animator is in any other state, nothing changes.
        if(minimumTrophies.GetCurrentAnimatorStateInfo(0).IsName("New State") || minimumTrophies.GetCurrentAnimatorStateInfo(0).IsName("8") || minimumTrophies.GetCurrentAnimatorStateInfo(0).IsName("4")) {
            minimumTrophies.Play("5");
            minimumTrophiesValue = "Diamond";
        }
        else if(minimumTrophies.GetCurrentAnimatorStateInfo(0).IsName("5") || minimumTrophies.GetCurrentAnimatorStateInfo(0).IsName("3")) {
            minimumTrophies.Play("6");
            minimumTrophiesValue = "Gold";
        }
        else if(minimumTrophies.GetCurrentAnimatorStateInfo(0).IsName("6") || minimumTrophies.GetCurrentAnimatorStateInfo(0).IsName("2")) {
            minimumTrophies.Play("7");
            minimumTrophiesValue = "Silver";
        }
        else if(minimumTrophies.GetCurrentAnimatorStateInfo(0).IsName("7") || minimumTrophies.GetCurrentAnimatorStateInfo(0).IsName("1")) {
            minimumTrophies.Play("8");
            minimumTrophiesValue = "Bronze";
        }
    }

    public void NextMinimumTrophies() {
        MngHome.mng.sound.PlaySoundOneShot((int)SoundHome.SOUNDHOME.BUTTON);
        // Next steps forwards with clips 1 to 4, for example Bronze to Silver through clip 1, then
        // Gold, Diamond and back to Bronze.
        if(minimumTrophies.GetCurrentAnimatorStateInfo(0).IsName("New State") || minimumTrophies.GetCurrentAnimatorStateInfo(0).IsName("4") || minimumTrophies.GetCurrentAnimatorStateInfo(0).IsName("8")) {
            minimumTrophies.Play("1");
            minimumTrophiesValue = "Silver";
        }
        else if(minimumTrophies.GetCurrentAnimatorStateInfo(0).IsName("1") || minimumTrophies.GetCurrentAnimatorStateInfo(0).IsName("7")) {
            minimumTrophies.Play("2");
            minimumTrophiesValue = "Gold";
        }
        else if(minimumTrophies.GetCurrentAnimatorStateInfo(0).IsName("2") || minimumTrophies.GetCurrentAnimatorStateInfo(0).IsName("6")) {
            minimumTrophies.Play("3");
            minimumTrophiesValue = "Diamond";
        }
        else if(minimumTrophies.GetCurrentAnimatorStateInfo(0).IsName("3") || minimumTrophies.GetCurrentAnimatorStateInfo(0).IsName("5")) {
            minimumTrophies.Play("4");
            minimumTrophiesValue = "Bronze";
        }
    }

    public void QuitMesseage() {
        MngHome.mng.sound.PlaySoundOneShot((int)SoundHome.SOUNDHOME.BUTTON);
        message.SetActive(false);
    }

    public void SearchFriend() {
        MngHome.mng.sound.PlaySoundOneShot((int)SoundHome.SOUNDHOME.BUTTON);
        // An empty keyword shows a popup and skips the request. Otherwise the spinner is shown and
        // the search goes to the clan manager.
        if(keySearchFriend.text != string.Empty) {
            loadingRank.SetActive(true);
            MngHome.mng.clan.SearchUser(keySearchFriend.text);
        }
        else {
            ShowMessage("Keyword search is empty!", new Vector2(-184, 195));
        }
    }

    public void SearchClan() {
        MngHome.mng.sound.PlaySoundOneShot((int)SoundHome.SOUNDHOME.BUTTON);
        if(keySearchClan.text != string.Empty) {
            loadingClan.SetActive(true);
            MngHome.mng.clan.SearchClan(keySearchClan.text);
        }
        else {
            ShowMessage("Keyword search is empty!", new Vector2(-184, 195));
        }
    }

    public void CreateGroup() {
        MngHome.mng.sound.PlaySoundOneShot((int)SoundHome.SOUNDHOME.BUTTON);
        // A guest, with no login, cannot create a clan.
        if(MngHome.mng.login.type != TypeLogin.none) {
            tableJoinClan.SetActive(false);
            tableCreateClan.SetActive(true);
        }
        else {
            ShowMessage("You need to login!", new Vector2(-184, 195));
        }
    }

    /// <summary>
    /// Each caller passes its own local position so the popup appears near the control that raised
    /// it. The current z is kept.
    /// </summary>
    public void ShowMessage(string contentM, Vector2 pos) {
        message.transform.localPosition = new Vector3(pos.x, pos.y, message.transform.localPosition.z);
        messageText.text = contentM;
        message.SetActive(true);
    }

    public void JoinClan() {
        MngHome.mng.sound.PlaySoundOneShot((int)SoundHome.SOUNDHOME.BUTTON);
        tableJoinClan.SetActive(true);
        tableCreateClan.SetActive(false);
    }

    public void CreateClan() {
        MngHome.mng.sound.PlaySoundOneShot((int)SoundHome.SOUNDHOME.BUTTON);
        // Only the clan name is checked here. The description, symbol and picker values are not
        // validated in this method.
        if(nameCreateClan.text != string.Empty) {
            loadingClan.SetActive(true);
            MngHome.mng.clan.SetClan();
        }
        else {
            ShowMessage("Name clan is empty!", new Vector2(-184, 65.46622f));
        }
    }

    //Mode level
    public void Mode() {
        MngHome.mng.sound.PlaySoundOneShot((int)SoundHome.SOUNDHOME.BUTTON);
        if(profile.GetCurrentAnimatorStateInfo(0).IsName("MoreCoin")) {
            profile.Play("ExitMoreCoin");
        }
        anim.Play("Mode");
        // Switches back to the default mode 0. When modePre is -1 (chat) there is no mode button
        // to switch off, which is why the > 0 check exists. When mode 0 is already active, the
        // buttons and the unread counter are left alone.
        if(modePre != 0) {
            if(modePre > 0) {
                modeButton[modePre].sprite = spModeOff[modePre];
            }
            modeButton[0].sprite = spModeOn[0];
            modePre = 0;
            countMessageChat.text = "0";
            countMessageChat.transform.parent.gameObject.SetActive(false);
        }
    }

    public void ExitMode() {
        MngHome.mng.sound.PlaySoundOneShot((int)SoundHome.SOUNDHOME.BUTTON);
        // In C#, -1 / 2 is 0, so chat must be tested first or it would be treated as a level mode.
        // Indices 0 and 1 are level modes, and 2 and 3 are endless.
        if(modePre == -1) {
            anim.Play("ExitModeFromChat");
        }
        else {
            if(modePre / 2 == 0) {
                anim.Play("ExitModeFromLevel");
            }
            else {
                anim.Play("ExitModeFromEndLess");
            }
        }
    }

    //Mode Shop
    public void Shop() {
        MngHome.mng.sound.PlaySoundOneShot((int)SoundHome.SOUNDHOME.BUTTON);
        // Clearing exitName means a later Exit only closes the coin panel and leaves the shop to
        // ExitShop.
        exitName = string.Empty;
        if(modePre == -1) {
            anim.Play("ShopChat");
        }
        else {
            if(modePre / 2 == 0) {
                anim.Play("ShopLevel");
            }
            else {
                anim.Play("ShopEndLess");
            }
        }
    }

    //Mode Login
    public void Login() {
        MngHome.mng.sound.PlaySoundOneShot((int)SoundHome.SOUNDHOME.BUTTON);
        // Pressing again while the Login state is showing plays ExitLogin instead. When opening,
        // the social buttons are greyed out and made unclickable if a login already exists.
        if(!anim.GetCurrentAnimatorStateInfo(0).IsName("Login")) {
            if(MngHome.mng.login.type != TypeLogin.none) {
                fbButton.color = new Color(0.2588235f, 0.2588235f, 0.2588235f, 1);
                fbButton.raycastTarget = false;

                twitterButton.color = new Color(0.2588235f, 0.2588235f, 0.2588235f, 1);
                twitterButton.raycastTarget = false;
            }
            else {
                fbButton.color = new Color(1, 1, 1, 1);
                fbButton.raycastTarget = true;

                twitterButton.color = new Color(1, 1, 1, 1);
                twitterButton.raycastTarget = true;
            }
            anim.Play("Login");
            exitName = "ExitLogin";
        }
        else {
            anim.Play("ExitLogin");
        }
    }

    public void LoginFb() {
        MngHome.mng.sound.PlaySoundOneShot((int)SoundHome.SOUNDHOME.BUTTON);
        // Any exception from the first attempt triggers Init, then a retry after 0.5 s. Invoke
        // calls WaitInitFacebook by its string name, so renaming that method breaks the retry
        // without a compile error.
        try {
            MngHome.mng.login.fb.LoginFb();
        }
        catch {
            MngHome.mng.login.fb.Init();
            Invoke("WaitInitFacebook", 0.5f);
        }
    }

    private void WaitInitFacebook() {
        MngHome.mng.login.fb.LoginFb();
    }

    public void LoginTwitter() {
        MngHome.mng.sound.PlaySoundOneShot((int)SoundHome.SOUNDHOME.BUTTON);
        // The retry runs straight after Init with no delay, and an exception from the second Login
        // escapes this handler.
        try {
            MngHome.mng.login.twitter.Login();
        }
        catch {
            MngHome.mng.login.twitter.Init();
            MngHome.mng.login.twitter.Login();
        }
    }

    //Mode rank
    public void Rank() {
        MngHome.mng.sound.PlaySoundOneShot((int)SoundHome.SOUNDHOME.BUTTON);
        if(profile.GetCurrentAnimatorStateInfo(0).IsName("MoreCoin")) {
            profile.Play("ExitMoreCoin");
        }
        // When coming from the Clan panel, the Rank bool is set and ExitClan is played instead of
        // Rank. Exit and ExitClans clear the bool again. Rank data is requested on every call.
        if(anim.GetCurrentAnimatorStateInfo(0).IsName("Clan")) {
            anim.SetBool("Rank", true);
            anim.Play("ExitClan");
        }
        else {
            anim.Play("Rank");
        }
        exitName = "ExitRank";

        MngHome.mng.rank.GetRankAll();
    }

    //Mode Clan
    public void Clan() {
        if(profile.GetCurrentAnimatorStateInfo(0).IsName("MoreCoin")) {
            profile.Play("ExitMoreCoin");
        }
        MngHome.mng.sound.PlaySoundOneShot((int)SoundHome.SOUNDHOME.BUTTON);
        // While the clan manager is still loading, WaitLoadData waits for it and then makes the
        // same choice. A player with no clan id sees the clan list and join table, and a clan
        // member sees the member view.
        if(!MngHome.mng.clan.isLoadData) {
            if(MngHome.mng.clan.infoUser.idClan == string.Empty) {
                scrollMainClans.SetActive(true);
                tableCreateClan.SetActive(false);
                tableJoinClan.SetActive(true);
                scrollMemberClans.SetActive(false);
                MngHome.mng.clan.GetClans();
            }
            else {
                scrollMainClans.SetActive(false);
                scrollMemberClans.SetActive(true);
                MngHome.mng.clan.ShowClan();
            }
        }
        else {
            loadingClan.SetActive(true);
            StartCoroutine(WaitLoadData());
        }
        // Mirror of Rank: coming from the Rank panel, the Clan bool is set and ExitRank plays.
        if(anim.GetCurrentAnimatorStateInfo(0).IsName("Rank")) {
            anim.SetBool("Clan", true);
            anim.Play("ExitRank");
        }
        else {
            anim.Play("Clan");
        }
        exitName = "ExitClan";
    }

    IEnumerator WaitLoadData() {
        // Polls every 0.05 s. If isLoadData never turns false, the spinner stays on and the
        // coroutine never ends.
        while(MngHome.mng.clan.isLoadData) {
            yield return new WaitForSeconds(0.05f);
        }
        loadingClan.SetActive(false);
        if(MngHome.mng.clan.infoUser.idClan == string.Empty) {
            scrollMainClans.SetActive(true);
            tableCreateClan.SetActive(false);
            tableJoinClan.SetActive(true);
            scrollMemberClans.SetActive(false);
            MngHome.mng.clan.GetClans();
        }
        else {
            scrollMainClans.SetActive(false);
            scrollMemberClans.SetActive(true);
            MngHome.mng.clan.ShowClan();
        }
    }

    public void ExitRankToHome() {
        MngHome.mng.sound.PlaySoundOneShot((int)SoundHome.SOUNDHOME.BUTTON);
        // While search results are shown (checkSearch), back reloads the full ranking instead of
        // leaving the panel.
        if(!MngHome.mng.rank.checkSearch) {
            anim.SetBool("Clan", false);
            anim.Play("ExitRank");
        }
        else {
            MngHome.mng.rank.GetRankAll();
        }
    }

    public void ExitWatchMember() {
        MngHome.mng.sound.PlaySoundOneShot((int)SoundHome.SOUNDHOME.BUTTON);
        // A player without a clan returns to the clan list. The spinner is hidden by WaitLoading
        // after a fixed 0.5 s, independent of any request. Clan members go through ExitClans.
        if(MngHome.mng.clan.infoUser.idClan == string.Empty) {
            loadingClan.SetActive(true);
            tableJoinClan.SetActive(true);
            tableCreateClan.SetActive(false);
            scrollMainClans.SetActive(true);
            scrollMemberClans.SetActive(false);
            Invoke("WaitLoading", 0.5f);
        }
        else {
            ExitClans();
        }
    }

    //Exit
    private string exitName = string.Empty;
    /// <summary>
    /// exitName is set by Login, Rank, Clan, Setting and Profile, and cleared by Shop. If the
    /// profile coin panel is open, Exit closes only that panel and keeps exitName, so a second Exit
    /// leaves the main panel. Both animator bools are cleared so a pending Clan or Rank switch does
    /// not carry over.
    /// </summary>
    public void Exit() {
        if(exitName != string.Empty) {
            if(!profile.GetCurrentAnimatorStateInfo(0).IsName("MoreCoin")) {
                anim.SetBool("Clan", false);
                anim.SetBool("Rank", false);
                anim.Play(exitName);
                exitName = string.Empty;
            }
            else {
                profile.Play("ExitMoreCoin");
            }
        }
        else {
            if(profile.GetCurrentAnimatorStateInfo(0).IsName("MoreCoin")) {
                profile.Play("ExitMoreCoin");
            }
        }
    }

    private void WaitLoading() {
        loadingClan.SetActive(false);
    }

    public void ExitClans() {
        MngHome.mng.sound.PlaySoundOneShot((int)SoundHome.SOUNDHOME.BUTTON);
        // Like ExitRankToHome: while a clan search is shown, back reloads the clan list instead of
        // exiting.
        if(!MngHome.mng.clan.checkSearch) {
            anim.SetBool("Rank", false);
            anim.Play("ExitClan");
        }
        else {
            MngHome.mng.clan.GetClans();
        }
    }

    public void Share() {
        MngHome.mng.sound.PlaySoundOneShot((int)SoundHome.SOUNDHOME.BUTTON);
        // Shares through the logged-in network's client, or through the native share sheet for
        // guests.
        if(MngHome.mng.login.type == TypeLogin.facebook) {
            MngHome.mng.login.fb.ShareLink();
        }
        else if(MngHome.mng.login.type == TypeLogin.twitter) {
            MngHome.mng.login.twitter.Share();
        }
        else {
            NativeShare.Share("Check out this game", "http://share-image.example/share.jpg", "https://play.google.com/store/apps/details?id=com.BraroNia.DungeonShooter", string.Empty);
        }
    }

    public void Invite() {
        MngHome.mng.sound.PlaySoundOneShot((int)SoundHome.SOUNDHOME.BUTTON);
        // Only the facebook login has its own invite. Every other case falls back to the native
        // share sheet.
        if(MngHome.mng.login.type == TypeLogin.facebook) {
            MngHome.mng.login.fb.Invite();
        }
        else {
            NativeShare.Share("Check out this game", "http://share-image.example/share.jpg", "https://play.google.com/store/apps/details?id=com.BraroNia.DungeonShooter", string.Empty);
        }
    }

    //Chat
    //World
    public void ChatWorld() {
        MngHome.mng.sound.PlaySoundOneShot((int)SoundHome.SOUNDHOME.BUTTON);
        // Guests cannot open either chat. The popup is placed near the chat tabs.
        if(MngHome.mng.login.type != TypeLogin.none) {
            worldChatObj.SetActive(true);
            clanChatObj.SetActive(false);
        }
        else {
            ShowMessage("You need to login!", new Vector2(-184, -220));
        }
    }

    //Clan
    public void ChatClan() {
        MngHome.mng.sound.PlaySoundOneShot((int)SoundHome.SOUNDHOME.BUTTON);
        if(MngHome.mng.login.type != TypeLogin.none) {
            worldChatObj.SetActive(false);
            clanChatObj.SetActive(true);
        }
        else {
            ShowMessage("You need to login!", new Vector2(-184, -220));
        }
    }

    public void SendClan() {
        MngHome.mng.sound.PlaySoundOneShot((int)SoundHome.SOUNDHOME.BUTTON);
        if(MngHome.mng.login.type != TypeLogin.none) {
            if(textChatClan.text != string.Empty) {
                iconChatClan.SetActive(false);
                // The clan message goes to each member in infoClans.member as a private chat, one
                // call per member.
                for(int i = 0; i < MngHome.mng.clan.infoClans.member.Length; i++) {
                    MngHome.mng.chat.GetClient().sendPrivateChat(MngHome.mng.clan.infoClans.member[i], textChatClan.text);
                }
                // The local echo uses elementChat2 with no sender and skips avatar merging. Its
                // offset still moves by the previous bubble's height plus 75.
                chatClanCurrent = Instantiate(elementChat2, Vector3.zero, Quaternion.Euler(0, 0, 0));
                chatClanCurrent.transform.SetParent(contentChatClan);
                chatClanCurrent.GetText(textChatClan.text, false, string.Empty);
                chatClanCurrent.transform.localScale = new Vector2(1, 1);
                chatClanCurrent.ChangeSize();
                if(chatClanPre != null) {
                    localPosClan -= chatClanPre.fream.rectTransform.sizeDelta.y + 75f;
                }
                chatClanCurrent.rect.anchoredPosition = new Vector3(0, localPosClan, 0);
                chatClanCurrent.gameObject.SetActive(true);
                // The input is cleared only after the bubble has taken its text.
                textChatClan.text = string.Empty;

                chatClanPre = chatClanCurrent;

                contentChatClan.sizeDelta = new Vector2(contentChatClan.sizeDelta.x, Mathf.Abs(localPosClan) + chatClanCurrent.fream.rectTransform.sizeDelta.y + 94f);
            }
        }
        else {
            ShowMessage("You need to login!", new Vector2(-46, -603));
        }
    }

    public void ReceiveClan(string sender, string text) {
        // The unread badge is shared by both feeds and counts only while a play mode is showing
        // (modePre is not -1). The text is parsed and incremented, so "2" becomes "3". Mode and
        // ChatMode reset it to "0".
        if(modePre != -1) {
            if(!countMessageChat.transform.parent.gameObject.activeInHierarchy) {
                countMessageChat.transform.parent.gameObject.SetActive(true);
            }
            countMessageChat.text = (int.Parse(countMessageChat.text) + 1).ToString();
        }
        chatClanCurrent = Instantiate(elementChat1, Vector3.zero, Quaternion.Euler(0, 0, 0));
        chatClanCurrent.transform.SetParent(contentChatClan);
        chatClanCurrent.GetText(text, false, sender);
        chatClanCurrent.transform.localScale = new Vector2(1, 1);
        chatClanCurrent.ChangeSize();
        if(chatClanPre != null) {
            localPosClan -= chatClanPre.fream.rectTransform.sizeDelta.y + 75f;
            if(chatClanPre.sender != sender) {
                chatClanCurrent.sender = sender;
            }
            else {
                chatClanCurrent.sender = sender;
                chatClanCurrent.avata.sprite = chatClanPre.avata.sprite;
                chatClanPre.avata.gameObject.SetActive(false);
                chatClanCurrent.avata.gameObject.SetActive(true);
            }
        }
        else {
            chatClanCurrent.sender = sender;
        }
        chatClanCurrent.gameObject.SetActive(true);

        // The content height is set before the bubble is positioned. Both use the already updated
        // localPosClan, so the order does not change the result.
        contentChatClan.sizeDelta = new Vector2(contentChatClan.sizeDelta.x, Mathf.Abs(localPosClan) + chatClanCurrent.fream.rectTransform.sizeDelta.y + 94f);

        chatClanCurrent.rect.anchoredPosition = new Vector3(0, localPosClan, 0);
        chatClanPre = chatClanCurrent;
    }

    public void SendWorld() {
        MngHome.mng.sound.PlaySoundOneShot((int)SoundHome.SOUNDHOME.BUTTON);
        if(MngHome.mng.login.type != TypeLogin.none) {
            // World chat is a single broadcast SendChat, unlike the per-member clan sends.
            if(textChatWorld.text != string.Empty) {
                iconChatWorld.SetActive(false);
                MngHome.mng.chat.GetClient().SendChat(textChatWorld.text);
                chatWorldCurrent = Instantiate(elementChat2, Vector3.zero, Quaternion.Euler(0, 0, 0));
                chatWorldCurrent.transform.SetParent(contentChatWorld);
                chatWorldCurrent.GetText(textChatWorld.text, true, string.Empty);
                chatWorldCurrent.transform.localScale = new Vector2(1, 1);
                chatWorldCurrent.ChangeSize();
                if(chatWorldPre != null) {
                    localPosWorld -= chatWorldPre.fream.rectTransform.sizeDelta.y + 75f;
                }
                chatWorldCurrent.rect.anchoredPosition = new Vector3(0, localPosWorld, 0);
                chatWorldCurrent.gameObject.SetActive(true);
                textChatWorld.text = string.Empty;

                chatWorldPre = chatWorldCurrent;


                contentChatWorld.sizeDelta = new Vector2(contentChatWorld.sizeDelta.x, Mathf.Abs(localPosWorld) + chatWorldCurrent.fream.rectTransform.sizeDelta.y + 94f);
            }
        }
        else {
            ShowMessage("You need to login!", new Vector2(-46, -603));
        }
    }

    public void ReceiveWorld(string sender, string text) {
        // Same badge rule and bubble layout as ReceiveClan, applied to the world feed with the
        // world flag passed to GetText.
        if(modePre != -1) {
            if(!countMessageChat.transform.parent.gameObject.activeInHierarchy) {
                countMessageChat.transform.parent.gameObject.SetActive(true);
            }
            countMessageChat.text = (int.Parse(countMessageChat.text) + 1).ToString();
        }
        chatWorldCurrent = Instantiate(elementChat1, Vector3.zero, Quaternion.Euler(0, 0, 0));
        chatWorldCurrent.transform.SetParent(contentChatWorld);
        chatWorldCurrent.GetText(text, true, sender);
        chatWorldCurrent.transform.localScale = new Vector2(1, 1);
        chatWorldCurrent.ChangeSize();
        if(chatWorldPre != null) {
            localPosWorld -= chatWorldPre.fream.rectTransform.sizeDelta.y + 75f;
            if(chatWorldPre.sender != sender) {
                chatWorldCurrent.sender = sender;
            }
            else {
                chatWorldCurrent.sender = sender;
                chatWorldCurrent.avata.sprite = chatWorldPre.avata.sprite;
                chatWorldPre.avata.gameObject.SetActive(false);
                chatWorldCurrent.avata.gameObject.SetActive(true);
            }
        }
        else {
            chatWorldCurrent.sender = sender;
        }
        chatWorldCurrent.gameObject.SetActive(true);

        chatWorldCurrent.rect.anchoredPosition = new Vector3(0, localPosWorld, 0);

        contentChatWorld.sizeDelta = new Vector2(contentChatWorld.sizeDelta.x, Mathf.Abs(localPosWorld) + chatWorldCurrent.fream.rectTransform.sizeDelta.y + 94f);
        chatWorldPre = chatWorldCurrent;
    }

    //Icon
    public void IncreaseIconClan() {
        MngHome.mng.sound.PlaySoundOneShot((int)SoundHome.SOUNDHOME.BUTTON);
        // Toggles the emoji panel, and a successful send closes it.
        if(!iconChatClan.activeInHierarchy) {
            iconChatClan.SetActive(true);
        }
        else {
            iconChatClan.SetActive(false);
        }
    }

    public void SelectIconClan(int index) {
        // Appends a TextMeshPro sprite tag. For example, index 3 adds <size=55><sprite=3></size>,
        // and this markup goes out with the message text.
        textChatClan.text += "<size=55><sprite=" + index + "></size>";
    }

    public void IncreaseIconWorld() {
        MngHome.mng.sound.PlaySoundOneShot((int)SoundHome.SOUNDHOME.BUTTON);
        if(!iconChatWorld.activeInHierarchy) {
            iconChatWorld.SetActive(true);
        }
        else {
            iconChatWorld.SetActive(false);
        }
    }

    public void SelectIconWorld(int index) {
        textChatWorld.text += "<size=55><sprite=" + index + "></size>";
    }

    //Mode
    public void SelectMode(int index) {
        MngHome.mng.sound.PlaySoundOneShot((int)SoundHome.SOUNDHOME.BUTTON);
        // Mode index encoding: index / 2 picks the group (0 for level, 1 for endless) and index %
        // 2 sets tilt. Index 3 means endless with tilt. A transition clip plays only when the
        // group changes or when coming from chat. Switching tilt within a group only swaps the
        // button sprites.
        if(modePre != -1) {
            modeButton[modePre].sprite = spModeOff[modePre];
        }
        modeButton[index].sprite = spModeOn[index];
        if(modePre == -1) {
            if(index / 2 == 0) {
                anim.Play("ModeChatToLevel");
            }
            else {
                anim.Play("ModeChatToEndLess");
            }
        }
        else {
            if(index / 2 == 0 && modePre / 2 != 0) {
                anim.Play("ModeEndLessToLevel");
            }
            else if(index / 2 == 1 && modePre / 2 != 1) {
                anim.Play("ModeLevelToEndLess");
            }
        }
        MngLevel.infinite = (index / 2 == 1) ? true : false;
        MngLevel.isTilt = (index % 2 == 1) ? true : false;

        // The level page is set one second later through WaitSetpage, which is called by its
        // string name.
        Invoke("WaitSetpage", 1);

        modePre = index;
    }

    void WaitSetpage() {
        // Scrolls to the page holding the highest unlocked level, at eight levels per page. Unlock
        // 17 gives (17 - 1) / 8 = page 2, and unlock 1 gives page 0. Endless modes skip this step.
        if(!MngLevel.infinite) {
            if(MngHome.mng.login.type != TypeLogin.none) {
                scrollLevel.LerpToPage((MngHome.mng.clan.infoUser.levelUnlock - 1) / 8);
            }
            else {
                scrollLevel.LerpToPage((PlayerPrefs.GetInt("LevelUnlock", 1) - 1) / 8);
            }
        }
    }

    public void Endless() {
        Loading.loading.LoadScene("Gameplay");
    }

    /// <summary>
    /// Enters chat state (-1) and clears the unread badge, because the feeds are now visible.
    /// </summary>
    public void ChatMode() {
        MngHome.mng.sound.PlaySoundOneShot((int)SoundHome.SOUNDHOME.BUTTON);
        modeButton[modePre].sprite = spModeOff[modePre];
        if(modePre / 2 == 0) {
            anim.Play("ModeLevelToChat");
        }
        else {
            anim.Play("ModeEndLessToChat");
        }
        modePre = -1;
        countMessageChat.text = "0";
        countMessageChat.transform.parent.gameObject.SetActive(false);
    }

    //Setting
    public void Setting() {
        MngHome.mng.sound.PlaySoundOneShot((int)SoundHome.SOUNDHOME.BUTTON);
        anim.Play("Setting");
        // Logout is dimmed to 0.4 alpha and made unclickable for guests.
        if(MngHome.mng.login.type == TypeLogin.none) {
            logout.color = new Color(1, 1, 1, 0.4f);
            logout.raycastTarget = false;
        }
        else {
            logout.color = new Color(1, 1, 1, 1);
            logout.raycastTarget = true;
        }
        exitName = "ExitSetting";
    }

    public void ExitSetting() {
        MngHome.mng.sound.PlaySoundOneShot((int)SoundHome.SOUNDHOME.BUTTON);
        anim.Play("ExitSetting");
    }

    //Shop
    public void ExitShop() {
        MngHome.mng.sound.PlaySoundOneShot((int)SoundHome.SOUNDHOME.BUTTON);
        if(profile.GetCurrentAnimatorStateInfo(0).IsName("MoreCoin")) {
            profile.Play("ExitMoreCoin");
        }
        // Leaving the shop puts the mode state back to chat (-1) after switching off the lit mode
        // button. The exit clip depends on whether the Upgrade sub-panel is showing.
        if(modePre != -1) {
            modeButton[modePre].sprite = spModeOff[modePre];
        }
        modePre = -1;
        if(anim.GetCurrentAnimatorStateInfo(0).IsName("Upgrade")) {
            anim.Play("ExitShopByUpgrade");
        }
        else {
            anim.Play("ExitShop");
        }
    }

    public void Logout() {
        MngHome.mng.sound.PlaySoundOneShot((int)SoundHome.SOUNDHOME.BUTTON);
        // Resets to guest state: default avatar and name, login type none, and fresh user and clan
        // records. Coins fall back to the local PlayerPrefs value.
        MngHome.mng.login.Logout();
        MngHome.mng.home.avata.sprite = avataDefaut;
        MngHome.mng.home.nickName.text = "Your Name";
        MngHome.mng.login.type = TypeLogin.none;
        MngHome.mng.clan.infoUser = new InfoUser();
        MngHome.mng.clan.infoClans = new InfoClans(string.Empty);
        MngHome.mng.home.coinProfile.text = NumberToString.ToString(PlayerPrefs.GetInt("Coin"));
    }

    public void Warning() {
        MngHome.mng.sound.PlaySoundOneShot((int)SoundHome.SOUNDHOME.BUTTON);
        // Opening lays out one row per pending notification. Closing hides the panel, and hides
        // the badge too once no notifications remain.
        if(!notificationObj.activeInHierarchy) {
            notificationObj.SetActive(true);
            local = -11f;
            // The content height fits n rows of 65.6. With 3 notifications it is 65.6 * 3 + 78.96
            // = 275.76, and the rows sit at y -11, -76.6 and -142.2.
            content.sizeDelta = new Vector2(content.sizeDelta.x, 65.6f * MngHome.mng.clan.infoUser.notification.Length + 78.96f);
            for(int i = 0; i < MngHome.mng.clan.infoUser.notification.Length; i++) {
                // Reuses the first inactive pooled row. When none is free, a new one is
                // instantiated and appended by resizing the array.
                int indexN = Array.FindIndex(notificationJoins, n => !n.gameObject.activeInHierarchy);
                NotificationJoin n1;
                if(indexN < 0) {
                    n1 = Instantiate(notificationJoinPrefab, notificationJoinPrefab.transform.position, notificationJoinPrefab.transform.rotation);

                    //Add
                    Array.Resize(ref notificationJoins, notificationJoins.Length + 1);
                    notificationJoins[notificationJoins.Length - 1] = n1;
                }
                else {
                    n1 = notificationJoins[indexN];
                }
                n1.stt.text = (i + 1) + ".";
                n1.transform.SetParent(content);
                n1.transform.localScale = new Vector2(1, 1);
                n1.transform.localPosition = new Vector3(0, local, n1.transform.localPosition.z);
                n1.Add(MngHome.mng.clan.infoUser.notification[i]);
                local -= 65.6f;
            }
        }
        else {
            if(MngHome.mng.clan.infoUser.notification.Length == 0) {
                warning.SetActive(false);
            }
            notificationObj.SetActive(false);
        }
    }

    public void Rate() {
        MngHome.mng.sound.PlaySoundOneShot((int)SoundHome.SOUNDHOME.BUTTON);
        // Opens the rating flow at the "enjoying" question. The Enjoying, Rate and Feedback
        // handlers below move between its panels.
        popupRate.SetActive(true);
        enjoying.SetActive(true);
    }

    public void Skill() {
        MngHome.mng.sound.PlaySoundOneShot((int)SoundHome.SOUNDHOME.BUTTON);
        // Tab switch: sprite index 1 marks the selected tab and 0 the other. Clicking the tab that
        // is already shown does nothing.
        if(!skillObj.activeInHierarchy) {
            anim.Play("Skill");
            skill.sprite = spSkill[1];
            upgrade.sprite = spUpgrade[0];
        }
    }

    public void Upgrade() {
        MngHome.mng.sound.PlaySoundOneShot((int)SoundHome.SOUNDHOME.BUTTON);
        if(!upgradeObj.activeInHierarchy) {
            anim.Play("Upgrade");
            skill.sprite = spSkill[0];
            upgrade.sprite = spUpgrade[1];
        }
    }

    public void Profile() {
        MngHome.mng.sound.PlaySoundOneShot((int)SoundHome.SOUNDHOME.BUTTON);
        if(MngHome.mng.login.type != TypeLogin.none) {
            coinProfile.text = NumberToString.ToString(MngHome.mng.clan.infoUser.coin);
            nickNameProfile.text = MngHome.mng.clan.infoUser.nickName;

            // Five steps per rank type. typeRank 1 with stepRank 2 gives index 7, the sprite
            // rankPlayer[7] and the label typeRankProfile[1] + stepRankProfile[3]. The guest
            // default of type 0 and step -1 gives -1, which shows "No rank yet".
            int index = MngHome.mng.clan.infoUser.typeRank * 5 + MngHome.mng.clan.infoUser.stepRank;
            if(index > -1) {
                spRankProfile.gameObject.SetActive(true);
                rankProfile.text = typeRankProfile[MngHome.mng.clan.infoUser.typeRank] + " " + stepRankProfile[MngHome.mng.clan.infoUser.stepRank + 1];
                spRankProfile.sprite = MngHome.mng.rank.rankPlayer[index];
            }
            else {
                spRankProfile.gameObject.SetActive(false);
                rankProfile.text = "No rank yet";
            }

            Vector2 temp;
            // MathRank returns the progress fraction in x and the step size in y. The label
            // multiplies them back to xp within the step, so (0.5, 100) shows "50/100".
            temp = MathRank(MngHome.mng.clan.infoUser.xp);
            percentRankProfile.fillAmount = temp.x;
            ipProfile.text = NumberToString.ToString((int)(temp.y * temp.x)) + "/" + NumberToString.ToString((int)temp.y);

            // Exactly four achievement labels are filled, from infoUser here and from PlayerPrefs
            // keys AchivementCoin0 to 3 and AchivementXp0 to 3 for guests.
            for(int i = 0; i < 4; i++) {
                achivementProfile[i].text = NumberToString.ToString(MngHome.mng.clan.infoUser.achivements[i].coin) + " Coin - " + NumberToString.ToString(MngHome.mng.clan.infoUser.achivements[i].xp) + " Xp";
            }
        }
        else {
            coinProfile.text = NumberToString.ToString(PlayerPrefs.GetInt("Coin"));
            nickNameProfile.text = "Your Name";

            int index = PlayerPrefs.GetInt("TypeRank", 0) * 5 + PlayerPrefs.GetInt("StepRank", -1);
            if(index > -1) {
                spRankProfile.gameObject.SetActive(true);
                rankProfile.text = typeRankProfile[PlayerPrefs.GetInt("TypeRank")] + " " + stepRankProfile[PlayerPrefs.GetInt("StepRank") + 1];
                spRankProfile.sprite = MngHome.mng.rank.rankPlayer[index];
            }
            else {
                spRankProfile.gameObject.SetActive(false);
                spRankProfile.sprite = null;
                rankProfile.text = "No rank yet";
            }
            Vector2 temp;
            temp = MathRank(PlayerPrefs.GetInt("Xp"));
            percentRankProfile.fillAmount = temp.x;
            ipProfile.text = NumberToString.ToString((int)(temp.y * temp.x)) + "/" + NumberToString.ToString((int)temp.y);

            for(int i = 0; i < 4; i++) {
                achivementProfile[i].text = NumberToString.ToString(PlayerPrefs.GetInt("AchivementCoin" + i)) + " Coin - " + NumberToString.ToString(PlayerPrefs.GetInt("AchivementXp" + i)) + " Xp";
            }
        }

        anim.Play("Profile");
        exitName = "ExitProfile";
    }

    public void MoreCoin() {
        MngHome.mng.sound.PlaySoundOneShot((int)SoundHome.SOUNDHOME.BUTTON);
        profile.Play("MoreCoin");
    }

    /// <summary>
    /// Walks the tiers, subtracting each full tier of rankValue[i] * 5 xp until the remainder fits,
    /// and tier 3 absorbs anything left. Example with rankValue[0] = 100 and a large enough
    /// rankValue[3]: xp 250 fits tier 0, index = 249 / 100 = 2, fraction = (250 - 200) / 100 = 0.5,
    /// result (0.5, 100).
    /// </summary>
    private Vector2 MathRank(int xp) {
        int temp = xp;
        for(int i = 0; i < 4; i++) {
            if(temp <= rankValue[i] * 5 || i == 3) {
                if(temp <= rankValue[3] * 5) {
                    // Integer division puts exact multiples at the top of the lower step. Xp 100
                    // gives index 0 and a full bar (1.0), and xp 0 gives index 0 because -1 / 100
                    // truncates to 0, so the fraction is 0.
                    int index = (temp - 1) / rankValue[i];
                    return new Vector2(((float)temp - index * rankValue[i]) / rankValue[i], rankValue[i]);
                }
                else {
                    // A remainder larger than rankValue[3] * 5 shows a full bar.
                    return new Vector2(1, rankValue[i]);
                }
            }
            temp -= (rankValue[i] * 5);
        }
        return Vector2.zero;
    }

    public void ChangeVolumeSound() {
        // Both sliders apply the volume at once and save it to PlayerPrefs, and Start reads
        // VolumeMusic back.
        MngHome.mng.sound.sound.volume = sound.value;
        PlayerPrefs.SetFloat("VolumeSound", sound.value);
    }

    public void ChangeVolumeMusic() {
        MngHome.mng.sound.music.volume = music.value;
        PlayerPrefs.SetFloat("VolumeMusic", music.value);
    }

    //Link
    public void Web() {
        // The link buttons open fixed pages in the in-app web view. LoadLink does the same for a
        // caller-supplied url.
        MngHome.mng.webView.LoadUrl("http://www.google.com");
    }

    public void Youtube() {
        MngHome.mng.webView.LoadUrl("https://www.youtube.com");
    }

    public void Facebook() {
        MngHome.mng.webView.LoadUrl("https://www.facebook.com");
    }

    public void Twiter() {
        MngHome.mng.webView.LoadUrl("https://twitter.com/");
    }

    //Iap
    public void Buy099() {
        // The purchase buttons forward straight to the purchaser manager with no checks here.
        MngHome.mng.purchaser.Buy099();
    }

    public void Buy299() {
        MngHome.mng.purchaser.Buy299();
    }

    public void Buy499() {
        MngHome.mng.purchaser.Buy499();
    }

    public void Buy899() {
        MngHome.mng.purchaser.Buy999();
    }

    public void Buy2499() {
        MngHome.mng.purchaser.Buy2499();
    }

    public void RewardCoin() {
        MngHome.mng.ads.ShowAd(true, 4);
    }

    public void LoadLink(string url) {
        MngHome.mng.webView.LoadUrl(url);
    }

    //Rate
    public void EnjoyingYes() {
        // Yes moves to the rate panel and No moves to the feedback question, and enjoying closes
        // in both cases.
        rate.SetActive(true);
        enjoying.SetActive(false);
    }

    public void EnjoyingNo() {
        feedback.SetActive(true);
        enjoying.SetActive(false);
    }

    public void RateYes() {
        // Hands rating to the RateBox instance, then closes the whole popup.
        PaperPlaneTools.RateBox.Instance.Rate();
        rate.SetActive(false);
        popupRate.SetActive(false);
    }

    public void RateNo() {
        rate.SetActive(false);
        popupRate.SetActive(false);
    }

    public void FeedbackYes() {
        // Yes opens the feedback form, while No and Cancel close the popup without sending
        // anything.
        feedbackTable.SetActive(true);
        feedback.SetActive(false);
    }

    public void FeedbackNo() {
        feedback.SetActive(false);
        popupRate.SetActive(false);
    }

    public void CancleFeedback() {
        feedbackTable.SetActive(false);
        popupRate.SetActive(false);
    }

    public void SendFeedback() {
        // The thank-you panel appears straight away, and the text in contentFeedback is passed to
        // the clan manager's Feedback as typed.
        feedbackTable.SetActive(false);
        thankYouFeedback.SetActive(true);
        MngHome.mng.clan.Feedback(contentFeedback.text);
    }

    public void OkThankYou() {
        popupRate.SetActive(false);
        thankYouFeedback.SetActive(false);
    }
}
