/*
 * Drives the game-scene camera and the level setup around it. Awake takes the global and gameloop
 * objects, so both are ready for Start. Start picks the current level and hides diamond ores when
 * they are unavailable. It localises and arranges the first two levels' help panels, copies the
 * level limits into global and places the camera at the global start pose. Update zooms in until
 * the game starts, then follows the gameloop's anchor, or the rocket when there is none. It zooms
 * by comparing the visible width with the anchor's collider radius. Button handlers close the rate
 * window and the help panels.
 */
using UnityEngine;
using Soomla.Levelup;
using System.Collections.Generic;
using System;
using UnityEngine.UI;

using VoxelBusters.NativePlugins;

public class maincam : MonoBehaviour {
    private global global;
    private gameloop gameloop;
    private Vector3 tv = new Vector3();
    /// <summary>
    /// Point the camera eases towards in Update; velocity holds the SmoothDamp state for that
    /// motion.
    /// </summary>
    private Vector2 camtarget = new Vector2();
    private Vector2 velocity = new Vector2();
    /// <summary>
    /// One SmoothDamp velocity is shared by every zoom call, so a change of zoom target keeps the
    /// current rate of change.
    /// </summary>
    private float camszvelocity = 0;

    public int season = 1;
    public int level = 1;
    [HideInInspector]
    public int curscore = 0;
    [HideInInspector]
    public List<int> ores;

    [Range(1, 8)]
    public float camZoomIn = 3.5f;
    [Range(1, 8)]
    public float camZoomOut = 8f;

    [HideInInspector]
    public bool paused = false;

    /// <summary>
    /// Level limits copied into global in Start.
    /// </summary>
    public float lvlendtime = 10000;
    public float lvlendtime_withores = 10000;
    public float lvltaps = 10;
    public float lvltaps_withores = 10;

    /// <summary>
    /// Time.time at Start; btnHelpEndAndGo ignores taps in the first second after it.
    /// </summary>
    private float helpendtime = 0f;
    public string spritesheets = string.Empty;
    private GameObject taptogotext;

    private Vector3 csz;
    private Vector3 swidthvec;
    /// <summary>
    /// colrad caches the collider radius of tmpanchor and is refreshed only when the gameloop's
    /// anchor changes.
    /// </summary>
    private float colrad = 0;
    private Transform tmpanchor;

