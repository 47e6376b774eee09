/*
 * Runs a level-select screen: season panels sit side by side and scroll sideways by drag or swipe,
 * and a window lets the player pick a rocket type. Start reads the saved rocket choice and sets up
 * the toggles, lays the panels out around the active season, totals scores across worlds and
 * levels, and reports a leaderboard score. Update handles Escape, drags the active panel while
 * setPnlPosition keeps its neighbours in place, slides it back to the origin on release, and loads
 * a level when a tap hits a selector. The wndselectrocket flag is set when the window opens and
 * cleared when it closes, and it stops all scrolling input meanwhile.
 */
using System;
using UnityEngine;
using System.Linq;
using Soomla;
using Soomla.Store;
using Soomla.Levelup;
using UnityEngine.UI;

public class sellvlcam : MonoBehaviour
{
/// <summary>
/// Component found on the object named "global" in Awake, so it is ready before Start; every method
/// reads shared settings, sounds and saved values through it.
/// </summary>
private global @global;

/// <summary>
/// True while the rocket window is open; Update returns right after its Escape check, so panels
/// cannot be dragged behind the window.
/// </summary>
private bool wndselectrocket;

	private GameObject gui_settings;
	private ToggleGroup tglgrp_settings;

	/// <summary>
	/// Panels in left-to-right order; only seasons[active_season] follows the pointer or rests at
	/// the origin, and the others are placed relative to it.
	/// </summary>
	public GameObject[] seasons;
	private Vector3 pos = Vector3.zero;
	public int active_season = 3;
	/// <summary>
	/// Largest drag, in world units, allowed past the first or last panel; Update clamps deltax to
	/// plus or minus this.
	/// </summary>
	private float limitation = 2f;
	private bool moved = false;
	public Text ggg;
	/// <summary>
	/// deltax is startx minus the current pointer x, so it is positive when dragging left;
	/// objectstartx is the active panel's x at press.
	/// </summary>
	private float startx, starty, deltax, objectstartx;
	private float touchtime;
	/// <summary>
	/// Set in Start to twice the world x of the top-right screen corner, which equals the visible
	/// width when the camera is centred on x = 0.
	/// </summary>
	private float wc_swidth;
	private float xmargin = .2f;
	private Vector3 nullAnchor;

	public string spritesheets=string.Empty;

	/// <summary>
	/// Places neighbours one spacing (wc_swidth + xmargin) apart, walking outward from pnlindex and
	/// copying y and z; e.g. with width 10, panel index-1 goes to x - 10.2 and index-2 to x - 20.4.
	/// </summary>
	private void setPnlPosition(int pnlindex, bool left=true)
	{
		if (left)
		{
			if (pnlindex > 0)
			{
				seasons[pnlindex-1].transform.position = new Vector3(seasons[pnlindex].transform.position.x - (wc_swidth + xmargin), seasons[pnlindex].transform.position.y, seasons[pnlindex].transform.position.z);
				// Recursion stops once panel 0 is placed, and on the right side once the last
				// panel is placed.
				if (pnlindex-1 > 0) setPnlPosition(pnlindex-1, true);
			}
		}
		else
		{
			if (pnlindex < seasons.Length - 1)
			{
				seasons[pnlindex + 1].transform.position = new Vector3(seasons[pnlindex].transform.position.x + (wc_swidth + xmargin), seasons[pnlindex].transform.position.y, seasons[pnlindex].transform.position.z);
				if (pnlindex+1 < seasons.Length - 1)  setPnlPosition(pnlindex+1, false);
			}
		}
	}

	void Awake()
	{
		@global = GameObject.Find("global").GetComponent<global>();
		@global.fixQuality(spritesheets);
	}

