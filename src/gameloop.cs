/*
 * Runs one level scene from setup to exit. Awake resets the game flags on the shared `global`
 * component. Start resolves the current Soomla level from maincam's season and level, spawns the
 * rocket prefab for the chosen rocket type, fills the skill buttons from store balances, wires
 * named buttons to handlers, sets localized labels and then hides the pause, game-over, win and
 * rate panels. Update handles Escape and the timer label. While the game is neither over nor
 * paused, FixedUpdate runs the skill updaters, which consume the redraw flags and unscaled-time
 * deadlines that the click handlers set.
 */
using Soomla.Levelup;
using Soomla.Store;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using VoxelBusters.NativePlugins;
using VoxelBusters.NativePlugins.Sharing;

public class gameloop : MonoBehaviour
{

    /// <summary>
    /// Found by object name in Awake. It is the shared store of game flags, GUI panels, sounds,
    /// language strings and the current level, and every method here reads or writes it.
    /// </summary>
    private @global @global;
    private maincam maincam;


    /// <summary>
    /// Picked in Start by comparing curtypeofrocket against each of the four rocket types.
    /// </summary>
    private GameObject rocket_prefab;

    /// <summary>
    /// Set only by the screen's pointer-down trigger; this class never clears it.
    /// </summary>
    [HideInInspector]
    public bool tapped = false;
    [HideInInspector]
    public bool cw = true;
    /// <summary>
    /// Flipped by each successful U-turn skill use.
    /// </summary>
    [HideInInspector]
    public bool reflect = false;
    /// <summary>
    /// Set true when the Reflection skill fires; nothing in this class resets it.
    /// </summary>
    [HideInInspector]
    public bool newradius = false;
    /// <summary>
    /// Set true by the Radius skill; while it is true, btnSkill_ofRocket_Click rejects further
    /// Radius activations.
    /// </summary>
    [HideInInspector]
    public Transform anchor;
    /// <summary>
    /// Never assigned in this class. While null, the slowing and turn clicks do nothing and the
    /// next redraw shows those buttons as disabled. The Radius skill reads its CircleCollider2D.
    /// </summary>
    [HideInInspector]
    public GameObject anchor_core;
    [HideInInspector]
    public Transform rocket;
    private GameObject laserscope;

    /// <summary>
    /// Each of these is 0 when the skill is idle. Otherwise it holds the Time.unscaledTime at which
    /// the skill's cooldown ends. Unscaled time keeps the 5 s countdown real-time even while slow
    /// motion sets timeScale to 0.3.
    /// </summary>
    private float skill_slowmotion_rtime = 0f;
    private float skill_uturn_rtime = 0f;
    private float skill_ofRocket_rtime = 0f;
    private GameObject skillSlowing;
    private GameObject skillTurn;
    private GameObject skillofRocket;

    /// <summary>
    /// The child Images named "bg" under each skill button. Their fillAmount shows the remaining
    /// fraction of the cooldown, from 1 down to 0. Each stays null if Start finds no matching
    /// child.
    /// </summary>
    private Image skill_slowmotion_bg;
    private Image skill_uturn_bg;
    private Image skill_ofRocket_bg;

    /// <summary>
    /// Set by a click and cleared by the matching *_Update after one refresh of the count and
    /// styling.
    /// </summary>
    [HideInInspector]
    public bool redraw_button_slowing = false;
    [HideInInspector]
    public bool redraw_button_turn = false;
    [HideInInspector]
    public bool redraw_button_ofRocket = false;

    /// <summary>
    /// One-way latches, so a button's empty-state Animation plays only the first time its balance
    /// reaches zero.
    /// </summary>
    private bool hide_button_slowing = false;
    private bool hide_button_turn = false;
    private bool hide_button_ofRocket = false;

    /// <summary>
    /// Charges for the rocket-specific skill, counted locally rather than in the store. Start sets
    /// it to 3 for Reflection, 1 for Sniper and 2 for Radius. For Standart it stays 3, but that
    /// button is hidden.
    /// </summary>
    private int balance_ofRocket = 3;
    /// <summary>
    /// Duration of the current rocket-skill activation. It is used both for the deadline and as the
    /// divisor of the fill ratio, so it is set before the deadline is computed.
    /// </summary>
    private float actiontime_ofRocket = 5f;

    private Text intext;

    /// <summary>
    /// Runs before Start, so a scene reload through btnRepeate_Click begins with cleared win, over,
    /// pause and start flags and a zero game time.
    /// </summary>
    void Awake()
    {
        @global = GameObject.Find("global").GetComponent<@global>();
        maincam = GameObject.Find("maincam").GetComponent<maincam>();

        @global.gameover = false;
        @global.gamepause = false;
        @global.gamewin = false;
        @global.gametime = 0;
        @global.gamestarted = false;
    }