    void Awake() {
        this.global = GameObject.Find("global").GetComponent<global>();
        this.gameloop = GameObject.Find("gameloop").GetComponent<gameloop>();

        this.global.fixQuality(this.spritesheets);
    }

	
	void Start () {
        this.global.currentScreen = global.gScreen.Game;
        
        this.global.Banner();
        // The template is stored before it is deactivated, because GameObject.Find returns only
        // active objects and could not find it afterwards.
        this.global.onemsgtemplate = GameObject.Find("onemsgtemplate");
        GameObject.Find("onemsgtemplate").SetActive(false);

        // The inspector season and level are used only when no level is set yet, for example
        // season 1 level 1 reads index 0 twice.
        if (this.global.currentLevel == null) {
            this.global.currentLevel = (Level)this.global.mainWorld.GetInnerWorldAt(this.season - 1).GetInnerWorldAt(this.level - 1);
        }
        // Outside debug mode, ores are hidden when no loops are left or when their unlock time in
        // milliseconds is still ahead. When no level entry matches, they stay shown.
        if (this.global.isdebug == false) {
            global.ttlg_level tmpgitem = this.global.listoflevels.Find(
                        delegate (global.ttlg_level obj) {
                            return obj.level_id.Equals(this.global.currentLevel.ID);
                        }
                        );
            if (tmpgitem != null) {
                if (tmpgitem.loopforendore <= 0 || tmpgitem.timetounblockore > DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond) {
                    GameObject[] g1 = GameObject.FindGameObjectsWithTag("pointore");
                    foreach (GameObject g in g1) {
                        g.SetActive(false);
                    }
                }
            }
        }

        // GameObject.Find returns null for a missing label, and GetComponent on that throws. The
        // catch logs the error, and the later labels in this block stay unset.
        if (this.level == 1 || this.level == 2) {
            if (this.season == 1) {
                try {
                    GameObject.Find("lblGameDesc").GetComponent<Text>().text = this.global.lang_hlp_gamedesc;
                    GameObject.Find("lblOptimal").GetComponent<Text>().text = this.global.lang_hlp_optimal;
                    GameObject.Find("lblDOre").GetComponent<Text>().text = this.global.lang_hlp_doredesc;
                    GameObject.Find("lblShoping").GetComponent<Text>().text = this.global.lang_hlp_shoping;
                    GameObject.Find("lblRenewable").GetComponent<Text>().text = this.global.lang_hlp_renewable;
                    GameObject.Find("lblGo").GetComponent<Text>().text = this.global.lang_hlp_go;
                    GameObject.Find("taptogotext").GetComponent<Text>().text = this.global.lang_hlp_taptogo;
                } catch (Exception e) {
                    Debug.Log(e.Message);
                }
            }
        }

        // Season 1 level 1 shows only its own panel, and only while level1help is set. The
        // tap-to-go text stays hidden until btnHelpEndAndGo; level 2 mirrors this with helppnl2.
        if (this.level == 1 && this.season == 1) {            
            if (GameObject.Find("taptogotext")) {
                this.taptogotext = GameObject.Find("taptogotext");                
                this.taptogotext.SetActive(false);
            }

            if (!this.global.level1help) {
                GameObject.Find("helppnl1").SetActive(false);
            }
            GameObject.Find("helppnl2").SetActive(false);
        }
        if (this.level == 2 && this.season == 1) {
            if (GameObject.Find("taptogotext")) {
                this.taptogotext = GameObject.Find("taptogotext");
                this.taptogotext.SetActive(false);
            }

            if (!this.global.level2help) {
                GameObject.Find("helppnl2").SetActive(false);
            }
            GameObject.Find("helppnl1").SetActive(false);
        }

        


        // An interstitial is cached on every seventh game over, for example at 7 and 14 but not at
        // 0.
        if (this.global.gameover_counts > 0 && this.global.gameover_counts % 7 == 0) {
            this.global.cacheInterstitial();
        }

        this.ores.Clear();
        this.global.lvlendtime = this.lvlendtime;
        this.global.lvlendtime_withores = this.lvlendtime_withores;
        this.global.lvltaps = this.lvltaps;
        this.global.lvltaps_withores = this.lvltaps_withores;

        
        this.global.setMusic(3);

        
        // The camera keeps z at -10, and camtarget starts at this point so Update does not move
        // the camera until a new target is set.
        transform.eulerAngles = new Vector3(0, 0, this.global.cam_startangle);
        transform.position = new Vector3(this.global.cam_startposition.x, this.global.cam_startposition.y, -10);

        this.camtarget = transform.position;

        // FindGameObjectsWithTag returns only active objects, so ores hidden above are not
        // counted.
        this.global.starscount = GameObject.FindGameObjectsWithTag("pointstar").Length;
        this.global.orescount = GameObject.FindGameObjectsWithTag("pointore").Length;

        // Starting at camZoomOut lets the pre-start zoom in Update ease in to camZoomIn.
        Camera.main.orthographicSize = this.camZoomOut;

        this.helpendtime = Time.time;
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }
	