	// Use this for initialization
	void Start () {
		@global.currentScreen = @global.gScreen.SelLvl;
			
		// banners
		@global.Banner();

		gui_settings =GameObject.Find ("wndSettings");
		tglgrp_settings = GameObject.Find ("tglgrp_rockets").GetComponent<ToggleGroup> ();

		// Saved by tglRocket_Changed under this key and compared with the enum names; a non-empty
		// value that matches no name leaves all four toggles off and curtypeofrocket unchanged.
		string crr=@global.readAESvalue("currockettype");
		if (!crr.Equals (string.Empty)) {
			if(crr.Equals(global.RocketType.Standart.ToString())){
				GameObject.Find ("tgl_rocket_standart").GetComponent<Toggle> ().isOn = true;
				@global.curtypeofrocket=global.RocketType.Standart;
			}
			else{
				GameObject.Find ("tgl_rocket_standart").GetComponent<Toggle> ().isOn = false;
			}
			if(crr.Equals(global.RocketType.Reflection.ToString())){
				GameObject.Find ("tgl_rocket_reflection").GetComponent<Toggle> ().isOn = true;
				@global.curtypeofrocket=global.RocketType.Reflection;
			}
			else{
				GameObject.Find ("tgl_rocket_reflection").GetComponent<Toggle> ().isOn = false;
			}
			if(crr.Equals(global.RocketType.Radius.ToString())){
				GameObject.Find ("tgl_rocket_radius").GetComponent<Toggle> ().isOn = true;
				@global.curtypeofrocket=global.RocketType.Radius;
			}
			else{
				GameObject.Find ("tgl_rocket_radius").GetComponent<Toggle> ().isOn = false;
			}
			if(crr.Equals(global.RocketType.Sniper.ToString())){
				GameObject.Find ("tgl_rocket_sniper").GetComponent<Toggle> ().isOn = true;
				@global.curtypeofrocket=global.RocketType.Sniper;
			}
			else{
				GameObject.Find ("tgl_rocket_sniper").GetComponent<Toggle> ().isOn = false;
			}
		} 
		else {
			@global.curtypeofrocket=global.RocketType.Standart;
			GameObject.Find ("tgl_rocket_standart").GetComponent<Toggle> ().isOn = true;
			GameObject.Find ("tgl_rocket_reflection").GetComponent<Toggle> ().isOn = false;
			GameObject.Find ("tgl_rocket_radius").GetComponent<Toggle> ().isOn = false;
			GameObject.Find ("tgl_rocket_sniper").GetComponent<Toggle> ().isOn = false;
		}

		// Rockets with a count of zero or less get a toggle that cannot be clicked; Standart is
		// never disabled here.
		if (@global.countof_rocket_reflection <= 0) {
			GameObject.Find ("tgl_rocket_reflection").GetComponent<Toggle> ().interactable = false;
		}
		if (@global.countof_rocket_radius <= 0) {
			GameObject.Find ("tgl_rocket_radius").GetComponent<Toggle> ().interactable = false;
		}
		if (@global.countof_rocket_sniper <= 0) {
			GameObject.Find ("tgl_rocket_sniper").GetComponent<Toggle> ().interactable = false;
		}

		// Listeners are added after the initial isOn values are set, so that setup does not
		// trigger tglRocket_Changed.
		GameObject.Find ("tgl_rocket_standart").GetComponent<Toggle> ().onValueChanged.AddListener (tglRocket_Changed);
		GameObject.Find ("tgl_rocket_reflection").GetComponent<Toggle> ().onValueChanged.AddListener (tglRocket_Changed);
		GameObject.Find ("tgl_rocket_radius").GetComponent<Toggle> ().onValueChanged.AddListener (tglRocket_Changed);
		GameObject.Find ("tgl_rocket_sniper").GetComponent<Toggle> ().onValueChanged.AddListener (tglRocket_Changed);

		GameObject.Find ("wndSetting_exit").GetComponent<Button>().onClick.AddListener (btnCloseWnd);

		// Localized labels are matched by object name across every Text in the scene.
		Text[] list = FindObjectsOfType<Text>();
		foreach (Text ss in list) {
			if (ss.name.Equals ("lable_rocket_standart")) {
				ss.text = @global.lang_rocket_name_standart;
			}
			if (ss.name.Equals ("lable_rocket_reflection")) {
				ss.text = @global.lang_rocket_name_reflection;
			}
			if (ss.name.Equals ("lable_rocket_radius")) {
				ss.text = @global.lang_rocket_name_radius;
			}
			if (ss.name.Equals ("lable_rocket_sniper")) {
				ss.text = @global.lang_rocket_name_sniper;
			}

			if (ss.name.Equals ("wndSetting_caption")) {
				ss.text = @global.lang_rocket_select;
			}
		}

		// Hidden only after the lookups above, because GameObject.Find returns only active
		// objects.
		gui_settings.SetActive (false);

		if (!SoomlaStore.Initialized) {
			SoomlaStore.Initialize(@global.TTLG_SA);
		}

		GameObject.Find("gamecurrency").GetComponent<Text>().text = @global.countof_currency.ToString();

		// The assignment inside the test stores the found object on global and hides it; a missing
		// object converts to false.
		if((@global.onemsgtemplate=GameObject.Find("onemsgtemplate"))){
			@global.onemsgtemplate.SetActive(false);
		}

		Text label_version = GameObject.Find ("version").GetComponent<Text> ();
		if (@global.isalpha) {
			label_version.text = "v "+Application.version+" <color=#FFC900B9>beta</color>";
		}
		else{
			label_version.text = "v "+Application.version;
		}

		// A negative stored value keeps the inspector default.
		if (@global.activeseason>=0) {
			active_season = @global.activeseason;
		}

		Vector3 worldpos = Camera.main.ScreenToWorldPoint (new Vector3(Screen.width, Screen.height, 0));
		wc_swidth = worldpos.x * 2;

		nullAnchor = new Vector3 (0, 0, 0);

		// Flattens every panel to y = 0 before the active one is anchored and its neighbours are
		// laid out around it.
		for (int i = 0; i < seasons.Length; i++) {
			seasons [i].transform.position = new Vector3 (seasons [i].transform.position.x, 0, seasons [i].transform.position.z);
		}
		if(active_season<seasons.Length){
			seasons [active_season].transform.position = nullAnchor;
			setPnlPosition(active_season, true);
			setPnlPosition(active_season, false);
		}
		Button[] buttons = FindObjectsOfType<Button>();
		foreach(Button button in buttons){
			switch (button.name) {
			case "menu":
				button.onClick.AddListener (btnMenu_Click);
				break;
			default:
				break;
			}
		}
			
		// Each level adds 3 to allrockets, and its third score adds to curgamerocket, but only for
		// worlds with no gate or an open gate; e.g. an open world of 14 levels whose third scores
		// sum to 20 adds 20 out of 42. A closed gate gets Open() called, and its world is left out
		// of this count.
		long totalgame = 0;
		int curgamerocket = 0;

		int allrockets=0;
		foreach (World ss in @global.mainWorld.InnerWorldsList) {
			double slevel = 0;
			foreach (Level sl in ss.InnerWorldsList) {
				// Scores are taken by position, so each level must hold at least three score
				// values.
				if (sl.Scores.Values.ElementAt (0).Record > 0) totalgame = totalgame + (long)sl.Scores.Values.ElementAt (0).Record;
				if (sl.Scores.Values.ElementAt (2).Record > 0)  slevel = slevel + sl.Scores.Values.ElementAt (2).Record;
			}

			if (ss.Gate == null) {
				allrockets=allrockets+(ss.InnerWorldsList.Count()*3);
				curgamerocket=curgamerocket+ (int)slevel;
			}
			else {
				if (ss.Gate.IsOpen()) {
					allrockets=allrockets+(ss.InnerWorldsList.Count()*3);
					curgamerocket=curgamerocket+ (int)slevel;
				}
				else {
					ss.Gate.Open();
				}
			}
			// The world's first score receives the total of its levels' third scores before
			// ResetScores(true) is called.
			ss.SetScoreValue(ss.Scores.Values.ElementAt(0).ID, slevel);
			ss.ResetScores(true);

			// A world is marked completed when its last inner level is completed.
			if(ss.InnerWorldsList.LastOrDefault().IsCompleted()) ss.SetCompleted(true);
		}

		GameObject.Find ("rocketcount").GetComponent<Text> ().text = "<color=#FFD800DC>" + curgamerocket + "</color>/" + allrockets;

		// Reports the sum of every level's first-score record, only for an authenticated user and
		// when special is false.
		if ((Social.localUser != null) && @global.special==false) if (Social.localUser.authenticated) Social.ReportScore (totalgame, GPGC.leaderboard_score,@global.callback); 

		Resources.UnloadUnusedAssets ();
		System.GC.Collect ();
	}