    void Start()
    {
        // The store must be ready before the inventory balance queries further down.
        if (!SoomlaStore.Initialized)
        {
            SoomlaStore.Initialize(@global.TTLG_SA);
        }

        // Season and level are 1-based while inner-world indexes are 0-based. For example, season
        // 2 level 3 resolves index 1 and then index 2. The cast assumes the inner world at that
        // spot is a Level.
        @global.currentLevel = (Level)@global.mainWorld.GetInnerWorldAt(maincam.season - 1).GetInnerWorldAt(maincam.level - 1);

        // FindGameObjectWithTag only returns active objects, so these panels must still be active
        // here. They are hidden only at the end of Start, after their buttons and labels have been
        // wired.
        @global.gui_pause = GameObject.FindGameObjectWithTag("gui_pause");
        @global.gui_gameover = GameObject.FindGameObjectWithTag("gui_gameover");
        @global.gui_win = GameObject.FindGameObjectWithTag("gui_win");
        @global.gui_ingame = GameObject.FindGameObjectWithTag("gui_ingame");
        @global.gui_rate = GameObject.FindGameObjectWithTag("gui_rate");

        if (@global.curtypeofrocket.Equals(@global.RocketType.Standart))
        {
            rocket_prefab = Resources.Load("prefabs/rockets/rocketplayer") as GameObject;
        }
        if (@global.curtypeofrocket.Equals(@global.RocketType.Sniper))
        {
            rocket_prefab = Resources.Load("prefabs/rockets/rocketplayer_premium") as GameObject;
        }
        if (@global.curtypeofrocket.Equals(@global.RocketType.Radius))
        {
            rocket_prefab = Resources.Load("prefabs/rockets/rocketplayer_radius") as GameObject;
        }
        if (@global.curtypeofrocket.Equals(@global.RocketType.Reflection))
        {
            rocket_prefab = Resources.Load("prefabs/rockets/rocketplayer_reflection") as GameObject;
        }

        // The rocket must exist before the Sniper laserscope lookup, which finds the spawned
        // rocket by its "rocketplayer" tag.
        Instantiate(rocket_prefab);

        if (@global.curtypeofrocket.Equals(@global.RocketType.Sniper))
        {
            // The scope stays hidden until the Sniper skill turns it on.
            laserscope = GameObject.FindGameObjectWithTag("rocketplayer").transform.FindChild("laserscope").gameObject;
            laserscope.SetActive(false);
        }


        // Looked up before the Image loop, because that loop writes the count text of
        // skillofRocket.
        skillSlowing = GameObject.FindGameObjectWithTag("skill_slowing");
        skillTurn = GameObject.FindGameObjectWithTag("skill_turn");
        skillofRocket = GameObject.FindGameObjectWithTag("skill_ofrocket");
   
        
        skill_slowmotion_bg = null;
        skill_uturn_bg = null;
        skill_ofRocket_bg = null;

        // Walks every Image under the in-game GUI. "bg" images get an empty fill and are stored by
        // parent name. Other images under skillofRocket hide the icons that don't belong to the
        // current rocket type.
        foreach (Image item in @global.gui_ingame.GetComponentsInChildren<Image>())
        {
            if (item.name.Equals("bg"))
            {
                item.fillAmount = 0f;

                // Declared per image, so a failed balance query leaves 0, which hides that skill
                // button.
                int c = 0;

                if (item.transform.parent.name.Equals("skillSlowing"))
                {
                    skill_slowmotion_bg = item;
                    try
                    {
                        c = StoreInventory.GetItemBalance("slowing_ID");
                    }
                    catch (System.Exception e)
                    {
                        Debug.Log(e);
                    }

                    // Balance display: 0 or less hides the button, 7 shows "7", and 12 shows "9+".
                    // The same rule applies in every *_Update.
                    if (c <= 0)
                    { 
                        item.transform.parent.gameObject.SetActive(false);
                    }
                    else if (c < 10)
                    {
                        item.transform.parent.FindChild("count").GetComponent<Text>().text = c.ToString();
                    }
                    else
                    {
                        item.transform.parent.FindChild("count").GetComponent<Text>().text = "9+";
                    }
                }
                if (item.transform.parent.name.Equals("skillTurn"))
                {
                    skill_uturn_bg = item;
                    try
                    {
                        c = StoreInventory.GetItemBalance("turn_ID");
                    }
                    catch (System.Exception e)
                    {
                        Debug.Log(e);
                    }
                    if (c <= 0)
                    {
                        item.transform.parent.gameObject.SetActive(false);
                    }
                    else if (c < 10)
                    {
                        item.transform.parent.FindChild("count").GetComponent<Text>().text = c.ToString();
                    }
                    else
                    {
                        item.transform.parent.FindChild("count").GetComponent<Text>().text = "9+";
                    }
                }
                // Only the fill image is kept here. This button's count comes from
                // balance_ofRocket, not from the store.
                if (item.transform.parent.name.Equals("skillofRocket"))
                {
                    skill_ofRocket_bg = item;
                }

            }
            else
                if (item.transform.parent.name.Equals("skillofRocket"))
                {
                    if (item.name.Equals("ofrocket_reflection") && !@global.curtypeofrocket.Equals(@global.RocketType.Reflection))
                    {
                        item.gameObject.SetActive(false);
                    }

                    if (item.name.Equals("ofrocket_sniper") && !@global.curtypeofrocket.Equals(@global.RocketType.Sniper))
                    {
                        item.gameObject.SetActive(false);
                    }

                    if (item.name.Equals("ofrocket_radius") && !@global.curtypeofrocket.Equals(@global.RocketType.Radius))
                    {
                        item.gameObject.SetActive(false);
                    }

                    if (@global.curtypeofrocket.Equals(@global.RocketType.Reflection))
                    {
                        balance_ofRocket = 3;
                    }

                    if (@global.curtypeofrocket.Equals(@global.RocketType.Sniper))
                    {
                        balance_ofRocket = 1;
                    }

                    if (@global.curtypeofrocket.Equals(@global.RocketType.Radius))
                    {
                        balance_ofRocket = 2;
                    }

                    if (balance_ofRocket < 10)
                    {
                        skillofRocket.transform.FindChild("count").GetComponent<Text>().text = balance_ofRocket.ToString();
                    }
                    else
                    {
                        skillofRocket.transform.FindChild("count").GetComponent<Text>().text = "9+";
                    }
                }
        }

        // Standart rockets have no special skill. FixedUpdate also skips its updater for them.
        if (@global.curtypeofrocket.Equals(@global.RocketType.Standart))
        {
            skillofRocket.SetActive(false);
        }

        // FindObjectsOfType returns only active objects. Wiring here, before the panels are
        // hidden, is what lets the pause, win, game-over and rate buttons get their listeners.
        // Skill buttons already deactivated above are not wired.
        foreach (Button item in FindObjectsOfType<Button>())
        {
            if (item.name.Equals("repeate"))
            {
                item.onClick.AddListener(() => btnRepeate_Click());
            }
            if (item.name.Equals("resume"))
            {
                item.onClick.AddListener(() => btnResume_Click());
            }
            if (item.name.Equals("next"))
            {
                item.onClick.AddListener(() => btnNext_Click());
            }
            if (item.name.Equals("menu"))
            {
                item.onClick.AddListener(() => btnMenu_Click());
            }
            if (item.name.Equals("pause"))
            {
                item.onClick.AddListener(() => btnPause_Click());
            }
            if (item.name.Equals("skillSlowing"))
            {
                item.onClick.AddListener(() => btnSkill_Slowing_Click());
            }
            if (item.name.Equals("skillTurn"))
            {
                item.onClick.AddListener(() => btnSkill_Turn_Click());
            }

            if (item.name.Equals("skillofRocket"))
            {
                item.onClick.AddListener(() => btnSkill_ofRocket_Click());
            }

            if (item.name.Equals("btnRateNo"))
            {
                item.onClick.AddListener(() => maincam.btnRateNo_Click());
            }

            if (item.name.Equals("btnRateNow"))
            {
                item.onClick.AddListener(() => maincam.btnRateNow_Click());
            }

            if (item.name.Equals("btnRateLater"))
            {
                item.onClick.AddListener(() => maincam.btnRateLater_Click());
            }

            if (item.name.Equals("btnShare"))
            {
                item.onClick.AddListener(() => btnShare_Click());
            }

            // The tap is hooked as a PointerDown entry on the EventTrigger of the "screen" object
            // or one of its parents. It fires on press, not on click release.
            if (item.name.Equals("screen"))
            {
                var obj = item.GetComponentInParent<EventTrigger>();
                var entry = new EventTrigger.Entry();
                entry.eventID = EventTriggerType.PointerDown;
                entry.callback.AddListener((eventData) => { btnScreenTap(); });
                obj.triggers.Add(entry);
            }
        }

        // Puts the current level number, in white, after the localized "level" word on the win
        // panel.
        foreach (var item in @global.gui_win.GetComponentsInChildren<Text>())
        {
            if (item.name.Equals("level"))
            {
                item.text = @global.lang_level + " <color=#ffffffff>" + maincam.level.ToString() + "</color>";
            }
        }

        // This also runs while every panel is still active, so labels on hidden panels receive
        // their localized text.
        foreach (var item in FindObjectsOfType<Text>())
        {
            if (item.name.Equals("lbl_rate"))
            {
                item.text = @global.lang_ratemyapp;
            }
            if (item.name.Equals("lbl_ratenow"))
            {
                item.text = @global.lang_ratenow;
            }
            if (item.name.Equals("lbl_rateno"))
            {
                item.text = @global.lang_norate;
            }
            if (item.name.Equals("lbl_ratelater"))
            {
                item.text = @global.lang_ratelater;
            }
            if (item.name.Equals("capt_win"))
            {
                item.text = @global.lang_success;
            }
            if (item.name.Equals("capt_pause"))
            {
                item.text = @global.lang_pause;
            }
            if (item.name.Equals("capt_gameover"))
            {
                item.text = @global.lang_gameover;
            }
        }

        // Hidden only after all lookups and wiring above, because those searches skip inactive
        // objects.
        @global.gui_pause.SetActive(false);
        @global.gui_gameover.SetActive(false);
        @global.gui_win.SetActive(false);
        @global.gui_rate.SetActive(false);

        intext = GameObject.Find("ingame_time").GetComponentInChildren<Text>();

        @global.tapcounter = 0;
        @global.gamescore = -1;
    }

