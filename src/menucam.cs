/*
 * Runs the main menu scene. Start finds the shared global object, fills in the version and
 * language captions, offers a daily gift and sets how the sound buttons look. Update then checks
 * global's flags every frame. The music and sound buttons only flip flags on global; Update
 * compares them with lastmusicstate and lastsfxstate to restyle the buttons and post a message.
 * Settings are saved through global.writeAESvalue before the level select loads and on quit. Other
 * buttons open leaderboards, achievements, rating and sharing, and score and achievement reports
 * are skipped whenever global.special is set.
 */
using UnityEngine;
using VoxelBusters.NativePlugins;
using VoxelBusters.NativePlugins.Sharing;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Linq;
using Soomla.Store;
using Soomla.Levelup;
using Soomla.Profile;

public class menucam : MonoBehaviour {
	private global global;
	private Vector3 rotaxis;
	public GameObject rocket;
	/// <summary>
	/// Passed unchanged to global.fixQuality in Start.
	/// </summary>
	public string spritesheets = string.Empty;
	public Transform rocket_anchor;
	public float rocket_radius = 1.5f;
	/// <summary>
	/// Axis that the rocket orbits rocket_anchor around; it points along +z.
	/// </summary>
	private Vector3 rotvector;
	private Vector3 newvec;
	private Quaternion nrotation;
	private Vector3 rotvec;
	private GameObject gui_gift;
	/// <summary>
	/// Time.time at which the like button's next flash step runs.
	/// </summary>
	private float liketime;
	/// <summary>
	/// Last seen values of global.music and global.sfx; Update compares against them to detect a
	/// toggle.
	/// </summary>
	private bool lastmusicstate;
	private bool lastsfxstate;
	private GameObject btnSfx;
	private GameObject btnMusic;
	private Image btnLike;
	private Color32 likeColor;
	/// <summary>
	/// Step of the like button flash cycle: 0 and 2 tint it, 1 and the default case restore white.
	/// </summary>
	private int likeAnim;
	void Start () {
		global = GameObject.Find("global").GetComponent<global>();
		global.currentScreen = global.gScreen.Menu;
		global.Banner();
		// GameObject.Find does not return inactive objects, so the template is cached on global
		// before it is deactivated; later menu loads reuse the cached reference.
		if (!global.onemsgtemplate) {
			global.onemsgtemplate = GameObject.Find("onemsgtemplate");
			global.onemsgtemplate.SetActive(false);
		}
		if (!SoomlaStore.Initialized) {
			SoomlaStore.Initialize (global.TTLG_SA);
		}

		global.fixQuality (spritesheets);
		rotaxis = new Vector3(0, 0, 1);
		rotvector = new Vector3(0f, 0f, 0.1f);
		nrotation = new Quaternion();
		rotvec = new Vector3(0f, 0f, 0f);

		Text _txt_version = GameObject.Find ("version").GetComponent<Text> ();
		if (global.isalpha) {
			_txt_version.text = "v " + Application.version+" <color=#FFC900B9>beta</color>";
		} else {
			_txt_version.text = "v " + Application.version;
		}

		if (global.language.Equals ("RU")) {
			GameObject.Find ("capt_language").GetComponent<Text>().text="En | <color=#A3FF7FFF><b>Ru</b></color>";
		} else {
			GameObject.Find ("capt_language").GetComponent<Text>().text="<color=#A3FF7FFF><b>En</b></color> | Ru";
		}

		// Found while still active and hidden a few lines below, after its gift caption text is
		// set.
		global.gui_dlgwindow = GameObject.Find("dlgWindow");

		GameObject.Find("desc_gift").GetComponent<Text>().text = global.lang_dailygift;

		global.gui_dlgwindow.SetActive(false);
		// The stored date is a short date string: empty means a first run, so today is recorded
		// and no gift is shown; a different date shows the gift dialog; the same date shows
		// nothing.
		string _dayrun = global.readAESvalue ("firstdayrun");
		if (_dayrun.Equals(string.Empty)) {
			global.writeAESvalue("firstdayrun", System.DateTime.Now.ToShortDateString());
		} else
			if (!_dayrun.Equals(System.DateTime.Now.ToShortDateString())) {
				global.gui_dlgwindow.SetActive(true);
				// Claiming grants 10 diamond_currency_ID and saves today, so the dialog won't show
				// again until the date changes.
				global.gui_dlgwindow.GetComponentInChildren<Button>().onClick.AddListener(() => {
					StoreInventory.GiveItem("diamond_currency_ID",10);
					global.writeAESvalue("firstdayrun", System.DateTime.Now.ToShortDateString());
					global.gui_dlgwindow.SetActive(false);
				}
				);
			}

		lastmusicstate = global.music;
		lastsfxstate = global.sfx;

		global.setMusic (1);

		btnSfx = GameObject.Find ("btnSfx");
		if (global.sfx) {
			btnSfx.GetComponent<UnityEngine.UI.Image>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		} else {
			btnSfx.GetComponent<UnityEngine.UI.Image>().color = new Color(1.0f, 1.0f, 1.0f, 0.3f);
		}
		btnMusic = GameObject.Find ("btnMusic");
		if (global.music) {
			btnMusic.GetComponent<UnityEngine.UI.Image> ().color = new Color (1.0f, 1.0f, 1.0f, 1.0f);
		} else {
			btnMusic.GetComponent<UnityEngine.UI.Image> ().color = new Color (1.0f, 1.0f, 1.0f, 0.3f);
		}

		// The like button only flashes when the rate window is enabled; btnLike is looked up only
		// in that case, and Update checks the same flag before using it.
		if (global.showratewindow) {
			liketime = Time.time + 2f;
			likeColor = Color.white;
			btnLike = GameObject.Find("btnLike").GetComponent<Image>();
		}

		// Frees assets no longer referenced after the scene switch, then forces a garbage
		// collection.
		Resources.UnloadUnusedAssets ();
		System.GC.Collect();
	}
	void Update() {
		// The quit dialog matches the pressed button by its label, so lang_yes must differ from
		// lang_no.
		if (Input.GetKeyDown(KeyCode.Escape)) {
			string[] _multibtn=new string[2]{global.lang_yes,global.lang_no};
			NPBinding.UI.ShowAlertDialogWithMultipleButtons(global.lang_quitcapt,global.lang_quitdesc,_multibtn,delegate(string _buttonPressed) {
				if (_buttonPressed.Equals(global.lang_yes)){
					Application.Quit();
				}
			});
		}
		// Two short flashes 0.1 s apart, starting 2 s after Start and repeating every 30 s: g and
		// b drop to 120, leaving a red tint, then return to 255.
		if (global.showratewindow) {
			if (Time.time >= liketime) {
				switch (likeAnim) {
				case 0:
					likeColor.g = 120;
					likeColor.b= 120;
					btnLike.color = likeColor;
					liketime = Time.time + 0.1f;
					likeAnim++;
					break;
				case 1:
					likeColor.g = 255;
					likeColor.b= 255;
					btnLike.color = likeColor;
					liketime = Time.time + 0.1f;
					likeAnim++;
					break;
				case 2:
					likeColor.g = 120;
					likeColor.b= 120;
					btnLike.color = likeColor;
					liketime = Time.time + 0.1f;
					likeAnim++;
					break;
				default:
					likeColor.g = 255;
					likeColor.b= 255;
					btnLike.color = likeColor;
					liketime = Time.time + 30f;
					likeAnim = 0;
					break;
				}
			}
		}
		// Runs once per toggle however the flag changed, so the button alpha (1 on, 0.3 off) and
		// the message always follow global's state.
		if (lastmusicstate!=global.music) {
			if (global.music) {
				global.setMusic(1);
				btnMusic.GetComponent<UnityEngine.UI.Image>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
				global.AddMSG(global.lang_musicon);
			} else {
				global.setMusic(-1);
				btnMusic.GetComponent<UnityEngine.UI.Image>().color = new Color(1.0f, 1.0f, 1.0f, 0.3f);
				global.AddMSG(global.lang_musicoff);
			}
			lastmusicstate=global.music;
		}
		if (lastsfxstate!=global.sfx) {
			if (global.sfx) {
				btnSfx.GetComponent<UnityEngine.UI.Image>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
				global.AddMSG(global.lang_soundon);
			} else {
				btnSfx.GetComponent<UnityEngine.UI.Image>().color = new Color(1.0f, 1.0f, 1.0f, 0.3f);
				global.AddMSG(global.lang_soundoff);
			}
			lastsfxstate=global.sfx;
		}

		// 0.1 rad/s converted to degrees: about 5.73 degrees per second of slow spin around z.
		float _angle = 0.1f * Time.deltaTime * 360f / (2f * Mathf.PI);
		transform.RotateAround(transform.position, rotaxis, _angle);

		if (rocket != null) {
			// Turns a linear speed of 0.8 units/s along a circle of rocket_radius into degrees;
			// with radius 1.5 that is 0.8/1.5 rad/s, about 30.6 degrees/s, applied as a negative
			// angle.
			float rocketAngle=0.8f * Time.deltaTime * 360f / (2f * Mathf.PI * rocket_radius);
			rocket.transform.RotateAround (rocket_anchor.position, rotvector, -1f*rocketAngle);
			newvec = rocket_anchor.position - rocket.transform.position;
			newvec.Normalize ();
			// Angle of the direction from the rocket to the anchor, rounded to 3 decimals before
			// it is used.
			float frawAngle = Mathf.Atan2 (newvec.y, newvec.x) * Mathf.Rad2Deg;
			frawAngle = (float) System.Math.Round(frawAngle,3);
			// Subtracts 270 from that angle; with the anchor straight above the rocket, atan2
			// gives 90 and the rocket's z rotation becomes -180.
			rotvec.Set (0f, 0f, frawAngle - 90f - 180f);
			nrotation.eulerAngles = rotvec;
			rocket.transform.rotation = nrotation;
		}
	}
	void FixedUpdate () {
	}
	/// <summary>
	/// Only flips the flag and plays the click; Update restyles the button and posts the message on
	/// the next frame.
	/// </summary>
	public void btnSFX_Click() {
		global.sfx = !global.sfx;
		if(global.sfx) {
			global.AS_sfxs.clip = global.sfxsclick;
			global.AS_sfxs.Play ();
		}
	}
	/// <summary>
	/// Saves both sound flags before leaving the menu, as OnApplicationQuit does.
	/// </summary>
	public void btnPlay_Click(){
		global.writeAESvalue ("sfx", global.sfx.ToString ());
		global.writeAESvalue ("music", global.music.ToString ());
		Application.LoadLevel("sellvl");
	}
	public void btnClose_Click(){
		if(global.sfx) {
			global.AS_sfxs.clip = global.sfxsclick;
			global.AS_sfxs.Play ();
		}
		Application.Quit();
	}
	public void OnApplicationQuit() {
		global.writeAESvalue ("sfx", global.sfx.ToString ());
		global.writeAESvalue ("music", global.music.ToString ());
	}
	/// <summary>
	/// Has no effect in alpha builds. Otherwise toggles the flag and starts or stops the music
	/// directly; Update then also calls setMusic and restyles the button.
	/// </summary>
	public void btnMusic_Click() {
		if (global.isalpha) {
			return;
		}
		global.music = !global.music;
		if (global.music) {
			global.startMusic();		
		} else {
			global.stopMusic();
		}
		if(global.sfx) {
			global.AS_sfxs.clip = global.sfxsclick;
			global.AS_sfxs.Play ();
		}
	}
	/// <summary>
	/// Any language other than RU switches to RU, and RU switches to EN; the choice is saved and
	/// global.UpdateLanguage is called.
	/// </summary>
	public void btnLanguage_Click() {
		if(global.sfx) {
			global.AS_sfxs.clip = global.sfxsclick;
			global.AS_sfxs.Play ();
		}
		if (global.language.Equals ("RU")) {
			global.language="EN";
			GameObject.Find ("capt_language").GetComponent<Text>().text="<color=#A3FF7FFF><b>En</b></color> | Ru";
		} else {
			global.language="RU";
			GameObject.Find ("capt_language").GetComponent<Text>().text="En | <color=#A3FF7FFF><b>Ru</b></color>";
		}
		global.writeAESvalue ("language", global.language);
		global.UpdateLanguage ();
	}
	/// <summary>
	/// When the store flag on global is set, opens a fixed web link; otherwise opens the store page
	/// named in the plugin settings.
	/// </summary>
	public void btnRateMyApp_Click(){
		if (global.amazon) {
			Application.OpenURL("http://www.amazon.com/gp/mas/dl/android?asin=YOUR_AMAZON_ASIN");
		} else {
			NPBinding.Utility.OpenStoreLink(NPSettings.Application.StoreIdentifier);			
		}
	}
	/// <summary>
	/// An authenticated user gets a score report and the leaderboard; an unauthenticated one is
	/// asked to sign in, and on success sees the leaderboard without a report.
	/// </summary>
	public void btnLeadereboard_Click() {
		Debug.Log (Social.Active.ToString ());
		if (Social.localUser != null) {
			if (Social.localUser.authenticated) {		
				double _allPoints=0;
				// Adds up the first score record of every level in every inner world, counting
				// only positive records, and reports the sum as a long.
				foreach(World _w in global.mainWorld.InnerWorldsList) {
					foreach(Level _l in _w.InnerWorldsList)
					{
						if (_l.Scores.Values.ElementAt(0).Record>0){
							_allPoints+=_l.Scores.Values.ElementAt(0).Record;
						}
					}
				}
				if (!global.special) {
				Social.ReportScore((long)_allPoints, GPGC.leaderboard_score, delegate (bool _insuccess) {
				});
				}
				Social.ShowLeaderboardUI();
			} else {
				Social.localUser.Authenticate (delegate (bool _insuccess) { 
					if (_insuccess) {
						Social.ShowLeaderboardUI();
					}				
				});
			}			
		}
	}
	/// <summary>
	/// Rebuilds achievement progress from local data: completed levels and counters saved under
	/// achievement ID plus "_offline".
	/// </summary>
	private void updateAchievments() {
		double LvlUserPoints = 0;
		//add points
		Level _l = (Level)global.mainWorld.GetInnerWorldAt (0).GetInnerWorldAt (0);
		//when first level completed
		if (_l.IsCompleted()) {
			// Each of the first two levels of the first world adds 50, so progress is 0, 50 or
			// 100.
			LvlUserPoints+=50;
		}
		_l = (Level)global.mainWorld.GetInnerWorldAt (0).GetInnerWorldAt (1);
		if (_l.IsCompleted()) {
			LvlUserPoints+=50;
		}
		if (!global.special) {
		Social.ReportProgress (GPGC.achievement_ready_to_battle, LvlUserPoints, global.callback);
		}
		// Share count, kept by btnShare_Click between 1 and 5, times 20 gives 20 to 100 percent.
		string _progress = global.readAESvalue (GPGC.achievement_social_hero+"_offline");
		if (!_progress.Equals (string.Empty)) {
			if (!global.special) {
			Social.ReportProgress (GPGC.achievement_social_hero, int.Parse (_progress) * 20, global.callback);
			}
		}
		_progress = global.readAESvalue (GPGC.achievement_perseverance_is_the_key_to_success+"_offline");
		if (!_progress.Equals (string.Empty)) {
			if (!global.special) {
			Social.ReportProgress (GPGC.achievement_perseverance_is_the_key_to_success, int.Parse (_progress) * 10, global.callback);
			}
		}
		_progress = global.readAESvalue (GPGC.achievement_thanks_mate+"_offline");
		if (!_progress.Equals (string.Empty)) {
			if (!global.special) {
			Social.ReportProgress (GPGC.achievement_thanks_mate, int.Parse (_progress) * 10, global.callback);
			}
		}
		// Any stored value at all reports full progress, whatever the number.
		_progress = global.readAESvalue (GPGC.achievement_tycoon+"_offline");
		if (!_progress.Equals (string.Empty)) {
			if (!global.special) {
			Social.ReportProgress (GPGC.achievement_tycoon, 100, global.callback);
			}
		}
	}
	/// <summary>
	/// Achievements are refreshed before the UI opens, both when already signed in and after a
	/// successful sign-in.
	/// </summary>
	public void btnAchievments_Click() {
		if (Social.localUser != null) {
			if (Social.localUser.authenticated) {		
				updateAchievments();
				Social.ShowAchievementsUI();
			} else {
				Social.localUser.Authenticate (delegate (bool _insuccess) { 
					if (_insuccess) {
						updateAchievments();						
						Social.ShowAchievementsUI();
					}				
				});
			}
		}
	}
	/// <summary>
	/// Opens the share sheet, then counts the share whatever its result; the result callbacks are
	/// empty.
	/// </summary>
	public void btnShare_Click(){
		eShareOptions[] _options = {};
		NPBinding.UI.SetPopoverPointAtLastTouchPosition();
		if (global.amazon) {
			NPBinding.Sharing.ShareURL(global.lang_share, "http://www.amazon.com/gp/mas/dl/android?p=com.fentabex.taptoletgo", _options, (eShareResult _result) => {});
		} else {
			NPBinding.Sharing.ShareURL(global.lang_share, "https://play.google.com/store/apps/details?id=com.fentabex.taptoletgo", _options, (eShareResult _result) => {});
		}
		string _shares = global.readAESvalue (GPGC.achievement_social_hero+"_offline");
		if (_shares.Equals (string.Empty)) {
			_shares = "0";
		}
		// The count is capped at 5: a stored 4 becomes 5 (100 percent), and a stored 5 becomes 6
		// and is cut back to 5.
		_shares = (int.Parse (_shares) + 1).ToString ();
		if (int.Parse (_shares) > 5) {
			_shares = "5";
		}
		if (Social.localUser != null) {
			if (Social.localUser.authenticated) {
				if (!global.special) {
					Social.ReportProgress (GPGC.achievement_social_hero, int.Parse (_shares) * 20, delegate(bool _success) {
					});
				}
			}			
		}
		// Saved even when not signed in, so updateAchievments can report it later.
		global.writeAESvalue (GPGC.achievement_social_hero+"_offline", _shares);
	}
}