	public void btSettings_Click ()
	{
		if (@global.sfx) {
			@global.AS_sfxs.clip = @global.sfxsclick;
			@global.AS_sfxs.Play ();
		}
		gui_settings.SetActive (true);
		wndselectrocket = true;

	}

	/// <summary>
	/// Reads the group's active toggle instead of val; the early returns make repeated callbacks
	/// for the same choice skip the message and the save.
	/// </summary>
	public void tglRocket_Changed (bool val)
	{
		Toggle selectedtgl = tglgrp_settings.ActiveToggles ().FirstOrDefault ();
		if (selectedtgl.name.Equals ("tgl_rocket_standart")) {
			if (@global.curtypeofrocket == global.RocketType.Standart)
				return;
			else
				@global.curtypeofrocket = global.RocketType.Standart;
		}
		if (selectedtgl.name.Equals ("tgl_rocket_reflection")) {
			if (@global.curtypeofrocket == global.RocketType.Reflection)
				return;
			else
				@global.curtypeofrocket = global.RocketType.Reflection;
		}
		if (selectedtgl.name.Equals ("tgl_rocket_radius")) {
			if (@global.curtypeofrocket == global.RocketType.Radius)
				return;
			else
				@global.curtypeofrocket = global.RocketType.Radius;
		}
		if (selectedtgl.name.Equals ("tgl_rocket_sniper")) {
			if (@global.curtypeofrocket == global.RocketType.Sniper)
				return;
			else
				@global.curtypeofrocket = global.RocketType.Sniper;
		}

		// Reached only when the choice changed: the window closes, a message confirms the choice,
		// and it is saved for Start to restore.
		gui_settings.SetActive (false);

		if (@global.curtypeofrocket == global.RocketType.Standart)
			@global.AddMSG (string.Format (@global.lang_rocket_selected, @global.lang_rocket_name_standart));
		if (@global.curtypeofrocket == global.RocketType.Reflection)
			@global.AddMSG (string.Format (@global.lang_rocket_selected, @global.lang_rocket_name_reflection));
		if (@global.curtypeofrocket == global.RocketType.Radius)
			@global.AddMSG (string.Format (@global.lang_rocket_selected, @global.lang_rocket_name_radius));
		if (@global.curtypeofrocket == global.RocketType.Sniper)
			@global.AddMSG (string.Format (@global.lang_rocket_selected, @global.lang_rocket_name_sniper));

		@global.writeAESvalue ("currockettype", @global.curtypeofrocket.ToString());
		wndselectrocket = false;
	}