    void Update()
    {

        // Escape is ignored after game over. Pausing here also sets currentScreen and calls
        // Banner, which btnPause_Click does not. Pausing from Escape plays no click sound, and
        // resuming goes through btnResume_Click.
        if (Input.GetKeyDown(KeyCode.Escape) && !@global.gameover)
        {
            if (!@global.gamepause)
            {
                if (@global.currentLevel.State.Equals(Level.LevelState.Running))
                {
                    @global.currentLevel.Pause();
                }
                @global.gui_ingame.SetActive(false);
                @global.gamepause = true;
                @global.currentScreen = @global.gScreen.Pause;
                @global.Banner();
                @global.gui_pause.SetActive(true);
            }
            else
            {
                btnResume_Click();
            }
        }

        // The label is rebuilt only when the level's play duration has changed since the last
        // frame. While the level clock is stopped (before start, paused), the text stays fixed.
        if (@global.gamestarted)
        {
            if (!@global.gametime.Equals(@global.currentLevel.GetPlayDurationMillis()))
            {
                @global.gametime = @global.currentLevel.GetPlayDurationMillis();

                int end_sec = (int)System.TimeSpan.FromMilliseconds(@global.gametime).TotalSeconds;
                // Integer division truncates before CeilToInt, so this shows hundredths. Example:
                // 65,047 ms gives seconds 65 and 47/10 = 4, displayed as "65.04".
                int end_hundredths = Mathf.CeilToInt(System.TimeSpan.FromMilliseconds(@global.gametime).Milliseconds / 10);

                intext.text = "<color=#ffffffff>" + end_sec + "</color>." + end_hundredths.ToString("00") + "";
            }
        }

        if (@global.gameover)
        {
            return;
        }
    }

