/*
 * Holds, in one persistent object, the shared play state, stored settings, localized text, store
 * balances and ad flags, and builds the level tree. Awake keeps the first instance alive across
 * scene loads and destroys any later copy. It then reads settings through the AES-wrapped
 * preference helpers, picks a language and a sprite quality suffix, and creates three audio
 * sources. Start activates the social platform, loads the per-level ore records, builds and gates
 * two 14-level seasons with Soomla LevelUp, starts the Soomla store and subscribes to its events,
 * then starts Heyzap ads. Store and score events update the counters and the showad flag, which
 * Update and the ad methods read to decide when banners appear.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Linq;
using System.Collections.Generic;
using Soomla.Store;
using Soomla.Levelup;
using Heyzap;
using Common.Cryptography;
using System;
using System.IO;
using System.Text;
using System.Xml.Serialization; 
using System.Xml;

/// <summary>
/// All state sits in public fields on one MonoBehaviour, so the instance check in Awake is what
/// keeps a single copy alive across scene loads.
/// </summary>
public class global : MonoBehaviour {
	/// <summary>
	/// When true, Awake forces music off after reading its stored value, and startMusic returns at
	/// once.
	/// </summary>
	public bool isalpha = false;
	public bool isdebug = false;

	/// <summary>
	/// Captured from Screen.orientation in Awake.
	/// </summary>
	[HideInInspector]
	public ScreenOrientation dorientation;

	[HideInInspector]
	public bool gamepause = false;
	[HideInInspector]
	public bool gameover = false;
	[HideInInspector]
	public int gameover_counts = 0;
	[HideInInspector]
	public bool gamewin = false;
	[HideInInspector]
	public float speed_slower = 1f;
	[HideInInspector]
	public float gametime;

	[HideInInspector]
	public bool gamestarted = false;
	[HideInInspector]
	public float gamescore = -1;
	[HideInInspector]
	public int activeseason = -1;

	[HideInInspector]
	public float linklineLength;
	
	[HideInInspector]
	public Vector3 borderBeginPoint = Vector3.zero;
	[HideInInspector]
	public Vector3 borderEndPoint = Vector3.zero;
	[HideInInspector]
	public bool player_startdirection_cw = false;
	[HideInInspector]
	public Vector3 player_startposition = Vector3.zero;
	[HideInInspector]
	public Vector3 player_startrotation = Vector3.zero;
	[HideInInspector]
	public Vector2 cam_startposition = Vector2.zero;
	[HideInInspector]
	public float cam_startangle;
	
	//Sounds
	[HideInInspector]
	public bool sfx = true;
	[HideInInspector]
	public bool music = true;

	[HideInInspector]
	public AudioSource AS_bgMusic;
	[HideInInspector]
	public AudioSource AS_eventMusic;
	[HideInInspector]
	public AudioSource AS_sfxs;

	[HideInInspector]
	public AudioClip fromorbit;
	[HideInInspector]
	public AudioClip totheorbit;
	[HideInInspector]
	public AudioClip explosion;
	[HideInInspector]
	public AudioClip getstar;
	[HideInInspector]
	public AudioClip getastronaut;
	[HideInInspector]
	public AudioClip sfxwin;
	[HideInInspector]
	public AudioClip sfxslap;
	[HideInInspector]
	public AudioClip sfxlvlsuccess;
	[HideInInspector]
	public AudioClip sfxsclick;

	[HideInInspector]
	public AudioClip music_loop1;
	[HideInInspector]
	public AudioClip music_loop2;
	[HideInInspector]
	public AudioClip music_loop3;

	//Game state
	public int seasonnumber = 1;
	public int levelnumber = 1;

	[HideInInspector]
	public int starscount = 0;
	[HideInInspector]
	public int orescount = 0;
	
	[HideInInspector]
	public float lvlendtime = 0.0f;
	[HideInInspector]
	public float lvlendtime_withores = 0.0f;
	
	[HideInInspector]
	public int tapcounter = 0;
	[HideInInspector]
	public float lvltaps = 0.0f;
	[HideInInspector]
	public float lvltaps_withores = 0.0f;

	//Gui
	[HideInInspector]
	public GameObject gui_pause;
	[HideInInspector]
	public GameObject gui_gameover;
	[HideInInspector]
	public GameObject gui_win;
	[HideInInspector]
	public GameObject gui_ingame;
	[HideInInspector]
	public GameObject gui_rate;
	[HideInInspector]
	public GameObject gui_dlgwindow;

	[HideInInspector]
	public bool showratewindow = true;
	[HideInInspector]
	public bool level1help = true;
	[HideInInspector]
	public bool level2help = true;
	
	//user profile stuff
	[HideInInspector]
	public int countof_noads = 0;
	[HideInInspector]
	public int countof_currency = 0;
	[HideInInspector]
	public int countof_skillTurn = 0;
	[HideInInspector]
	public int countof_skillReflection = 0;
	[HideInInspector]
	public int countof_skillSlowing = 0;

	[HideInInspector]
	public int countof_rocket_reflection = 0;
	[HideInInspector]
	public int countof_rocket_radius = 0;
	[HideInInspector]
	public int countof_rocket_sniper = 0;

	[HideInInspector]
	public TTLG_StoreAsset TTLG_SA;

	/// <summary>
	/// Passphrase for every AES call here: stored key names, stored values and the in-memory ad
	/// token. Lookups encrypt the key name with it, so a different passphrase no longer finds
	/// entries written before.
	/// </summary>
	string ps = "AES_PASSWORD_PLACEHOLDER";
	/// <summary>
	/// Encrypted in-memory token whose decoded number decides showad in Update: 0 to 49 hides ads,
	/// 50 to 100 shows them. Start, onMarketPurchase and onGoodBalanceChanged rewrite it whenever
	/// the no-ads balance is known.
	/// </summary>
	[HideInInspector]
	public string sastring = string.Empty;

	//ads
	[HideInInspector]
	public bool showad = false;
	/// <summary>
	/// Chooses the social platform in Start (GameCircle when true, Google Play Games otherwise) and
	/// the flag passed to HeyzapAds.Start.
	/// </summary>
	[HideInInspector]
	public bool amazon = false;
	/// <summary>
	/// Cleared in Start; while true, every interstitial and banner method returns early and no
	/// achievement progress is reported.
	/// </summary>
	[HideInInspector]
	public bool special = false;

	//language
	[HideInInspector]
	public string language = "EN";
	[HideInInspector]
	public string lang_success = string.Empty;
	[HideInInspector]
	public string lang_pause = string.Empty;
	[HideInInspector]
	public string lang_gameover = string.Empty;
	[HideInInspector]
	public string lang_level = string.Empty;

	[HideInInspector]
	public string lang_ratemyapp = string.Empty;
	[HideInInspector]
	public string lang_ratelater = string.Empty;
	[HideInInspector]
	public string lang_ratenow = string.Empty;
	[HideInInspector]
	public string lang_norate = string.Empty;

	[HideInInspector]
	public string lang_received = string.Empty;
	[HideInInspector]
	public string lang_spent = string.Empty;
	[HideInInspector]
	public string lang_gotskill_turn = string.Empty;
	[HideInInspector]
	public string lang_gotskill_slowing = string.Empty;
	[HideInInspector]
	public string lang_gotskill_reflection = string.Empty;
	[HideInInspector]
	public string lang_dailygift = string.Empty;

	[HideInInspector]
	public string lang_skillcapt_turn = string.Empty;
	[HideInInspector]
	public string lang_skilldesc_turn = string.Empty;
	[HideInInspector]
	public string lang_skillcapt_slowing = string.Empty;
	[HideInInspector]
	public string lang_skilldesc_slowing = string.Empty;
	[HideInInspector]
	public string lang_skillcapt_reflection = string.Empty;
	[HideInInspector]
	public string lang_skilldesc_reflection = string.Empty;
	[HideInInspector]
	public string lang_available = string.Empty;

	[HideInInspector]
	public string lang_noadcapt = string.Empty;
	[HideInInspector]
	public string lang_noaddesc = string.Empty;
	[HideInInspector]
	public string lang_rewardadcapt = string.Empty;
	[HideInInspector]
	public string lang_rewardaddesc = string.Empty;

	[HideInInspector]
	public string lang_yes = string.Empty;
	[HideInInspector]
	public string lang_no = string.Empty;
	[HideInInspector]
	public string lang_quitcapt = string.Empty;
	[HideInInspector]
	public string lang_quitdesc = string.Empty;

	[HideInInspector]
	public string lang_hlp_gamedesc = string.Empty;
	[HideInInspector]
	public string lang_hlp_optimal = string.Empty;
	[HideInInspector]
	public string lang_hlp_doredesc = string.Empty;
	[HideInInspector]
	public string lang_hlp_shoping = string.Empty;
	[HideInInspector]
	public string lang_hlp_renewable = string.Empty;
	[HideInInspector]
	public string lang_hlp_go = string.Empty;
	[HideInInspector]
	public string lang_hlp_taptogo = string.Empty;

	[HideInInspector]
	public string lang_share = string.Empty;
	[HideInInspector]
	public string lang_shareshot = string.Empty;

	[HideInInspector]
	public string lang_soundon = string.Empty;
	[HideInInspector]
	public string lang_soundoff = string.Empty;
	[HideInInspector]
	public string lang_musicon = string.Empty;
	[HideInInspector]
	public string lang_musicoff = string.Empty;
	[HideInInspector]
	public string lang_everplayon = string.Empty;
	[HideInInspector]
	public string lang_everplayoff = string.Empty;

	[HideInInspector]
	public string lang_diamonpack_50capt = string.Empty;
	[HideInInspector]
	public string lang_diamonpack_50desc = string.Empty;
	[HideInInspector]
	public string lang_diamonpack_100capt = string.Empty;
	[HideInInspector]
	public string lang_diamonpack_100desc = string.Empty;

	[HideInInspector]
	public string lang_rocket_reflectioncapt = string.Empty;
	[HideInInspector]
	public string lang_rocket_reflectiondesc = string.Empty;
	[HideInInspector]
	public string lang_rocket_radiuscapt = string.Empty;
	[HideInInspector]
	public string lang_rocket_radiusdesc = string.Empty;
	[HideInInspector]
	public string lang_rocket_snipercapt = string.Empty;
	[HideInInspector]
	public string lang_rocket_sniperdesc = string.Empty;
	[HideInInspector]
	public string lang_rocket_sniperwhere = string.Empty;
	[HideInInspector]
	public string lang_rocket = string.Empty;
	[HideInInspector]
	public string lang_rocket_select = string.Empty;
	[HideInInspector]
	public string lang_rocket_selected = string.Empty;
	[HideInInspector]
	public string lang_rocket_name_standart = string.Empty;
	[HideInInspector]
	public string lang_rocket_name_reflection = string.Empty;
	[HideInInspector]
	public string lang_rocket_name_radius = string.Empty;
	[HideInInspector]
	public string lang_rocket_name_sniper = string.Empty;

	[HideInInspector]
	public string lang_seasonunlockmsg = string.Empty;

	/// <summary>
	/// Drives banner placement. Game, Menu and WinBanner hide the banner; GameOver, Pause, SelLvl,
	/// Shop and Win are the screens on which Update re-derives showad.
	/// </summary>
	[HideInInspector]
	public gScreen currentScreen;
	[HideInInspector]
	public enum gScreen
	{
		Menu,
		SelLvl,
		Shop,
		Game,
		Pause,
		GameOver,
		Win,
		RateMyApp,
		WinBanner
	}
	/// <summary>
	/// Explicit values keep each rocket's number fixed whatever the order of the members.
	/// </summary>
	[HideInInspector]
	public enum RocketType
	{
		Standart = 0,
		Sniper = 1,
		Reflection = 2,
		Radius = 3
	}

	[HideInInspector]
	public long refviewad = 0;

	/// <summary>
	/// Seconds between banner reloads in Update; the banner listener sets it back to 60 on both
	/// "loaded" and "error".
	/// </summary>
	float refreshtime = 60;
	/// <summary>
	/// Both prefabs are loaded in Start: onemsg is cloned by AddMSG, amountadded by
	/// onCurrencyBalanceChanged while in the shop.
	/// </summary>
	private GameObject onemsg_prefab;
	private GameObject amountadded_prefab;
	private GameObject gift_prefab;

	/// <summary>
	/// Found and deactivated on the first AddMSG call; each new message copies its position and
	/// scale.
	/// </summary>
	[HideInInspector]
	public GameObject onemsgtemplate;

	//instance
	private static global instance = null;

	//det flag
	[HideInInspector]
	public bool frun = false;
	[HideInInspector]
	public RocketType curtypeofrocket = RocketType.Standart;


	public GameObject level;
	[HideInInspector]
	public bool refreshlevel = false;

	/// <summary>
	/// One record per ore-bearing level, keyed by level ID and saved as encrypted XML under
	/// "listoflevels". Start must create it before CreateInitialWorld, because AddOreToLevel
	/// searches it.
	/// </summary>
	[HideInInspector]
	public List<ttlg_level> listoflevels;
	/// <summary>
	/// Public type with public fields and an implicit parameterless constructor, which
	/// XmlSerializer needs to round-trip the list.
	/// </summary>
	[HideInInspector]
	public class ttlg_level{
		public long timetounblockore = 0;
		public string level_id = string.Empty;
		/// <summary>
		/// New records start at 10 and 0 here; records read back from XML keep their stored values
		/// instead.
		/// </summary>
		public int loopforendore = 10;
	}

	//World
	public Level currentLevel;
	public World mainWorld;
	/// <summary>
	/// Builds a root world holding two seasons of 14 levels each and returns it. Start passes the
	/// result to SoomlaLevelUp.Initialize. Reads and extends listoflevels, so that list must exist
	/// before the call.
	/// </summary>
	public World CreateInitialWorld()
	{
		
		// The same three score objects are passed as templates for the levels of both seasons.
		Score scorePoint = new Score("pointScore_ID", "PointScore", true);
		Score scoreStar = new Score("starScore_ID", "StarScore", true);
		Score scoreOre = new Score("doreScore_ID", "DiamondOreScore", true);
		
		// This local shadows the mainWorld field; Start assigns the returned value to the field.
		World mainWorld = new World("main_world",null,null,null,new List<Mission>());
		
		World worldStatic = new World("seasonStatic_ID",null,null,null,new List<Mission>());
		World worldDynamic = new World("seasonDynamic_ID",null,null,null,new List<Mission>());
		// Each season also gets its own star score, with the world ID as prefix, for example
		// "seasonStatic_ID_starScore_ID".
		worldStatic.AddScore(new Score(worldStatic.ID+"_starScore_ID", "StarScore", true));
		worldDynamic.AddScore(new Score (worldDynamic.ID+"_starScore_ID", "StarScore", true));

		// Creates levels at inner indices 0 to 13.
		worldStatic.BatchAddLevelsWithTemplates(14,null,new List<Score>(){scorePoint,scoreOre,scoreStar},new List<Mission>());
		
		// Static-season levels 1, 2, 3, 4, 6, 7, 8, 9, 10, 12 and 13 get ore records: 11 of 14.
		// Indices 0, 5 and 11 get none.
		AddOreToLevel((Level)worldStatic.GetInnerWorldAt(1));
		AddOreToLevel((Level)worldStatic.GetInnerWorldAt(2));
		AddOreToLevel((Level)worldStatic.GetInnerWorldAt(3));
		AddOreToLevel((Level)worldStatic.GetInnerWorldAt(4));
		AddOreToLevel((Level)worldStatic.GetInnerWorldAt(6));
		AddOreToLevel((Level)worldStatic.GetInnerWorldAt(7));
		AddOreToLevel((Level)worldStatic.GetInnerWorldAt(8));
		AddOreToLevel((Level)worldStatic.GetInnerWorldAt(9));
		AddOreToLevel((Level)worldStatic.GetInnerWorldAt(10));
		AddOreToLevel((Level)worldStatic.GetInnerWorldAt(12));
		AddOreToLevel((Level)worldStatic.GetInnerWorldAt(13));
		
		
		
		worldDynamic.BatchAddLevelsWithTemplates(14,null,new List<Score>(){scorePoint,scoreOre,scoreStar},new List<Mission>());
		
		// Dynamic-season levels 0, 2, 4, 5, 6, 8, 9, 10, 12 and 13 get ore records: 10 of 14.
		// Indices 1, 3, 7 and 11 get none.
		AddOreToLevel((Level)worldDynamic.GetInnerWorldAt(0));
		AddOreToLevel((Level)worldDynamic.GetInnerWorldAt(2));
		AddOreToLevel((Level)worldDynamic.GetInnerWorldAt(4));
		AddOreToLevel((Level)worldDynamic.GetInnerWorldAt(5));
		AddOreToLevel((Level)worldDynamic.GetInnerWorldAt(6));
		AddOreToLevel((Level)worldDynamic.GetInnerWorldAt(8));
		AddOreToLevel((Level)worldDynamic.GetInnerWorldAt(9));
		AddOreToLevel((Level)worldDynamic.GetInnerWorldAt(10));
		AddOreToLevel((Level)worldDynamic.GetInnerWorldAt(12));
		AddOreToLevel((Level)worldDynamic.GetInnerWorldAt(13));
		
		
		//создадим ворота открывания сезона:
		//1. должен быть пройден предыдущий сезон
		//2. должно быть набрано n-ое кол-во очков
		Gate worldCopmGate = new WorldCompletionGate(worldDynamic.ID+"_complGate_ID", worldStatic.ID);
		// Opens once the first score in the static season's Scores reaches a record of 30. The
		// star score added above is the only score added to that world directly.
		Gate starCopmGate = new RecordGate(worldDynamic.ID+"_scorestarGate_ID",worldStatic.Scores.Values.ElementAt(0).ID,30);
		// The AND gate opens only when the static season is completed and the star record is met.
		Gate groupGate =  new GatesListAND(worldDynamic.ID+"_groupGate_ID", new List<Gate>(){worldCopmGate,starCopmGate});
		
		//окончательно - закрываемся
		worldDynamic.Gate = groupGate;
		// The same gate also locks the dynamic season's first level. AddGatesToWorld starts at
		// index 1, so it leaves this gate in place.
		worldDynamic.GetInnerWorldAt(0).Gate = groupGate;
		
		// After these calls every level from index 1 onward needs its predecessor completed.
		// Static level 0 has no gate, so it is always playable.
		AddGatesToWorld(worldStatic);
		AddGatesToWorld(worldDynamic);
		
		// The static season is added first. Start reads GetInnerWorldAt(0) as the season whose
		// first two levels it checks.
		mainWorld.AddInnerWorld(worldStatic);
		mainWorld.AddInnerWorld(worldDynamic);

		return mainWorld;
	}

	/// <summary>
	/// Adds a default ore record for the level unless one with the same ID already exists. Running
	/// it on every launch therefore keeps the timers loaded from storage and never creates
	/// duplicates.
	/// </summary>
	private void AddOreToLevel(Level orelvl){

		ttlg_level lvloref = listoflevels.Find(obj => obj.level_id.Equals(orelvl.ID));
		if (lvloref != null) {
			return;
		}

		lvloref = new ttlg_level();
		lvloref.level_id = orelvl.ID;
		listoflevels.Add(lvloref);
	}
	
	/// <summary>
	/// Chains levels inside one season: level i gets a completion gate on level i-1, for i from 1
	/// to Count-1. Level 0 is left as it is.
	/// </summary>
	private void AddGatesToWorld(World world)
	{
		//Гейт каждого уровня, кроме первого, - условие завершения предыдущего уровня
		for(int i=1; i<world.InnerWorldsMap.Count; i++){
			
			Level prev = (Level)world.GetInnerWorldAt(i-1);//все левелы и сезоны - это мир
			Level cur = (Level)world.GetInnerWorldAt(i);
			
			// For the static season at i = 1 the gate ID is
			// "prevLevelCompletionGate_seasonStatic_ID_level1".
			cur.Gate = new WorldCompletionGate("prevLevelCompletionGate_"+world.ID+"_level"+i.ToString(),prev.ID);
		}
	}

	//stuff
	[HideInInspector]
	public string qSuffix;

	/// <summary>
	/// Maps screen height to a sprite-sheet suffix. 2160 gives "8x", 1440 or 1080 give "4x", 720
	/// gives "2x", and 719 or less gives "1x". The thresholds are strict "greater than" checks.
	/// </summary>
	private string GetQuality()
	{
		int height = Screen.height;
		if (height > 1440) return "8x";	
		if (height > 1079) return "4x";
		if (height > 719) return "2x";	
		return "1x";
	}

	[HideInInspector]
	public Sprite[] currentsprites;
	/// <summary>
	/// Loads each named sheet at the current quality and appends its sprites to currentsprites. For
	/// any suffix other than "2x" it then swaps, by sprite name, the sprite on every SpriteRenderer
	/// and UI Image in the scene. Needs qSuffix set, which Awake does, and currentsprites non-null,
	/// since its Length is read before anything is loaded.
	/// </summary>
	public void fixQuality(string spritesheets)
	{
		// Names are separated by single spaces. For example "ui bg" with suffix "4x" loads
		// "images/ui@4x" and "images/bg@4x".
		string[] result = spritesheets.Split(' ');
		Sprite[] hd;
		
		for (int i = 0; i < result.Length; i++){
			hd = Resources.LoadAll<Sprite>("images/"+result[i]+"@"+qSuffix);
			// The array grows by copying on every sheet, so sprites keep load order and earlier
			// sheets come first.
			Sprite[] temp = new Sprite[currentsprites.Length + hd.Length];
			
			currentsprites.CopyTo(temp, 0);
			hd.CopyTo(temp, currentsprites.Length);
			
			currentsprites = temp;
			temp = null;
		}
		
		result = null;
		hd = null;

		// A "2x" suffix leaves scene sprites untouched, so sprites placed in the scene are used as
		// they are at that quality.
		if (qSuffix != "2x" && currentsprites != null)
		{
			//рендерим спрайты
			SpriteRenderer[] rnd_objects = FindObjectsOfType<SpriteRenderer>();
			if (rnd_objects.Length > 0){
				foreach (SpriteRenderer child in rnd_objects)
				{
					if (child.sprite != null){
						string asname = child.sprite.name;
						// Array.Find returns the first sprite with a matching name, so when names
						// repeat across sheets the earlier loaded sheet wins. Renderers with no
						// match keep their sprite.
						Sprite finded = Array.Find(currentsprites, item => item.name == asname);
						if (finded) {
							child.sprite = finded;
						}
					}
				}
			}

			//рендерим ui объекты
			Image[] ui_objects = FindObjectsOfType<Image>();
			if (ui_objects.Length > 0){
				foreach (Image child in ui_objects)
				{
					if (child.sprite != null){
						string asname = child.sprite.name;
						Sprite finded = Array.Find(currentsprites, item => item.name == asname);
						if (finded) {
							child.sprite = finded;
						}
					}
				}
			}
		}
	}

	//encrypted prefs
	public void writeAESvalue(string param, string value){
		// Both the key name and the value are encrypted. The value gets a five-digit random prefix
		// and a colon, for example "48213:True", so that equal values are stored as different
		// text.
		PlayerPrefs.SetString(AES.Encrypt(param, ps, null, null), AES.Encrypt(UnityEngine.Random.Range(10000,99999).ToString()+":"+value, ps, null, null));
	}

	/// <summary>
	/// Removes the entry by encrypting the name the same way writeAESvalue does.
	/// </summary>
	public void deleteAESkey(string param){
		PlayerPrefs.DeleteKey(AES.Encrypt(param, ps, null, null));
	}

	/// <summary>
	/// Finds the entry under the encrypted name and strips the six-character prefix. "48213:True"
	/// returns "True". A missing key, or one written with an empty value, returns string.Empty, so
	/// callers treat empty as "not set".
	/// </summary>
	public string readAESvalue(string param){
		string decrypted = AES.Decrypt(PlayerPrefs.GetString(AES.Encrypt(param, ps, null, null), string.Empty), ps, null, null);
		if (decrypted.Length > 6){
			return decrypted.Substring(6);
		}
		return string.Empty;
	}

	/// <summary>
	/// Same prefixed encryption as writeAESvalue, but returns the ciphertext instead of storing it.
	/// Used for sastring.
	/// </summary>
	public string writeAESvalue_toMemory(string value){
		return AES.Encrypt(UnityEngine.Random.Range(10000,99999).ToString()+":"+value, ps, null, null);
	}

	/// <summary>
	/// Reverse of writeAESvalue_toMemory; anything six characters or shorter after decryption
	/// becomes string.Empty.
	/// </summary>
	public string readAESvalue_fromMemory(string param){
		string decrypted = AES.Decrypt(param, ps, null, null);
		if (decrypted.Length > 6){
			return decrypted.Substring(6);
		}
		return string.Empty;
	}

	//geometry
	public Vector2 LineIntersectionPoint(Vector2 ps1, Vector2 pe1, Vector2 ps2, Vector2 pe2){
		// Intersects the two infinite lines, each written as a*x + b*y = c, by Cramer's rule. For
		// (0,0)-(2,2) and (0,2)-(2,0): a1 = 2, b1 = -2, c1 = 0, a2 = -2, b2 = -2, c2 = -4, delta =
		// -8, giving (1,1).
		float a1 = pe1.y - ps1.y;
		float b1 = ps1.x - pe1.x;
		float c1 = a1*ps1.x + b1*ps1.y;

		float a2 = pe2.y - ps2.y;
		float b2 = ps2.x - pe2.x;
		float c2 = a2*ps2.x + b2*ps2.y;

		float delta = a1*b2 - a2*b1;
		// Only an exact zero counts as parallel; nearly parallel lines return a very distant
		// point.
		if (delta == 0f){
			throw new Exception("Lines are parallel");
		}

		return new Vector2((b2*c1 - b1*c2)/delta, (a1*c2 - a2*c1)/delta);
	}

	/// <summary>
	/// The z part of the 2D cross product: positive when rhs turns counterclockwise from lhs, zero
	/// when the two are collinear.
	/// </summary>
	public static float WedgeProduct(Vector2 lhs, Vector2 rhs){
		return lhs.x*rhs.y - lhs.y*rhs.x;
	}

	/// <summary>
	/// Reports whether the two segments cross properly: each segment's ends must lie strictly on
	/// opposite sides of the other's line. Touching at an endpoint, or collinear overlap, gives a
	/// zero product and returns false.
	/// </summary>
	public static bool Segments(Vector2 a1, Vector2 a2, Vector2 b1, Vector2 b2){
		Vector2 dirA = a2 - a1;
		Vector2 dirB = b2 - b1;
		Vector2 a1ToB1 = b1 - a1;
		Vector2 b1ToA2 = a2 - b1;
		Vector2 a1ToB2 = b2 - a1;

		// -a1ToB1 is a1 minus b1, so both A sides are measured from b1 along dirB, and both B
		// sides from a1 along dirA.
		float sideA1 = WedgeProduct(dirB, -a1ToB1);
		float sideA2 = WedgeProduct(dirB, b1ToA2);
		float sideB1 = WedgeProduct(dirA, a1ToB1);
		float sideB2 = WedgeProduct(dirA, a1ToB2);

		bool crossed = sideA1*sideA2 < 0f && sideB1*sideB2 < 0f;
		return crossed;
	}

	/// <summary>
	/// Parametric segment intersection. ua is the fraction along the first segment and ub along the
	/// second. For (0,0)-(2,2) and (0,2)-(2,0): denom = 8, numA = 4, numB = 4, ua = ub = 0.5,
	/// giving (1,1).
	/// </summary>
	public Vector2 getPointOfIntersection(Vector2 p11, Vector2 p12, Vector2 p21, Vector2 p22){
		float denom = (p11.x - p12.x)*(p22.y - p21.y) - (p11.y - p12.y)*(p22.x - p21.x);
		float numA = (p11.x - p21.x)*(p22.y - p21.y) - (p11.y - p21.y)*(p22.x - p21.x);
		float numB = (p11.x - p12.x)*(p11.y - p21.y) - (p11.y - p12.y)*(p11.x - p21.x);
		float ua = numA/denom;
		float ub = numB/denom;

		// Bounds are inclusive, so touching endpoints count here, unlike Segments. With parallel
		// segments denom is 0, ua becomes NaN or infinite, this test fails and the method throws.
		if (ua >= 0f && ua <= 1f && ub >= 0f && ub <= 1f){
			float x = p11.x + ua*(p12.x - p11.x);
			float y = p11.y + ua*(p12.y - p11.y);
			return new Vector2(x, y);
		}
		throw new Exception("Lines are not intersect");
	}

	/// <summary>
	/// Turns an angle in degrees and a length into a vector. 450 wraps to 90, so length 2 gives
	/// about (0,2); -90 wraps to 270.
	/// </summary>
	public Vector2 get_vd(float angl, float length){
		Vector2 vd = Vector2.zero;
		angl = Mathf.Repeat(angl, 360f);
		vd.x = Mathf.Cos(angl*Mathf.Deg2Rad)*length;
		vd.y = Mathf.Sin(angl*Mathf.Deg2Rad)*length;
		return vd;
	}

	/// <summary>
	/// Returns true when apoint lies to the right of the directed line from bAB to eAB (negative
	/// cross product). A = (0,0), B = (1,0), P = (0,-1) gives -1, so true. A point on the line
	/// throws instead of picking a side.
	/// </summary>
	public bool CW_Direction(Vector2 bAB, Vector2 eAB, Vector2 apoint){
		float side = (eAB.x - bAB.x)*(apoint.y - bAB.y) - (eAB.y - bAB.y)*(apoint.x - bAB.x);
		if (side > 0f) return false;
		if (side < 0f) return true;
		throw new Exception("Point on the vector!");
	}

	/// <summary>
	/// Angle of the vector from the +x axis in degrees, from -180 to 180. (0,1) gives 90 and (-1,0)
	/// gives 180.
	/// </summary>
	public float GetAngle(Vector2 dv){
		Vector2 dir = dv - Vector2.zero;
		return Mathf.Atan2(dir.y, dir.x)*Mathf.Rad2Deg;
	}

	/// <summary>
	/// Runs the singleton check before any other work, so a duplicate created by a scene reload is
	/// destroyed without touching preferences or adding audio sources.
	/// </summary>
	void Awake(){
		if (instance == null)
		{
			instance = this;
			DontDestroyOnLoad(this.gameObject);
		}
		else
		{
			Destroy(this.gameObject);
			return;
		}
		
		string temps = string.Empty;

		//магазин
		TTLG_SA = new TTLG_StoreAsset();

		//sfx
		temps = readAESvalue("sfx");
		// Flags are stored as the text "True". A missing entry defaults to on and is written back;
		// any other stored text means off.
		if (temps.Equals(string.Empty))
		{
			sfx = true;
			writeAESvalue("sfx","True");
		}else if (temps.Equals("True"))
		{
			sfx = true;	
		}else
		{
			sfx = false;
		}

		temps = readAESvalue("music");
		if (temps.Equals(string.Empty))
		{
			music = true;
			writeAESvalue("music","True");
		}else if (temps.Equals("True"))
		{
			music = true;	
		}else
		{
			music = false;
		}

		//home orientation
		dorientation = Screen.orientation;

		//quality stuff
		qSuffix = GetQuality();

		//ratewindow
		temps = readAESvalue("ratewindow");
		// Any stored value at all hides the rate window; the content is not checked.
		if (!temps.Equals(string.Empty)){
			showratewindow = false;
		}

		// Applied after the stored value is read and not written back, so the stored setting is
		// kept.
		if (isalpha){
			music = false;
		}

		//language
		temps = readAESvalue("language");
		// Only when no language is stored: Belarusian, Russian and Ukrainian systems map to "RU",
		// every other system to "EN", and the choice is saved so later launches skip detection.
		if (temps.Equals(string.Empty)){
			switch (Application.systemLanguage) {
			case SystemLanguage.English:
				language = "EN";
				break;
			case SystemLanguage.Belarusian:
				language = "RU";
				break;
			case SystemLanguage.Russian:
				language = "RU";
				break;
			case SystemLanguage.Ukrainian:
				language = "RU";
				break;
			default:
				language = "EN";
				break;
			};
			writeAESvalue("language",language);
		}else{
			language = temps;
		}
		// Must follow the language choice, since it fills every lang_ string from the language
		// field.
		UpdateLanguage();

		//sound stuff init
		fromorbit = (AudioClip)Resources.Load("fromorbit", typeof(AudioClip));
		totheorbit = (AudioClip)Resources.Load("totheorbit", typeof(AudioClip));
		getstar = (AudioClip)Resources.Load("getstar", typeof(AudioClip));
		explosion = (AudioClip)Resources.Load("explosion", typeof(AudioClip));
		getastronaut = (AudioClip)Resources.Load("getastronaut", typeof(AudioClip));
		sfxwin = (AudioClip)Resources.Load("sfxwin", typeof(AudioClip));
		sfxlvlsuccess =(AudioClip)Resources.Load("sfxlvlsuccess", typeof(AudioClip));
		sfxslap = (AudioClip)Resources.Load("sfxslap", typeof(AudioClip));
		sfxsclick = (AudioClip)Resources.Load("click", typeof(AudioClip));
		music_loop1 = (AudioClip)Resources.Load("loop1", typeof(AudioClip));
		music_loop2 = (AudioClip)Resources.Load("loop2", typeof(AudioClip));
		music_loop3 = (AudioClip)Resources.Load("loop3", typeof(AudioClip));

		// Three separate sources let background music, event music and effects play at once at
		// their own volumes. Only the music source loops.
		AS_bgMusic = gameObject.AddComponent<AudioSource>();
		AS_eventMusic = gameObject.AddComponent<AudioSource>();
		AS_sfxs = gameObject.AddComponent<AudioSource>();
		
		AS_bgMusic.volume = 0.15f;
		AS_bgMusic.loop = true;
		
		AS_eventMusic.playOnAwake = false;
		AS_eventMusic.volume = 0.5f;
		
		AS_sfxs.playOnAwake = false;
		AS_sfxs.volume = 0.6f;

		//frame rate
		Application.targetFrameRate = 40;
	}

	/// <summary>
	/// The sync callbacks only log; none of them is subscribed in this class.
	/// </summary>
	public void onGrowSyncInitialized() {
		Debug.Log("GROW Sync has been initialized.");
	}
	
	public void onModelSyncFinished(IList<string> modules) {
		Debug.Log("Model Sync has finished.");
	}
	
	public void onStateSyncFinished(IList<string> changedComponents, IList<string> failedComponents) {
		Debug.Log("State Sync has finished.");
	}

	/// <summary>
	/// Empty handlers subscribed in Start, so the LevelUp events have a target.
	/// </summary>
	public void onLevelEnded(Level lvl){}
	public void onLevelStarted(Level lvl){}
	public void onGateOpened(Gate gate) {}
	
	/// <summary>
	/// The order matters. Prefabs first; then the first-launch wipe; then listoflevels, before the
	/// world that extends it; then LevelUp; then the store, before the balances are read; and
	/// finally ads, which depend on showad.
	/// </summary>
	void Start ()
	{	
		//stuff
		onemsg_prefab = Resources.Load<GameObject>("prefabs/onemsg");
		amountadded_prefab = Resources.Load<GameObject>("prefabs/amountadded");

		// Returns early while more than one instance exists, so only a lone instance runs the
		// setup below.
		if(FindObjectsOfType(GetType()).Length > 1) {
			return;
		}
		
		//social platform
		if (amazon){
			Social.Active = GameCircleSocial.Instance;
		}else{
			GooglePlayGames.PlayGamesPlatform.Activate();
		}
		
		//level up tree
		bool freedatareset = false;
		string pfrun = readAESvalue("public_flag");
		// The "public_flag" entry marks a launch that has already done this setup. Without it, all
		// preferences and LevelUp progress are cleared, and freedatareset later zeroes store
		// balances. The app version is then stored as the marker.
		if (pfrun.Equals(string.Empty)){
			PlayerPrefs.DeleteAll();
			SoomlaLevelUp.ClearCurrentState();
			freedatareset = true;
			writeAESvalue("public_flag",Application.version);
		}
			
			listoflevels = new List<ttlg_level>();
			
			// Records saved by earlier runs replace the empty list, so AddOreToLevel keeps their
			// timers.
			string templist = readAESvalue("listoflevels");
			if (!templist.Equals(string.Empty))
				listoflevels = (List<ttlg_level>)DeserializeObject<List<ttlg_level>>(templist);
			
			mainWorld = CreateInitialWorld();
			// Must get the finished tree, with all gates assigned, since the tree is built in
			// CreateInitialWorld before this call.
			SoomlaLevelUp.Initialize (mainWorld);
			SoomlaLevelUp.EnableTimeScale = true;
			
			LevelUpEvents.OnScoreRecordReached += onScoreRecordReached;
			LevelUpEvents.OnLatestScoreChanged += onScoreRecordChanged;
			
			//callbacks
			LevelUpEvents.OnLevelEnded += onLevelEnded;
			LevelUpEvents.OnLevelStarted += onLevelStarted;
			LevelUpEvents.OnGateOpened += onGateOpened;

		special = false;
	
		//soomla local achievements
		int lvlcompcounter = 0;
		// Checks whether the first two levels of the first season are completed; the count is only
		// logged.
		Level lvl11 = (Level)mainWorld.GetInnerWorldAt(0).GetInnerWorldAt(0);
		Debug.Log("Achievment lvl 1: "+lvl11.ID);
		if (lvl11.IsCompleted()){
			lvlcompcounter = lvlcompcounter + 1;
			
		}
		Level lvl12 = (Level)mainWorld.GetInnerWorldAt(0).GetInnerWorldAt(1);
		Debug.Log("Achievment lvl 2: "+lvl12.ID);
		if (lvl12.IsCompleted()){
			lvlcompcounter = lvlcompcounter + 1;
		}
		Debug.Log("Achievment value: "+lvlcompcounter);
		
		//store stuff
		if (!SoomlaStore.Initialized)
			SoomlaStore.Initialize(TTLG_SA);
		
		SoomlaStore.StartIabServiceInBg();
		
		// On the first launch after a wipe, takes away each listed item's whole current balance so
		// it starts from zero.
		if (freedatareset){
			StoreInventory.TakeItem ("diamond_currency_ID", StoreInventory.GetItemBalance("diamond_currency_ID"));
			StoreInventory.TakeItem ("slowing_ID",StoreInventory.GetItemBalance("slowing_ID"));
			StoreInventory.TakeItem ("turn_ID",StoreInventory.GetItemBalance("turn_ID"));
			StoreInventory.TakeItem ("rocket_reflection_ID",StoreInventory.GetItemBalance("rocket_reflection_ID"));
			StoreInventory.TakeItem ("rocket_radius_ID",StoreInventory.GetItemBalance("rocket_radius_ID"));
			StoreInventory.TakeItem ("rocket_sniper_ID",StoreInventory.GetItemBalance("rocket_sniper_ID"));
		}
		
		//store events
		StoreEvents.OnCurrencyBalanceChanged += onCurrencyBalanceChanged;
		StoreEvents.OnGoodBalanceChanged += onGoodBalanceChanged;
		StoreEvents.OnItemPurchased += onItemPurchased;
		StoreEvents.OnMarketPurchase += onMarketPurchase;

		// Saves the list back so records added by CreateInitialWorld this launch persist.
		writeAESvalue("listoflevels",SerializeObject<List<ttlg_level>>(listoflevels));

		try {
			//store shit
			countof_noads = StoreInventory.GetItemBalance("no_ads_ID");
			// Balances are copied into the countof_ fields; the handlers below keep them current
			// afterwards. A failure here is logged, and the fields keep their last values.
			countof_currency = StoreInventory.GetItemBalance("diamond_currency_ID");
			countof_skillSlowing = StoreInventory.GetItemBalance("slowing_ID");
			countof_skillTurn = StoreInventory.GetItemBalance("turn_ID");
			countof_skillReflection = StoreInventory.GetItemBalance("reflection_ID");
		
			countof_rocket_reflection = StoreInventory.GetItemBalance("rocket_reflection_ID");
			countof_rocket_radius = StoreInventory.GetItemBalance("rocket_radius_ID");
			countof_rocket_sniper = StoreInventory.GetItemBalance("rocket_sniper_ID");
		}
		catch (System.Exception e) {
			Debug.Log(e);
		}
		
		// Random.Range with ints excludes the upper bound, so the token holds 0 to 48 when ads are
		// off and 50 to 99 when they are on. Both fall inside the ranges Update checks.
		if (countof_noads > 0){
			showad = false;
			sastring = writeAESvalue_toMemory(UnityEngine.Random.Range(0,49).ToString());
		} else {
			showad = true;
			sastring = writeAESvalue_toMemory(UnityEngine.Random.Range(50,100).ToString());
		}
		
		//firstrun
		string frun = readAESvalue("firstrun");
		// First-ever run grants 20 diamonds and 2 each of slowing and turn. The stored random
		// number only marks that the gift was given.
		if (frun.Equals(string.Empty))
		{
			StoreInventory.GiveItem ("diamond_currency_ID", 20);
			StoreInventory.GiveItem ("slowing_ID",2);
			StoreInventory.GiveItem ("turn_ID",2);
			writeAESvalue("firstrun",UnityEngine.Random.Range(50,100).ToString());
		}
		
		//heyzap init
		if (amazon){
			HeyzapAds.Start("HEYZAP_PUBLISHER_ID", HeyzapAds.AMAZON);
		}else{
			HeyzapAds.Start("HEYZAP_PUBLISHER_ID", HeyzapAds.FLAG_NO_OPTIONS);
		}
		
		// "loaded" and "error" both reset the refresh interval to 60 s. A loaded banner is hidden
		// at once on Game, Menu and WinBanner.
		HZBannerAd.AdDisplayListener listener = delegate(string adState, string adTag) {
			if ( adState.Equals("loaded") ){
				refreshtime = 60;
				if (currentScreen.Equals(gScreen.Game)||
				    currentScreen.Equals(gScreen.Menu)||
				    currentScreen.Equals(gScreen.WinBanner)){
					HZBannerAd.Hide();
				}
			}
			
			if ( adState.Equals("error")){
				refreshtime = 60;
			}
			
			// A banner click during play pauses the game the same way the pause screen does: click
			// sound if effects are on, hide the in-game GUI, show the pause GUI, then grant one
			// diamond. gui_ingame must also be set for this branch.
			if ( adState.Equals("click") && !gamepause && gui_pause != null){
				if (sfx){
					AS_sfxs.clip = sfxsclick;
					AS_sfxs.Play();
				}
				
				gui_ingame.SetActive(false);
				gamepause = true;
				gui_pause.SetActive(true);
				
				StoreInventory.GiveItem("diamond_currency_ID",1);
			}
		};

		HZBannerAd.SetDisplayListener( listener );
	}

	void Update() {
		// Re-reads the ad token at most every 30 s, and only on the listed screens. updadtime
		// advances only there, so on other screens the check fires again as soon as one of them is
		// shown.
		if (Time.time >= updadtime){
			if (currentScreen.Equals(gScreen.GameOver) ||
			    currentScreen.Equals(gScreen.Pause) ||
			    currentScreen.Equals(gScreen.SelLvl) ||
			    currentScreen.Equals(gScreen.Shop) ||
			    currentScreen.Equals(gScreen.Win)){
				
				string smartadstuff = readAESvalue_fromMemory(sastring);
				if (!smartadstuff.Equals(string.Empty)){
					if (int.Parse(smartadstuff)>=0 && int.Parse(smartadstuff)<50){
						showad = false;
					}
					if (int.Parse(smartadstuff)>=50 && int.Parse(smartadstuff)<=100){
						showad = true;
					}
				}
				updadtime = Time.time + 30.0f;
			}
		}

		// While ads are on and the screen is not Game, the banner is destroyed and shown again
		// every refreshtime seconds. bannershowtime starts at 0, so the first eligible frame shows
		// one right away.
		if (showad && bannershowtime <= Time.time && !currentScreen.Equals(gScreen.Game)){
			destroyBanner();
			showBanner();
			bannershowtime = Time.time+refreshtime;
		}
	}
	private float updadtime = 0.0f;
	private float timescorerefresh = 0.0f;
	private float bannershowtime = 0.0f;

	/// <summary>
	/// Stops the in-app billing service started in Start.
	/// </summary>
	public void OnApplicationQuit() { SoomlaStore.StopIabServiceInBg(); }

	//hud
	public void AddMSG(string msg){
		// Empty text is ignored; no message object is created.
		if (msg.Equals(string.Empty)){ return; }
		
		// GameObject.Find only sees active objects, so "onemsgtemplate" must be active on the
		// first call. After that the cached, now hidden, reference is used.
		if(!onemsgtemplate){
			onemsgtemplate = GameObject.Find("onemsgtemplate");
			GameObject.Find("onemsgtemplate").SetActive(false);
		}
		
		GameObject goMSG = GameObject.Instantiate (onemsg_prefab) as GameObject;
		goMSG.GetComponentInChildren<Text>().text = msg;
		// Every message goes under the object named "messages", which must exist in the current
		// scene.
		goMSG.transform.SetParent(GameObject.Find("messages").transform);
		
		goMSG.transform.position = onemsgtemplate.transform.position;
		goMSG.transform.localPosition = onemsgtemplate.transform.localPosition;
		goMSG.transform.localScale = onemsgtemplate.transform.localScale;
		// Each new message becomes the first child, ahead of older messages in sibling order.
		goMSG.transform.SetAsFirstSibling();
	}

	//rates
	public void onScoreRecordReached(Score score) {
		
	}
	
	public void callback(bool result){}
	/// <summary>
	/// Raises the achievement only when the PointScore run beats the old record and is above 10.
	/// The offline counter adds one and is capped at 10, and progress is counter × 10 percent:
	/// stored "3" becomes "4" and reports 40. The counter is saved even when not signed in.
	/// </summary>
	public void onScoreRecordChanged(Score score){
		if (score.Name.Equals("PointScore")){
			if ((score.Latest > score.Record)&&(score.Latest > 10)){
				string offlinesc = readAESvalue(GPGC.achievement_perseverance_is_the_key_to_success+"_offline");
				if (offlinesc.Equals(string.Empty)) offlinesc = "0";

				offlinesc = (int.Parse(offlinesc)+1).ToString();
				
				if (int.Parse(offlinesc)>10) offlinesc = "10";	//лимит
				
				if (Social.localUser != null && !special){ if (Social.localUser.authenticated){Social.ReportProgress(GPGC.achievement_perseverance_is_the_key_to_success, int.Parse(offlinesc)*10, callback);}}
				writeAESvalue(GPGC.achievement_perseverance_is_the_key_to_success+"_offline",offlinesc);
			}
		}
	}
	
	/// <summary>
	/// Buying no_ads stores a "sav" value of 0 to 48, turns ads off, rewrites the token and removes
	/// the banner. Every market purchase, of any item, reports the tycoon achievement at 100.
	/// </summary>
	public void onMarketPurchase(PurchasableVirtualItem pvi, string payload, Dictionary<string, string> extra) {
		if (pvi.ItemId.Equals("no_ads_ID")){
			string savstring = UnityEngine.Random.Range(0,49).ToString();
			writeAESvalue("sav",savstring);
			showad = false;
			sastring = writeAESvalue_toMemory(savstring);
			destroyBanner();
		}

		if (Social.localUser != null && !special){ if (Social.localUser.authenticated){Social.ReportProgress(GPGC.achievement_tycoon, 100, callback);}}
		writeAESvalue(GPGC.achievement_tycoon+"_offline","100");
	}
	
	public void onItemPurchased(PurchasableVirtualItem pvi, string payload) {}
	/// <summary>
	/// Reacts only to the diamond currency. The message uses the absolute amount, and the sign
	/// picks the text: -5 shows "spent 5", while 0 or more uses the received text.
	/// </summary>
	public void onCurrencyBalanceChanged(VirtualCurrency virtualCurrency, int balance, int amountAdded) {
		if (virtualCurrency.Equals(TTLG_StoreAsset.D_CURRENCY)){
			AddMSG(String.Format(amountAdded < 0 ? lang_spent : lang_received, Math.Abs(amountAdded)));
			countof_currency = balance;

			// In the shop, also spawns a floating amount at "amounadded_position" under
			// "gui_shop": negatives in red keep their own minus sign, others get a "+" prefix.
			if (currentScreen == gScreen.Shop){
				GameObject go = GameObject.Instantiate (amountadded_prefab) as GameObject;

				go.transform.SetParent(GameObject.Find("gui_shop").transform);
				go.transform.position = GameObject.Find("amounadded_position").transform.position;
				if (amountAdded < 0) {
					go.GetComponentInChildren<Text>().color = new Color32(255,110,110,255);
				}
				if (amountAdded < 0){
					go.GetComponentInChildren<Text>().text = amountAdded.ToString();
				}else{
					go.GetComponentInChildren<Text>().text = "+"+amountAdded.ToString();
				}
			}
			
		}
	}
	
	/// <summary>
	/// Mirrors each good's new balance into its countof_ field. The checks are independent, and
	/// only the matching good changes anything.
	/// </summary>
	public void onGoodBalanceChanged(VirtualGood virtualGood, int balance, int amountAdded) {
		if (virtualGood.Equals(TTLG_StoreAsset.TURN_GOOD)){
			countof_skillTurn = balance;
		}
		if (virtualGood.Equals(TTLG_StoreAsset.SLOWING_GOOD)){
			countof_skillSlowing = balance;
		}
		if (virtualGood.Equals(TTLG_StoreAsset.REFLECTION_GOOD)){
			countof_skillReflection = balance;
		}
		
		if (virtualGood.Equals(TTLG_StoreAsset.ROCKET_REFLECTION)){
			countof_rocket_reflection = balance;
		}
		if (virtualGood.Equals(TTLG_StoreAsset.ROCKET_RADIUS)){
			countof_rocket_radius = balance;
		}
		if (virtualGood.Equals(TTLG_StoreAsset.ROCKET_SNIPER)){
			countof_rocket_sniper = balance;
		}
		
		// A positive no-ads balance turns ads off, rewrites the token in the 0 to 48 range and
		// removes the banner; a zero balance turns ads back on with a 50 to 99 token.
		if (virtualGood.Equals(TTLG_StoreAsset.NO_ADS_LTVG)){
			countof_noads = balance;
			
			if (countof_noads > 0){
				showad = false;		
				sastring = writeAESvalue_toMemory(UnityEngine.Random.Range(0,49).ToString());

				destroyBanner();
			} else {
				showad = true;
				sastring = writeAESvalue_toMemory(UnityEngine.Random.Range(50,100).ToString());
			}
		}
	}

	//music
	public void startMusic(){
		// Resumes only an already assigned clip; assigning clips is left to setMusic.
		if (isalpha) return;

		if (!AS_bgMusic.isPlaying && AS_bgMusic.clip != null)
			AS_bgMusic.Play();
	}

	/// <summary>
	/// Switches the looping background track to loop 1, 2 or 3, and restarts it only when the clip
	/// actually changes, so repeated calls do not restart the song. Other ids do nothing. Returns
	/// early while music is off, which under isalpha is always.
	/// </summary>
	public void setMusic(int mid){
		if (!music) return;

		if (mid==1){
			if (AS_bgMusic.clip != music_loop1){
				AS_bgMusic.Stop();
				AS_bgMusic.clip = music_loop1;
				AS_bgMusic.Play();
			}
			return;
		}
		if (mid==2){
			if (AS_bgMusic.clip != music_loop2){
				AS_bgMusic.Stop();
				AS_bgMusic.clip = music_loop2;
				AS_bgMusic.Play();
			}
			return;
		}
		if (mid==3){
			if (AS_bgMusic.clip != music_loop3){
				AS_bgMusic.Stop();
				AS_bgMusic.clip = music_loop3;
				AS_bgMusic.Play();
			}
			return;
		}
	}

	/// <summary>
	/// Stops only the background track; event music and effects are left alone.
	/// </summary>
	public void stopMusic(){
		if (AS_bgMusic.isPlaying)
			AS_bgMusic.Stop();
	}

	//inter shit
	public void cacheInterstitial(){
		// Prefetches an interstitial only when ads are on and special is not set.
		if (special) return;
		if (!showad) return;
		HZInterstitialAd.Fetch();
	}
	
	public void showInterstitial(){
		if (special) return;
		if (!showad) return;

		// Shows an interstitial only if one is already cached; otherwise nothing happens.
		if (HZInterstitialAd.IsAvailable()){
			HZInterstitialAd.Show();
		}
	}

	//heyzap stuff
	public void Banner(){
		// Picks hide or show from currentScreen: banners never stay up on Game, Menu or WinBanner.
		if (special) return;
		if (!showad) return;

		if (currentScreen.Equals(gScreen.Game)||currentScreen.Equals(gScreen.Menu)||currentScreen.Equals(gScreen.WinBanner)){
			HZBannerAd.Hide();
		}else{
			showBanner();
		}
	}

	public void showBanner(){
		if (special) return;
		if (!showad) return;

		HZBannerShowOptions options = new HZBannerShowOptions ();
		// Banners always show at the bottom of the screen.
		options.Position = "bottom";
		HZBannerAd.ShowWithOptions (options);
	}

	/// <summary>
	/// Hide and destroy are not gated by showad or special, so they still work after ads are turned
	/// off.
	/// </summary>
	public void hideBanner(){
		HZBannerAd.Hide();
	}
	
	public void destroyBanner(){
		HZBannerAd.Destroy();
	}

	//serializetion stuff
	public object DeserializeObject<T>(string toDeserialize)
	{
		// Turns the XML text back into a T. The return type is object, so callers still cast, as
		// Start does for listoflevels.
		XmlSerializer xmlSerializer = new XmlSerializer (typeof(T));
		StringReader textReader = new StringReader (toDeserialize);
		XmlReaderSettings readerSettings = new XmlReaderSettings ();
		// With a null resolver the reader fetches no external resources referenced by the XML.
		readerSettings.XmlResolver = null;
		XmlReader xmlReader = XmlReader.Create (textReader, readerSettings);
		return (T)xmlSerializer.Deserialize(xmlReader);
	}
	
	/// <summary>
	/// Writes T as XML text; used with DeserializeObject to keep listoflevels in preferences.
	/// </summary>
	public string SerializeObject<T>(T toSerialize)
	{
		XmlSerializer xmlSerializer = new XmlSerializer (typeof(T));
		StringWriter textWriter = new StringWriter ();
		xmlSerializer.Serialize (textWriter, toSerialize);
		return textWriter.ToString ();
	}

	/// <summary>
	/// Fills every lang_ string for the current language: "RU" selects Russian, any other value
	/// English. It must run again after language changes, since the strings are copied here and not
	/// looked up on use.
	/// </summary>
	public void UpdateLanguage(){
		if (language.Equals("RU")){
			lang_success = "победа";
			lang_pause = "пауза";
			lang_gameover = "неудача";
			lang_level = "уровень";

			// Color tags use Unity rich text, so these strings need UI Text with rich text on.
			lang_ratemyapp = "<color=#E5FF6EFF>Пожалуйста</color>, уделите немного времени и <color=#E5FF6EFF>проголосуйте за мою игру</color>.";
			lang_ratelater = "Позже";
			lang_ratenow = "Ок";
			lang_norate = "Не хочу";
			
			// Strings with {0} are templates for String.Format, as onCurrencyBalanceChanged does
			// with the amount.
			lang_received = "Вы получили <color=#FFCD00FF>{0}</color> алмазов";
			lang_spent = "Вы потратили <color=#FF6E00FF>{0}</color> алмазов";
			lang_gotskill_turn = "Вы получили навык «Разворот» ({0} штук).";
			lang_gotskill_slowing = "Вы получили навык «Замедление» ({0} штук).";
			lang_gotskill_reflection = "Вы получили навык «Отражение» ({0} штук).";
			lang_dailygift = "Примите ваш ежедневный подарок, спасибо, что вы с нами.";
			
			lang_skillcapt_turn = "Разворот";
			lang_skilldesc_turn = "Поворачивает находящуюся на орбите ракету в обратном направлении.";
			lang_skillcapt_slowing = "Замедление";
			lang_skilldesc_slowing = "Замедление времени поможет вам более точно направить ракету к следующей орбите.";
			lang_skillcapt_reflection = "Отражение";
			lang_skilldesc_reflection = "Ракета будет отскакивать от границ уровня до того момента пока не попадет на орбиту.";
			lang_available = "в наличии";

			lang_noadcapt = "Премиум";
			lang_noaddesc = "Премиум версия. Реклама больше не будет вас беспокоить. Обратите внимание, просмотр видео рекламы за вознаграждение остается на ваш выбор.";
			lang_rewardadcapt = "Алмазы бесплатно";
			lang_rewardaddesc = "<color=#FFD800DC>Посмотрите видео</color> рекламу наших спонсоров и <color=#FFD800DC>получите награду</color> в виде заветных алмазов.";
			
			lang_diamonpack_50capt = "алмазы";
			lang_diamonpack_50desc = "Упаковка из 50 алмазов";
			lang_diamonpack_100capt = "алмазы";
			lang_diamonpack_100desc = "Упаковка из 100 алмазов";

			lang_rocket_reflectioncapt = "ракета \"отражение\"";
			lang_rocket_reflectiondesc = "ракета с дополнительным навыком отскакивания от границ уровня до того момента пока не попадет на орбиту.";
			lang_rocket_radiuscapt = "ракета \"радиус\"";
			lang_rocket_radiusdesc = "ракета с дополнительным навыком смены радиуса на который в полете попала орбита.";
			lang_rocket_snipercapt = "ракета \"снайпер\"";
			lang_rocket_sniperdesc = "ракета с дополнительным навыком лазерного целеуказания, а также с большей скоростью полета по прямой.";
			lang_rocket_sniperwhere = "доступна при наличии премиума";

			lang_yes = "Да";
			lang_no = "Нет";
			lang_quitcapt = "Выйти?";
			lang_quitdesc = "Вы действительно хотите выйти из игры? :(";
			
			lang_hlp_gamedesc = "Ваша задача перелетать с орбиты, на орбиту избегая препятствия в виде астероидов и центров орбит и собирать бонусы.";
			lang_hlp_optimal = "Выбирайте оптимальный путь для вашей ракеты.\n<color=#FFD800FF>Попробуем?</color>";
			lang_hlp_doredesc = "– это алмазная руда, собрав её и пройдя уровень, Вы получите некоторое количество чистых алмазов.";
			lang_hlp_shoping = "которые, в игровом магазине, вы можете обменять на различные навыки и возможности.";
			lang_hlp_renewable = "Обратите внимание на некоторых уровнях руда возобновляется через определенное время.";
			lang_hlp_go = "<color=#FFD800FF>Поехали!</color>";
			lang_hlp_taptogo = "для ухода с орбиты и начала игры нажмите на экран...";
			
			lang_share = "- Рекомендую поиграть в новую прикольную мобильную игру \"Taptoletgo\". Вам она точно должна понравиться! :) #taptoletgo";
			lang_shareshot = "Я прошел {0} уровень в игре \"Taptoletgo\" с таким результатом! А Вы? #taptoletgo";
			
			lang_soundon = "<color=#90FF87FF>звуки включены</color>";
			lang_soundoff = "<color=#FF8787FF>звуки выключены</color>";
			lang_musicon = "<color=#90FF87FF>музыка включена</color>";
			lang_musicoff = "<color=#FF8787FF>музыка выключена</color>";
			lang_everplayon = "<color=#90FF87FF>поддержка <color=#FFD800DC>everplay</color> включена</color>";
			lang_everplayoff = "<color=#FF8787FF>поддержка <color=#FFD800DC>everplay</color> выключена</color>";

			lang_rocket = "ракета";
			lang_rocket_name_standart = "стандарт";
			lang_rocket_name_reflection = "отражение";
			lang_rocket_name_radius = "радиус";
			lang_rocket_name_sniper = "снайпер";
			lang_rocket_selected = "Вы выбрали ракету \"{0}\".";
			lang_rocket_select = "Выберите ракету";

			lang_seasonunlockmsg = "Для открытия этого сезона\nвам нужно набрать\n<color=#92DBFFFF>{0}</color> <color=#FDC701FF>золотых ракет</color>\nв предыдущем сезоне\nи завершить все его уровни.";
		}else{
			// The English branch sets the same fields as the Russian one, so no field keeps text
			// from the other language after a switch.
			lang_success = "success";
			lang_pause = "pause";
			lang_gameover = "fail";
			lang_level = "level";
			
			lang_ratemyapp = "<color=#E5FF6EFF>Please</color> take a moment and <color=#E5FF6EFF>rate my game</color>.";
			lang_ratelater = "Later";
			lang_ratenow = "Rate";
			lang_norate = "No, thanks";
			
			lang_received = "You received <color=#FFCD00FF>{0}</color> diamond";
			lang_spent = "You spent <color=#FF6E00FF>{0}</color> diamonds";
			lang_gotskill_turn = "You've got the skill \"Turn\" ({0} pieces).";
			lang_gotskill_slowing = "You've got the skill \"Slowing\" ({0} pieces).";
			lang_gotskill_reflection = "You've got the skill \"Reflection\" ({0} pieces).";
			lang_dailygift = "Take your daily gift, thank you for being with us.";
			
			lang_skillcapt_turn = "Turn";
			lang_skilldesc_turn = "Turns orbiting a rocket in the opposite direction.";
			lang_skillcapt_slowing = "Slowing";
			lang_skilldesc_slowing = "Slowing down time will help you more accurately guide the rocket towards the next orbit.";
			lang_skillcapt_reflection = "Reflection";
			lang_skilldesc_reflection = "The rocket will bounce from the borders of the level until you do not get into orbit.";
			lang_available = "available";

			lang_noadcapt = "Premium";
			lang_noaddesc = "Premium edition. Advertising will no longer bother you. Please note, viewing video advertising for remuneration remains your choice.";
			lang_rewardadcapt = "Free diamonds";
			lang_rewardaddesc = "<color=#FFD800DC>Watch the video</color> advertising our sponsors and <color=#FFD800DC>get a reward</color> in the form of a treasured diamond.";

			lang_diamonpack_50capt = "diamonds";
			lang_diamonpack_50desc = "Pack of 50 diamonds";
			lang_diamonpack_100capt = "diamonds";
			lang_diamonpack_100desc = "Pack of 100 diamonds";
			
			lang_rocket_reflectioncapt = "rocket \"reflection\"";
			lang_rocket_reflectiondesc = "rocket with extra skill reflection from the boundary of level to the point until it reaches orbit.";
			lang_rocket_radiuscapt = "rocket \"radius\"";
			lang_rocket_radiusdesc = "rocket with extra skill change of the radius which came into orbit.";
			lang_rocket_snipercapt = "rocket \"sniper\"";
			lang_rocket_sniperdesc = "rocket with extra skill a laser targeting, as well as with greater speed of flight on a straight line.";
			lang_rocket_sniperwhere = "available with premium";
			
			lang_yes = "Yes";
			lang_no = "No";
			lang_quitcapt = "Quit?";
			lang_quitdesc = "Are you sure you want to quit? :(";
			
			lang_hlp_gamedesc = "Your task is to fly from orbit to orbit while avoiding obstacles such as asteroids and the centers of the orbits and collect the bonus.";
			lang_hlp_optimal = "Choose the optimal way for your rocket.\n<color=#FFD800FF>Would u like to try?</color>";
			lang_hlp_doredesc = "– this is diamond ore, when u pass the level, You will receive some amount of pure diamonds.";
			lang_hlp_shoping = "which in the game store, you can exchange for different skills and abilities.";
			lang_hlp_renewable = "Note that on some levels ore resumed after a certain time.";
			lang_hlp_go = "<color=#FFD800FF>Go!</color>";
			lang_hlp_taptogo = "for deorbit and start the game, click on the screen ...";
			
			lang_share = "I recommend to play in a new funny mobile game \"Taptoletgo\". You just have to like! :) #taptoletgo";
			lang_shareshot = "I passed the {0} level in the game \"Taptoletgo\" with this result! And You? #taptoletgo";

			lang_soundon = "<color=#90FF87FF>sounds is on</color>";
			lang_soundoff = "<color=#FF8787FF>sounds is off</color>";
			lang_musicon = "<color=#90FF87FF>music is on</color>";
			lang_musicoff = "<color=#FF8787FF>music is off</color>";
			lang_everplayon = "<color=#90FF87FF><color=#FFD800DC>everplay</color> support is on</color>";
			lang_everplayoff = "<color=#FF8787FF><color=#FFD800DC>everplay</color> support is off</color>";

			lang_rocket = "rocket";
			lang_rocket_name_standart = "standart";
			lang_rocket_name_reflection = "reflection";
			lang_rocket_name_radius = "radius";
			lang_rocket_name_sniper = "sniper";
			lang_rocket_selected = "You select \"{0}\" rocket.";
			lang_rocket_select = "Select rocket";

			// {0} is filled by the caller with the star count a season needs.
			lang_seasonunlockmsg = "To unlock this season\nyou must collect\n<color=#92DBFFFF>{0}</color> <color=#FDC701FF>golden rocket</color>\nin the previous season \nand complete all the levels.";
		}
	}
}