	public void btnMenu_Click () {
		if(@global.sfx){
			@global.AS_sfxs.clip=@global.sfxsclick;
			@global.AS_sfxs.Play();
		}
		Application.LoadLevel ("menu");
	}

	public void btnShop_Click () {
		if(@global.sfx){
			@global.AS_sfxs.clip=@global.sfxsclick;
			@global.AS_sfxs.Play();
		}
		Application.LoadLevel ("store");
	}

	/// <summary>
	/// Shared by the window's exit button and by Escape in Update.
	/// </summary>
	public void btnCloseWnd () {
		gui_settings.SetActive (false);
		wndselectrocket = false;
	}


	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if(wndselectrocket)	
				btnCloseWnd ();
			else
				Application.LoadLevel ("menu");
		}

		if (wndselectrocket) return;

		// Records the press point and the panel's x; the drag block further down computes deltax
		// in this same frame.
		if (Input.GetMouseButtonDown(0))
		{
			startx = Camera.main.ScreenToWorldPoint (Input.mousePosition).x;
			starty = Camera.main.ScreenToWorldPoint (Input.mousePosition).y;

			objectstartx = seasons [active_season].transform.position.x;
			moved = true;
			touchtime = Time.time;
		}
		if (Input.GetMouseButtonUp(0))
		{
			// A release within 0.2 world units of the press counts as a tap; the zero-direction
			// raycast hits the collider under the pointer. With 14 levels per season, season 2
			// level 3 loads "level_17".
			if (Vector2.Distance (new Vector2 (startx, starty), new Vector2 (Camera.main.ScreenToWorldPoint (Input.mousePosition).x,  Camera.main.ScreenToWorldPoint (Input.mousePosition).y)) <= .2f) {
				
				RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
				
				if (hit.collider!=null && hit.collider.gameObject.tag == "lvlselector")
				{
					lvlselector selector=hit.collider.gameObject.GetComponent<lvlselector>();
					Application.LoadLevel ("level_" + ((selector.season - 1) * 14 + selector.level).ToString());
				}
			}
				

			// A quick swipe (0.3 s or less) needs |deltax| of at least 2.5, a slower drag at least
			// 3; positive deltax moves to the next season, clamped to valid indexes.
			if(Time.time-touchtime<=.3f){
				
				if(Mathf.Abs(deltax)>=2.5f){
					if(deltax>0){
						if (active_season < seasons.Length - 1) {
							active_season += 1;
						}
					}
					else{
						if(active_season>0){
							active_season-=1;
						}
					}
				}
				
			}
			else{
				if(deltax<=-3){
					if(active_season>0){
						active_season-=1;
					}
				}
				
				if(deltax>=3){
					if(active_season<seasons.Length-1){
						active_season+=1;
					}
				}
			}
			
			// Stored on global so Start can restore it on the next visit.
			@global.activeseason = active_season;
			moved=false;
		}
		
		// Panel follows the pointer; at either end the overdrag is clamped and startx is shifted,
		// so reversing responds at once. E.g. on panel 0, dragging right by 5 gives deltax -5,
		// which is clamped to -2, so the panel sits 2 units right of objectstartx.
		if (moved) {
			deltax=startx-Camera.main.ScreenToWorldPoint (Input.mousePosition).x;
			
			if(active_season<=0&&deltax<(-1*limitation)){
				deltax=-1*limitation;
				startx=Camera.main.ScreenToWorldPoint (Input.mousePosition).x-limitation;
			}
			if(active_season>=seasons.Length-1&&deltax>limitation){
				deltax=limitation;
				startx=Camera.main.ScreenToWorldPoint (Input.mousePosition).x+limitation;
			}
			
			pos.Set (objectstartx - deltax, seasons [active_season].transform.position.y, seasons [active_season].transform.position.z);
			seasons [active_season].transform.position = pos;

			setPnlPosition(active_season, true);
			setPnlPosition(active_season, false);

		}
			
		// After release the active panel slides to the origin at 30 units per second until within
		// 0.05; after a season change this brings the new panel in from one spacing away.
		if (!moved) if (Vector3.Distance(seasons [active_season].transform.position, Vector3.zero) > .05f) {

			seasons [active_season].transform.position = Vector3.MoveTowards(seasons [active_season].transform.position, nullAnchor, 30 * Time.deltaTime);

			setPnlPosition(active_season, true);
			setPnlPosition(active_season, false);
		}
	}
}