    /// <summary>
    /// Skill cooldowns and button redraws advance only during play. Because FixedUpdate follows
    /// scaled time, it runs less often in real time during slow motion. The deadlines themselves
    /// stay in unscaled seconds.
    /// </summary>
    void FixedUpdate()
    {
        if (@global.gameover || @global.gamepause)
        {
            return;
        }

        // Turn runs before slowing, but neither depends on the other's result.
        btnSkill_Turn_Update();
        btnSkill_Slowing_Update();

        if (!@global.curtypeofrocket.Equals(@global.RocketType.Standart))
        {
            btnSkill_ofRocket_Update();
        }
    }

    /// <summary>
    /// Only raises the flag; this class never clears it.
    /// </summary>
    public void btnScreenTap()
    {
        tapped = true;
    }

    public void btnResume_Click()
    {
        if (@global.sfx)
        {
            @global.AS_sfxs.clip = @global.sfxsclick;
            @global.AS_sfxs.Play();
        }
        
        // If restarting the level clock throws, the error is logged and the UI still leaves the
        // pause screen.
        try
        {
            if (@global.currentLevel.State.Equals(Level.LevelState.Paused))
            {
                @global.currentLevel.Start();
            }
        }
        catch (System.Exception ex)
        {
            Debug.Log(ex.Message);
        }

        @global.gui_pause.SetActive(false);
        @global.gamepause = false;
        @global.currentScreen = @global.gScreen.Game;
        @global.gui_ingame.SetActive(true);
    }