	// Update is called once per frame
	void Update () {
        // After game over nothing moves, not even the position easing at the end.
        if (this.global.gameover == true) { return; }
        
        if (this.global.gamestarted == false) {
            if (Camera.main.orthographicSize != this.camZoomIn) {
                Camera.main.orthographicSize = Mathf.SmoothDamp(Camera.main.orthographicSize, this.camZoomIn, ref this.camszvelocity, 1.25f);
            }
        } else {

            // The first started frame on level 1 or 2 clears the matching help flag and hides the
            // tap-to-go text. The check looks at the level alone, not at the season.
            if ((level == 1 && this.global.level1help) == true) {
                if (this.taptogotext && this.taptogotext.activeSelf) {
                    taptogotext.SetActive(false);
                }
                this.global.level1help = false;
            }
            if ((level == 2 && this.global.level2help) == true) {
                if (this.taptogotext && this.taptogotext.activeSelf) {                    
                    taptogotext.SetActive(false);
                }
                this.global.level2help = false;
            }

            if (this.gameloop.anchor != null) {
                camtarget.Set(this.gameloop.anchor.transform.position.x, this.gameloop.anchor.transform.position.y);
                swidthvec.Set(Screen.width, 0, 0);

                // a is the visible width in world units, the world distance between the screen's
                // left and right edges.
                csz = Camera.main.ScreenToWorldPoint(swidthvec) - Camera.main.ScreenToWorldPoint(Vector3.zero);
                float a = Mathf.Abs(csz.x);

                // The radius is read again only when the anchor's instance ID differs from the
                // cached one.
                if (tmpanchor != null) {
                    if (this.gameloop.anchor.GetInstanceID() != tmpanchor.GetInstanceID()) {
                        colrad = this.gameloop.anchor.GetComponent<CircleCollider2D>().radius;
                        tmpanchor = this.gameloop.anchor;
                    }
                } else {
                    tmpanchor = this.gameloop.anchor;
                    colrad = this.gameloop.anchor.GetComponent<CircleCollider2D>().radius;
                }

                // Four times the anchor's radius sets the wanted width, with a 0.1 dead band. For
                // radius 1, a width under 3.9 zooms out, a width over 4.1 zooms in, and a width in
                // between leaves the size unchanged, so the zoom does not swing around one value.
                if (a < (colrad * 4 - .1f)) {
                    Camera.main.orthographicSize = Mathf.SmoothDamp(Camera.main.orthographicSize, this.camZoomOut, ref this.camszvelocity, 0.85f);
                }
                if (a > (colrad * 4 + 0.1f)) {
                    Camera.main.orthographicSize = Mathf.SmoothDamp(Camera.main.orthographicSize, this.camZoomIn, ref this.camszvelocity, 0.85f);
                }
            } else {
                // Without an anchor the camera tracks the rocket and eases out to the wide view.
                camtarget.Set(this.gameloop.rocket.position.x, this.gameloop.rocket.position.y);

                Camera.main.orthographicSize = Mathf.SmoothDamp(Camera.main.orthographicSize, this.camZoomOut, ref this.camszvelocity, 0.85f);
            }
        }
        // The Vector2 result has z 0 when stored as a Vector3, so z is set back to -10.
        if (camtarget != (Vector2)transform.position) {
            Vector3 np = Vector2.SmoothDamp(transform.position, camtarget, ref velocity, 0.45f);
            np.Set(np.x, np.y, -10);
            transform.position = np;
        }
    }

    /// <summary>
    /// All three rate buttons hide the window, clear showratewindow and return to the Win screen.
    /// Only No and Now store a choice under ratewindow through writeAESvalue.
    /// </summary>
    public void btnRateLater_Click() {
        this.global.showratewindow = false;
        this.global.gui_rate.SetActive(false);
        this.global.currentScreen = global.gScreen.Win;
    }

    public void btnRateNo_Click() {

        this.global.showratewindow = false;
        this.global.writeAESvalue("ratewindow", "norate");
        this.global.gui_rate.SetActive(false);
        this.global.currentScreen = global.gScreen.Win;
    }

    public void btnRateNow_Click() {        
        // Opens the store page for the identifier in the native plugin settings before closing the
        // window.
        NPBinding.Utility.OpenStoreLink(NPSettings.Application.StoreIdentifier);
        
        this.global.showratewindow = false;
        this.global.writeAESvalue("ratewindow", "rate");
        this.global.gui_rate.SetActive(false);
        this.global.currentScreen = global.gScreen.Win;    
    }


    /// <summary>
    /// Taps within one second of Start are ignored; after that the panel for level 1 or 2 is hidden
    /// and the tap-to-go text shown. For example, with Start at 12.0 s, a tap at 12.8 s does
    /// nothing.
    /// </summary>
    public void btnHelpEndAndGo() {
        if (this.helpendtime + 1 < Time.time) {
            if (level == 1) {
                GameObject.Find("helppnl1").SetActive(false);
            }
            if (level == 2) {
                GameObject.Find("helppnl2").SetActive(false);
            }
            if (this.taptogotext) {
                this.taptogotext.SetActive(true);
            }
        }
    } 
}