    /// <summary>
    /// Pauses the Soomla level clock only if it is running. Any exception is logged so the pause
    /// panel still opens.
    /// </summary>
    public void btnPause_Click()
    {
        if (@global.sfx)
        {
            @global.AS_sfxs.clip = @global.sfxsclick;
            @global.AS_sfxs.Play();
        }

        try
        {
            if (@global.currentLevel.State.Equals(Level.LevelState.Running))
            {
                @global.currentLevel.Pause();
            }
        }
        catch (System.Exception ex)
        {
            Debug.Log(ex.Message);
        }

        @global.gui_ingame.SetActive(false);

        @global.gamepause = true;
        @global.gui_pause.SetActive(true);
    }

    public void btnMenu_Click()
    {
        if (@global.sfx)
        {
            @global.AS_sfxs.clip = @global.sfxsclick;
            @global.AS_sfxs.Play();
        }

        // PlayerPrefs are saved explicitly only after a win, before leaving for the "sellvl"
        // scene.
        if (@global.gamewin)
        {
            PlayerPrefs.Save();
        }

        Application.LoadLevel("sellvl");
    }

    public void btnRepeate_Click()
    {
        if (@global.sfx)
        {
            @global.AS_sfxs.clip = @global.sfxsclick;
            @global.AS_sfxs.Play();
        }

        // A running or paused attempt is ended as not completed before the reload; a level already
        // Completed or Ended is left as it is.
        if (!@global.currentLevel.State.Equals(Level.LevelState.Completed))
        {
            if (@global.currentLevel.State.Equals(Level.LevelState.Running))
            {
                @global.currentLevel.End(false);
            }
            else
                if (@global.currentLevel.State.Equals(Level.LevelState.Paused))
                {
                    @global.currentLevel.End(false);
                }
        }

        if (@global.gamewin)
        {
            PlayerPrefs.Save();
        }

        // Reloads the active scene, so Awake and Start rebuild all state from scratch.
        Application.LoadLevel(Application.loadedLevel);
    }

    public void btnNext_Click()
    {
        if (@global.sfx)
        {
            @global.AS_sfxs.clip = @global.sfxsclick;
            @global.AS_sfxs.Play();
        }

        if (@global.gamewin)
        {
            PlayerPrefs.Save();
        }

        // Seasons hold 14 levels. Below 14, the 1-based maincam.level used as a 0-based index is
        // the next level. For example, season 1 level 3 targets index 2 (level 4) and loads scene
        // "level_4".
        if (maincam.level < 14)
        {

            // The gate is opened first, so CanStart can succeed for a level not yet unlocked. If
            // it still can't start, the player goes to level select.
            Level next_level = (Level)@global.mainWorld.GetInnerWorldAt(maincam.season - 1).GetInnerWorldAt(maincam.level);

            if (next_level.Gate != null)
            {
                next_level.Gate.Open();
            }

            if (next_level.CanStart())
            {
                // Scene numbers run across seasons. For example, season 2 level 5 gives (2 - 1) *
                // 14 + 6, which loads "level_20".
                Application.LoadLevel("level_" + ((maincam.season - 1) * 14 + (maincam.level + 1)).ToString());
            }
            else
            {
                Application.LoadLevel("sellvl");
            }
            
        }
        else
        {
            // After level 14, the first level of the next season (0-based index maincam.season) is
            // unlocked along with that season's gate. The scene formula still applies: season 1
            // level 14 gives "level_15".
            Level next_level = (Level)@global.mainWorld.GetInnerWorldAt(maincam.season).GetInnerWorldAt(0);
            next_level.Gate.Open();
            if (@global.mainWorld.GetInnerWorldAt(maincam.season).Gate != null)
            {
                @global.mainWorld.GetInnerWorldAt(maincam.season).Gate.Open();
            }
            if (next_level.CanStart())
            {
                Application.LoadLevel("level_" + ((maincam.season - 1) * 14 + (maincam.level + 1)).ToString());
            }
            else
            {
                Application.LoadLevel("sellvl");
            }

        }
    }

    public void btnShare_Click()
    {
        // Shares a screenshot captioned with the level number, using an empty share-options array.
        // The result callback ignores the outcome.
        eShareOptions[] share_options = new eShareOptions[] {  };

        NPBinding.UI.SetPopoverPointAtLastTouchPosition();
        NPBinding.Sharing.ShareScreenShot(string.Format(@global.lang_shareshot, maincam.level), share_options, (eShareResult result)=>{

            return;
        });

        // The share count is stored through readAESvalue and writeAESvalue under the achievement
        // id plus "_offline". An empty value counts as 0.
        string shares = @global.readAESvalue(GPGC.achievement_social_hero+"_offline");

        if (shares.Equals(string.Empty))
        {
            shares = "0";
        }

        // The count is incremented and capped at 5. Progress is count × 20, so a stored "2"
        // becomes 3 and reports 60, and 5 shares report 100.
        shares = (int.Parse(shares) + 1).ToString();

        if (int.Parse(shares) > 5)
        {
            shares = "5";
        }

        // Progress is reported only for an authenticated user when special is false. The local
        // counter is written either way.
        if(Social.localUser != null && Social.localUser.authenticated && !@global.special)
        {
            Social.ReportProgress(GPGC.achievement_social_hero, (int.Parse(shares) * 20), @global.callback);
        }

        @global.writeAESvalue(GPGC.achievement_social_hero+"_offline", shares);
    }

    /// <summary>
    /// Fires only with an anchor present and no cooldown running. A failed balance query counts as
    /// 0 and blocks use.
    /// </summary>
    public void btnSkill_Slowing_Click()
    {
        if (anchor != null && this.skill_slowmotion_rtime <= 0f)
        {
            int count = 0;

            try
            {
                count = StoreInventory.GetItemBalance("slowing_ID");
            }
            catch (System.Exception e)
            {
                Debug.Log(e);
            }

            if (count <= 0)
            {
                return;
            }

            // Spends one store item, asks the next FixedUpdate to refresh the button, fills the
            // cooldown ring and slows the game to 0.3 speed for a 5 s unscaled cooldown.
            StoreInventory.TakeItem("slowing_ID", 1);

            this.redraw_button_slowing = true;

            this.skill_slowmotion_bg.fillAmount = 1f;

            Time.timeScale = 0.3f;

            skill_slowmotion_rtime = Time.unscaledTime + 5f;

            // The first skill use can start the level clock if the player hasn't started play yet.
            // The same applies to the other skills.
            if (!@global.gamestarted)
            {
                @global.gamestarted = true;
                @global.currentLevel.Start();
            }
        }
    }

    public void btnSkill_Slowing_Update()
    {
        if (this.redraw_button_slowing)
        {
            int count = 0;
            try
            {
                count = StoreInventory.GetItemBalance("slowing_ID");
            }
            catch (System.Exception e)
            {
                Debug.Log(e);
            }

            // The zero state triggers the button's Animation only once, because
            // hide_button_slowing latches.
            if (count <= 0 && !this.hide_button_slowing)
            {
                skillSlowing.transform.FindChild("count").GetComponent<Text>().text = "0";
                this.hide_button_slowing = true;
                this.skillSlowing.GetComponent<Animation>().Play();
            }
            if (count < 10)
            {
                skillSlowing.transform.FindChild("count").GetComponent<Text>().text = count.ToString();
            }
            else
            {
                skillSlowing.transform.FindChild("count").GetComponent<Text>().text = "9+";
            }

            // Styling reflects anchor only at the moment of redraw. A hidden button is dimmed to
            // alpha 0.3 (count at 0.25), and an active one is fully opaque (count at 0.8).
            if (this.anchor == null || this.hide_button_slowing)
            {
                skillSlowing.GetComponent<Button>().enabled = false;
                skillSlowing.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.3f);
                skillSlowing.transform.FindChild("turtle").GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.3f);
                skillSlowing.transform.FindChild("count").GetComponent<Text>().color = new Color(1f, 1f, 1f, 0.25f);

            }
            else
            {
                skillSlowing.GetComponent<Button>().enabled = true;
                skillSlowing.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
                skillSlowing.transform.FindChild("turtle").GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
                skillSlowing.transform.FindChild("count").GetComponent<Text>().color = new Color(1f, 1f, 1f, 0.8f);
            }

            this.redraw_button_slowing = false;
        }

        if (skill_slowmotion_rtime <= 0f)
        {
            return;
        }

        // Remaining unscaled seconds drive the fill. For example, 3.5 s left gives 70 and a fill
        // of 0.7. At expiry, the fill is cleared and rtime goes back to 0, which lets the next
        // click through.
        float rtime = skill_slowmotion_rtime - Time.unscaledTime;
        if (rtime <= 0f)
        {
            this.skill_slowmotion_bg.fillAmount = 0f;
            this.skill_slowmotion_rtime = 0f;
            return;
        }
        float percent = rtime * 100f / 5f;
        this.skill_slowmotion_bg.fillAmount = (percent / 100);
    }

    /// <summary>
    /// Same gating and cost as slowing, but uses "turn_ID". Each use reverses cw, and a 5 s
    /// cooldown follows.
    /// </summary>
    public void btnSkill_Turn_Click()
    {
        if (anchor != null && this.skill_uturn_rtime <= 0f)
        {
            int count = 0;
            try
            {
                count = StoreInventory.GetItemBalance("turn_ID");
            }
            catch (System.Exception e)
            {
                Debug.Log(e);
            }

            if (count <= 0)
            {
                return;
            }

            StoreInventory.TakeItem("turn_ID", 1);

            this.redraw_button_turn = true;

            this.skill_uturn_bg.fillAmount = 1f;

            cw = !cw;

            this.skill_uturn_rtime = Time.unscaledTime + 5f;

            if (!@global.gamestarted)
            {
                @global.gamestarted = true;
                @global.currentLevel.Start();
            }
        }
    }

    /// <summary>
    /// Mirrors btnSkill_Slowing_Update for the turn button, with the "uturn" icon and its own latch
    /// and deadline.
    /// </summary>
    public void btnSkill_Turn_Update()
    {
        if (this.redraw_button_turn)
        {
            int count = 0;
            try
            {
                count = StoreInventory.GetItemBalance("turn_ID");
            }
            catch (System.Exception e)
            {
                Debug.Log(e);
            }

            if (count <= 0 && !this.hide_button_turn)
            {
                skillTurn.transform.FindChild("count").GetComponent<Text>().text = "0";
                this.hide_button_turn = true;
                this.skillTurn.GetComponent<Animation>().Play();
            }
            if (count < 10)
            {
                skillTurn.transform.FindChild("count").GetComponent<Text>().text = count.ToString();
            }
            else
            {
                skillTurn.transform.FindChild("count").GetComponent<Text>().text = "9+";
            }
            
            if (this.anchor == null || this.hide_button_turn)
            {
                skillTurn.GetComponent<Button>().enabled = false;
                skillTurn.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.3f);
                skillTurn.transform.FindChild("uturn").GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.3f);
                skillTurn.transform.FindChild("count").GetComponent<Text>().color = new Color(1f, 1f, 1f, 0.25f);
                
            }
            else
            {
                skillTurn.GetComponent<Button>().enabled = true;
                skillTurn.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
                skillTurn.transform.FindChild("uturn").GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
                skillTurn.transform.FindChild("count").GetComponent<Text>().color = new Color(1f, 1f, 1f, 0.8f);
            }

            this.redraw_button_turn = false;
        }

        if (skill_uturn_rtime <= 0f)
        {
            return;
        }

        float rtime = skill_uturn_rtime - Time.unscaledTime;
        if (rtime <= 0f)
        {
            this.skill_uturn_bg.fillAmount = 0f;
            this.skill_uturn_rtime = 0f;
            return;
        }
        float percent = rtime * 100f / 5f;
        this.skill_uturn_bg.fillAmount = (percent / 100);
    }

    /// <summary>
    /// Only the cooldown gates every rocket type. Only the Radius branch below reads anchor.
    /// </summary>
    public void btnSkill_ofRocket_Click()
    {
        if (this.skill_ofRocket_rtime <= 0f)
        {

            if (@global.curtypeofrocket.Equals(@global.RocketType.Radius))
            {
                // Radius is rejected if a new radius is already active, if the rocket's radius
                // exceeds the anchor collider's radius, or if the two differ by 0.02 or less. For
                // example, 1.0 against 1.5 passes, while 1.49 against 1.5 is rejected.
                if (newradius)
                {
                    return;
                }
                float old_radius = GameObject.FindGameObjectWithTag("rocketplayer").GetComponent<rocketplayer>().radius;
                float new_radius = anchor.GetComponent<CircleCollider2D>().radius;
                if (old_radius > new_radius)
                {
                    return;
                }

                if (Mathf.Abs(old_radius - new_radius) <= 0.02f)
                {
                    return;
                }
            }

            if (balance_ofRocket <= 0)
            {
                return;
            }

            // Charges are spent only after every rejection check has passed.
            balance_ofRocket--;

            this.redraw_button_ofRocket = true;

            this.skill_ofRocket_bg.fillAmount = 1f;

            // Reflection turns every "border" line green, swaps every "bpoint" sprite for the
            // "pp_mirrorborder" entry of currentsprites and runs for 10 s.
            if (@global.curtypeofrocket.Equals(@global.RocketType.Reflection))
            {
                reflect = true;
                foreach (var item in GameObject.FindGameObjectsWithTag("border"))
                {
                    item.GetComponent<LineRenderer>().SetColors(new Color32(32, 255, 32, 255), new Color32(32, 255, 32, 255));
                }

                Sprite mirrorsprite = System.Array.Find(@global.currentsprites, item => item.name == "pp_mirrorborder");
                foreach (var item in GameObject.FindGameObjectsWithTag("bpoint"))
                {
                    item.GetComponent<SpriteRenderer>().sprite = mirrorsprite;
                }
                actiontime_ofRocket = 10f;
            }

            // Sniper shows the laserscope found in Start for 5 s.
            if (@global.curtypeofrocket.Equals(@global.RocketType.Sniper))
            {
                laserscope.SetActive(true);
                actiontime_ofRocket = 5f;
            }

            // Radius raises newradius for 8 s.
            if (@global.curtypeofrocket.Equals(@global.RocketType.Radius))
            {
                newradius = true;
                actiontime_ofRocket = 8f;
            }


            // The deadline uses the duration chosen above, so btnSkill_ofRocket_Update's fill
            // ratio matches it.
            skill_ofRocket_rtime = Time.unscaledTime + actiontime_ofRocket;

            if (!@global.gamestarted)
            {
                @global.gamestarted = true;
                @global.currentLevel.Start();
            }
        }
    }

    /// <summary>
    /// Counts and the one-time empty animation apply to all special rockets. Button dimming and
    /// enabling by anchor are done only for Sniper and Radius, so Reflection keeps its styling.
    /// </summary>
    public void btnSkill_ofRocket_Update()
    {
        if (this.redraw_button_ofRocket)
        {
            if (balance_ofRocket <= 0 && !this.hide_button_ofRocket)
            {
                skillofRocket.transform.FindChild("count").GetComponent<Text>().text = "0";
                this.hide_button_ofRocket = true;
                this.skillofRocket.GetComponent<Animation>().Play();
            }
            if (balance_ofRocket < 10)
            {
                skillofRocket.transform.FindChild("count").GetComponent<Text>().text = balance_ofRocket.ToString();
            }
            else
            {
                skillofRocket.transform.FindChild("count").GetComponent<Text>().text = "9+";
            }

            if (@global.curtypeofrocket.Equals(@global.RocketType.Sniper) || @global.curtypeofrocket.Equals(@global.RocketType.Radius)) 
            {
                if (this.anchor == null || this.hide_button_ofRocket)
                {
                    skillofRocket.GetComponent<Button>().enabled = false;
                    skillofRocket.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.3f);
                    if (@global.curtypeofrocket.Equals(@global.RocketType.Sniper))
                    {
                        skillofRocket.transform.FindChild("ofrocket_sniper").GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.3f);
                    }
                    if (@global.curtypeofrocket.Equals(@global.RocketType.Radius))
                    {
                        skillofRocket.transform.FindChild("ofrocket_radius").GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.3f);
                    }
                    skillofRocket.transform.FindChild("count").GetComponent<Text>().color = new Color(1f, 1f, 1f, 0.25f);

                }
                else
                {
                    skillofRocket.GetComponent<Button>().enabled = true;
                    skillofRocket.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
                    if (@global.curtypeofrocket.Equals(@global.RocketType.Sniper))
                    {
                        skillofRocket.transform.FindChild("ofrocket_sniper").GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
                    }
                    if (@global.curtypeofrocket.Equals(@global.RocketType.Radius))
                    {
                        skillofRocket.transform.FindChild("ofrocket_radius").GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
                    }
                    skillofRocket.transform.FindChild("count").GetComponent<Text>().color = new Color(1f, 1f, 1f, 0.8f);
                }
            }
            this.redraw_button_ofRocket = false;
        }


        if (skill_ofRocket_rtime <= 0f)
        {
            return;
        }

        // The fill scales by this activation's duration. For example, a Radius use (8 s) with 2 s
        // left gives 25 and a fill of 0.25.
        float rtime = skill_ofRocket_rtime - Time.unscaledTime;
        if (rtime <= 0f)
        {
            this.skill_ofRocket_bg.fillAmount = 0f;
            this.skill_ofRocket_rtime = 0f;
            return;
        }
        float percent = rtime * 100f / actiontime_ofRocket;
        this.skill_ofRocket_bg.fillAmount = (percent / 100);
    }
}
