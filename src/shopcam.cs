/*
 * Runs the shop screen and keeps its product panels in step with the purchase counts held on the
 * shared global object. Start translates labels, restores the reward-video cooldown from storage,
 * dims products that are owned or locked, and registers the rewarded-ad listener. FixedUpdate then
 * polls the global counts against the cached countnow_ copies. When currency or the no-ads count
 * changes, it reruns UpdateSkillStates and also ticks the cooldown countdown. A CanvasGroup on a
 * product object acts as its "dimmed" flag, so code checks for one before adding or removing it.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using Soomla.Store;

public class shopcam : MonoBehaviour
{
	/// <summary>
	/// Shared state found on the "global" scene object: purchase counts, language strings, sound
	/// settings and the reward cooldown deadline.
	/// </summary>
	private global g_global;
	/// <summary>
	/// Handle to whichever dimming CanvasGroup was added last; it is only used right after being
	/// assigned.
	/// </summary>
	private CanvasGroup hidecg;
	private Text countdownTxt;
	/// <summary>
	/// Cached copies of the global counts; FixedUpdate compares each with its global value to
	/// notice purchases made while the shop is open.
	/// </summary>
	private int countnow_noads = 0;
	private int countnow_currency = 0;
	private int countnow_skillTurn = 0;
	private int countnow_skillReflection = 0;
	private int countnow_skillSlowing = 0;
	private int countnow_rocket_reflection = 0;
	private int countnow_rocket_radius = 0;
	private int countnow_rocket_sniper = 0;
	/// <summary>
	/// Passed to fixQuality in Awake.
	/// </summary>
	public string spritesheets = string.Empty;

	private void Awake(){
		// Looked up in Awake so that Start, FixedUpdate and the ad callback can all rely on it
		// being set.
		g_global = GameObject.Find("global").GetComponent<global>();
		g_global.fixQuality(spritesheets);
	}

	private void Start () {

		g_global.currentScreen = global.gScreen.Shop;
		g_global.Banner();

		// The store is initialized only once, so reloading this scene does not initialize it
		// again.
		if (!Soomla.Store.SoomlaStore.Initialized){
			Soomla.Store.SoomlaStore.Initialize(g_global.TTLG_SA);
		}

		// The assignment inside the condition stores the found object, or null, on the global
		// object, and hides it only when it exists.
		if ((g_global.onemsgtemplate = GameObject.Find("onemsgtemplate"))){
			g_global.onemsgtemplate.SetActive(false);
		}

		//---/ Language part /---
		Text[] labels = FindObjectsOfType<Text>();
		// Every active Text in the scene is matched by name against each key; labels whose names
		// match no key keep their existing text.
		foreach(Text label in labels){
			if(label.name.Equals("capt_freediamond")) label.text = g_global.lang_rewardadcapt;
			if(label.name.Equals("desc_freediamond")) label.text = g_global.lang_rewardaddesc;
			if(label.name.Equals("capt_slowing")) label.text = g_global.lang_skillcapt_slowing;
			if(label.name.Equals("desc_slowing")) label.text = g_global.lang_skilldesc_slowing;
			if(label.name.Equals("capt_turn")) label.text = g_global.lang_skillcapt_turn;
			if(label.name.Equals("desc_turn")) label.text = g_global.lang_skilldesc_turn;
			if(label.name.Equals("capt_noad")) label.text = g_global.lang_noadcapt;
			if(label.name.Equals("desc_noad")) label.text = g_global.lang_noaddesc;

			if(label.name.Equals("capt_rocket_reflection")) label.text = g_global.lang_rocket_reflectioncapt;
			if(label.name.Equals("desc_rocket_reflection")) label.text = g_global.lang_rocket_reflectiondesc;
			if(label.name.Equals("capt_rocket_radius")) label.text = g_global.lang_rocket_radiuscapt;
			if(label.name.Equals("desc_rocket_radius")) label.text = g_global.lang_rocket_radiusdesc;
			if(label.name.Equals("capt_rocket_sniper")) label.text = g_global.lang_rocket_snipercapt;
			if(label.name.Equals("desc_rocket_sniper")) label.text = g_global.lang_rocket_sniperdesc;
			if(label.name.Equals("wherework_rocket_sniper")) label.text = g_global.lang_rocket_sniperwhere;

			if(label.name.Equals("capt_50d")) label.text = g_global.lang_diamonpack_50capt;
			if(label.name.Equals("desc_50d")) label.text = g_global.lang_diamonpack_50desc;
			if(label.name.Equals("capt_100d")) label.text = g_global.lang_diamonpack_100capt;
			if(label.name.Equals("desc_100d")) label.text = g_global.lang_diamonpack_100desc;
		}
		//-----

		Text label_version = GameObject.Find("version").GetComponent<Text>();
		// Alpha builds add a coloured rich-text "beta" tag after the version.
		if (g_global.isalpha){ 
			label_version.text = "v "+Application.version+" <color=#FFC900B9>beta</color>";
		}else{
			label_version.text = "v "+Application.version;
		}

		countdownTxt = GameObject.Find("countdown").GetComponent<Text>();
		// The cooldown deadline is stored as milliseconds (Ticks / TicksPerMillisecond), and an
		// empty value means no cooldown. For example, a stored deadline 30000 ms ahead dims the
		// free-diamond panel and shows the countdown, while a past deadline is reset to 0.
		string rval = g_global.readAESvalue("rewardvideotime");
		if (rval == string.Empty){
			g_global.refviewad = 0;
			countdownTxt.gameObject.SetActive(false);
		}else{
			g_global.refviewad = long.Parse(rval);
			if (g_global.refviewad >= (DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond)){
				countdownTxt.gameObject.SetActive(true);
				// Unlike the product groups, this one also sets interactable false; FixedUpdate
				// removes it when the deadline passes.
				hidecg = GameObject.Find("freediamonds").AddComponent<CanvasGroup>();
				hidecg.blocksRaycasts = false;
				hidecg.ignoreParentGroups = false;
				hidecg.interactable = false;
				hidecg.alpha = 0.3f;
			}else{
				g_global.refviewad = 0;
				countdownTxt.gameObject.SetActive(false);
			}
		}

		countnow_currency = g_global.countof_currency;
		countnow_skillTurn = g_global.countof_skillTurn;
		countnow_skillReflection = g_global.countof_skillReflection;
		countnow_skillSlowing = g_global.countof_skillSlowing;
		countnow_rocket_reflection = g_global.countof_rocket_reflection;
		countnow_rocket_radius = g_global.countof_rocket_radius;
		countnow_rocket_sniper = g_global.countof_rocket_sniper;
		countnow_noads = g_global.countof_noads;
		//---/ Prouduct started /---
		if (countnow_noads > 0){
			GameObject.Find("btnBuy_noad").GetComponent<Button>().interactable = false;
			hidecg = GameObject.Find("product_noad").AddComponent<CanvasGroup>();
			hidecg.blocksRaycasts = false;
			hidecg.ignoreParentGroups = false;
			hidecg.alpha = 0.3f;
		}

		countnow_rocket_reflection = g_global.countof_rocket_reflection;
		if (countnow_rocket_reflection > 0){
			GameObject.Find("btnBuy_rocket_reflection").GetComponent<Button>().interactable = false;
			hidecg = GameObject.Find("product_rocket_reflection").AddComponent<CanvasGroup>();
			hidecg.blocksRaycasts = false;
			hidecg.ignoreParentGroups = false;
			hidecg.alpha = 0.3f;
		}

		countnow_rocket_radius = g_global.countof_rocket_radius;
		if (countnow_rocket_radius > 0){
			GameObject.Find("btnBuy_rocket_radius").GetComponent<Button>().interactable = false;
			hidecg = GameObject.Find("product_rocket_radius").AddComponent<CanvasGroup>();
			hidecg.blocksRaycasts = false;
			hidecg.ignoreParentGroups = false;
			hidecg.alpha = 0.3f;
		}

		countnow_rocket_sniper = g_global.countof_rocket_sniper;
		// The sniper rocket is locked both when it is already owned and when no-ads has not been
		// bought, matching the premium check in buyProduct case 9.
		if ((countnow_rocket_sniper > 0)||(countnow_noads <= 0)){
			GameObject.Find("btnBuy_rocket_sniper").GetComponent<Button>().interactable = false;
			hidecg = GameObject.Find("product_rocket_sniper").AddComponent<CanvasGroup>();
			hidecg.blocksRaycasts = false;
			hidecg.ignoreParentGroups = false;
			hidecg.alpha = 0.3f;
		}
		//---/ Prouduct are ended /---

		UpdateSkillStates();
		GameObject.Find("gamecurrency").GetComponent<Text>().text = g_global.countof_currency.ToString();
		GameObject.Find("availableSlowing").GetComponent<Text>().text = g_global.lang_available+": <color=#ffffffff>"+countnow_skillSlowing.ToString()+"</color>";
		GameObject.Find("availableTurn").GetComponent<Text>().text = g_global.lang_available+": <color=#ffffffff>"+countnow_skillTurn.ToString()+"</color>";

		// On a completed view, this grants 4 of the diamond currency, dims the panel and sets a
		// deadline of now plus 120000 ms (two minutes), which is saved so it survives a restart.
		// The achievement counter is kept in storage, raised by one and capped at 10, then
		// reported as ten times the counter: the 3rd view reports 30, and the 11th still reports
		// 100.
		Heyzap.HZIncentivizedAd.AdDisplayListener listener = delegate(string adState, string adTag) {
			if (adState.Equals("incentivized_result_complete")) {
				StoreInventory.GiveItem("diamond_currency_ID",4);
				hidecg = GameObject.Find("freediamonds").AddComponent<CanvasGroup>();
				hidecg.blocksRaycasts = false;
				hidecg.ignoreParentGroups = false;
				hidecg.interactable = false;
				hidecg.alpha = 0.3f;

				countdownTxt.gameObject.SetActive(true);
				g_global.refviewad = (DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond)+120000;
				g_global.writeAESvalue("rewardvideotime",g_global.refviewad.ToString());

				string savedachivemnts = g_global.readAESvalue(GPGC.achievement_thanks_mate+"_offline");

				if (savedachivemnts.Equals(string.Empty)) savedachivemnts = "0";

				savedachivemnts = (int.Parse(savedachivemnts) + 1).ToString();
				if (int.Parse(savedachivemnts) > 10){
					savedachivemnts = "10";
				}

				// Progress is reported only for an authenticated user when special is off, but the
				// counter below is saved either way, so later reports include offline views.
				if (Social.localUser != null){
					if (!g_global.special && Social.localUser.authenticated) Social.ReportProgress(GPGC.achievement_thanks_mate,int.Parse(savedachivemnts)*10, g_global.callback);
				}
				g_global.writeAESvalue(GPGC.achievement_thanks_mate+"_offline",savedachivemnts);

			}
		};
		Heyzap.HZIncentivizedAd.SetDisplayListener(listener);

		// Frees assets and memory left over from the previous scene once the shop is set up.
		Resources.UnloadUnusedAssets();
		GC.Collect();
	}
	private void Update(){
		// Escape is also the Android back key, so both return to "sellvl".
		if (Input.GetKeyDown(KeyCode.Escape)){
			Application.LoadLevel("sellvl");
		}
	}
	/// <summary>
	/// Enables or dims the products that cost currency: slowing and turn need at least 2; rocket
	/// reflection needs 80 and must not be owned; rocket radius needs 100 and must not be owned;
	/// the sniper needs 200, must not be owned and needs no-ads. For example, 150 currency with
	/// nothing owned and no-ads bought enables every product except the sniper. Enabling means
	/// restoring interactable and destroying the dimming group.
	/// </summary>
	private void UpdateSkillStates(){
		if (countnow_currency < 2){
			if (!GameObject.Find("product_slowing").GetComponent<CanvasGroup>()){
				GameObject.Find("btnBuy_slowing").GetComponent<Button>().interactable = false;
				hidecg = GameObject.Find("product_slowing").AddComponent<CanvasGroup>();
				hidecg.blocksRaycasts = false;
				hidecg.ignoreParentGroups = false;
				hidecg.alpha = 0.3f;
			}
			if (!GameObject.Find("product_turn").GetComponent<CanvasGroup>()){
				hidecg = GameObject.Find("product_turn").AddComponent<CanvasGroup>();
				hidecg.blocksRaycasts = false;
				hidecg.ignoreParentGroups = false;
				hidecg.alpha = 0.3f;
			}

		}else{
			if (GameObject.Find("product_slowing").GetComponent<CanvasGroup>()){
				GameObject.Find("btnBuy_slowing").GetComponent<Button>().interactable = true;
				GameObject.Find("product_slowing").GetComponent<CanvasGroup>().interactable = true;
				Destroy(GameObject.Find("product_slowing").GetComponent<CanvasGroup>());
			}
			if (GameObject.Find("product_turn").GetComponent<CanvasGroup>()){
				GameObject.Find("product_turn").GetComponent<CanvasGroup>().interactable = true;
				Destroy(GameObject.Find("product_turn").GetComponent<CanvasGroup>());
			}
		}

		if (countnow_currency < 80 || countnow_rocket_reflection > 0){
			if (!GameObject.Find("product_rocket_reflection").GetComponent<CanvasGroup>()){
				GameObject.Find("btnBuy_rocket_reflection").GetComponent<Button>().interactable = false;
				hidecg = GameObject.Find("product_rocket_reflection").AddComponent<CanvasGroup>();
				hidecg.blocksRaycasts = false;
				hidecg.ignoreParentGroups = false;
				hidecg.alpha = 0.3f;
			}
		}else{
			if ((GameObject.Find("product_rocket_reflection").GetComponent<CanvasGroup>()) && (countnow_rocket_reflection <= 0)){
				GameObject.Find("btnBuy_rocket_reflection").GetComponent<Button>().interactable = true;
				GameObject.Find("product_rocket_reflection").GetComponent<CanvasGroup>().interactable = true;
				Destroy(GameObject.Find("product_rocket_reflection").GetComponent<CanvasGroup>());
			}
		}

		if (countnow_currency < 100 || countnow_rocket_radius > 0){
			if (!GameObject.Find("product_rocket_radius").GetComponent<CanvasGroup>()){
				GameObject.Find("btnBuy_rocket_radius").GetComponent<Button>().interactable = false;
				hidecg = GameObject.Find("product_rocket_radius").AddComponent<CanvasGroup>();
				hidecg.blocksRaycasts = false;
				hidecg.ignoreParentGroups = false;
				hidecg.alpha = 0.3f;
			}
		}else{
			if ((GameObject.Find("product_rocket_radius").GetComponent<CanvasGroup>()) && (countnow_rocket_radius <= 0)){
				GameObject.Find("btnBuy_rocket_radius").GetComponent<Button>().interactable = true;
				GameObject.Find("product_rocket_radius").GetComponent<CanvasGroup>().interactable = true;
				Destroy(GameObject.Find("product_rocket_radius").GetComponent<CanvasGroup>());
			}
		}

		if (countnow_currency < 200 || countnow_rocket_sniper > 0 || countnow_noads <= 0){
			if (!GameObject.Find("product_rocket_sniper").GetComponent<CanvasGroup>()){
				GameObject.Find("btnBuy_rocket_sniper").GetComponent<Button>().interactable = false;
				hidecg = GameObject.Find("product_rocket_sniper").AddComponent<CanvasGroup>();
				hidecg.blocksRaycasts = false;
				hidecg.ignoreParentGroups = false;
				hidecg.alpha = 0.3f;
			}
		}else{
			if ((GameObject.Find("product_rocket_sniper").GetComponent<CanvasGroup>()) && (countnow_rocket_sniper <= 0)){
				GameObject.Find("btnBuy_rocket_sniper").GetComponent<Button>().interactable = true;
				GameObject.Find("product_rocket_sniper").GetComponent<CanvasGroup>().interactable = true;
				Destroy(GameObject.Find("product_rocket_sniper").GetComponent<CanvasGroup>());
			}
		}
	}
    /// <summary>
    /// Polls the global counts each physics step. The rocket counts are only cached here and affect
    /// the panels the next time UpdateSkillStates runs, which happens when currency or no-ads
    /// changes.
    /// </summary>
    private void FixedUpdate(){
		if (countnow_skillTurn != g_global.countof_skillTurn){
			countnow_skillTurn = g_global.countof_skillTurn;
			GameObject.Find("availableTurn").GetComponent<Text>().text = g_global.lang_available+": <color=#ffffffff>"+countnow_skillTurn.ToString()+"</color>";
		}
		if (countnow_skillSlowing != g_global.countof_skillSlowing){
			countnow_skillSlowing = g_global.countof_skillSlowing;
			GameObject.Find("availableSlowing").GetComponent<Text>().text = g_global.lang_available+": <color=#ffffffff>"+countnow_skillSlowing.ToString()+"</color>";
		}

		if (countnow_rocket_reflection != g_global.countof_rocket_reflection){
			countnow_rocket_reflection = g_global.countof_rocket_reflection;
		}
		if (countnow_rocket_radius != g_global.countof_rocket_radius){
			countnow_rocket_radius = g_global.countof_rocket_radius;
		}
		if (countnow_rocket_sniper != g_global.countof_rocket_sniper){
			countnow_rocket_sniper = g_global.countof_rocket_sniper;
		}


		if (countnow_currency != g_global.countof_currency){
			countnow_currency = g_global.countof_currency;
			GameObject.Find("gamecurrency").GetComponent<Text>().text = g_global.countof_currency.ToString();
			//---/ skill state check /---
			UpdateSkillStates();
		}


		// A change in no-ads both toggles its own panel and can unlock or relock the sniper
		// through UpdateSkillStates.
		if (countnow_noads != g_global.countof_noads){
			countnow_noads = g_global.countof_noads;
			//---/ Prouduct check /---
			if (countnow_noads > 0){
				GameObject.Find("btnBuy_noad").GetComponent<Button>().interactable = false;
				hidecg = GameObject.Find("product_noad").AddComponent<CanvasGroup>();
				hidecg.blocksRaycasts = false;
				hidecg.ignoreParentGroups = false;
				hidecg.interactable = false;
				hidecg.alpha = 0.3f;
			}else{
				GameObject.Find("product_noad").GetComponent<CanvasGroup>().interactable = true;
				Destroy(GameObject.Find("product_noad").GetComponent<CanvasGroup>());
			}
			UpdateSkillStates();
		}
		//---/ Reward watch counter /---
		if (g_global.refviewad > 0){
			if (g_global.refviewad >= (DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond)){
				// The label shows the remaining whole minutes and zero-padded seconds. For
				// example, 95000 ms shows 1:35 and 65000 ms shows 1:05; a fresh cooldown starts at
				// 2:00.
				long ms_left = g_global.refviewad-(DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond);
				int seconds = TimeSpan.FromMilliseconds(ms_left).Seconds;
				string sectxt = string.Empty;
				if (seconds < 10){
					sectxt = "0"+seconds;
				}	else sectxt = seconds.ToString();

				countdownTxt.text = TimeSpan.FromMilliseconds(ms_left).Minutes+":"+sectxt;
			}else{
				// On expiry, the deadline is cleared, the free-diamond panel is enabled again and
				// the countdown is hidden.
				g_global.refviewad = 0;
				GameObject.Find("freediamonds").GetComponent<CanvasGroup>().interactable = true;
				Destroy(GameObject.Find("freediamonds").GetComponent<CanvasGroup>());
				countdownTxt.gameObject.SetActive(false);
			}
		}
		//---/ (g_global.refviewad > 0) /---

	}

	public void btnBack_Click (){
		if (g_global.sfx){
			g_global.AS_sfxs.clip = g_global.sfxsclick;
			g_global.AS_sfxs.Play();
		}
		// Plays the click sound when sound effects are on, then returns to the "sellvl" scene.
		Application.LoadLevel("sellvl");
	}
	public void btnRefreshBuy(){
		if (g_global.sfx){
			g_global.AS_sfxs.clip = g_global.sfxsclick;
			g_global.AS_sfxs.Play();
		}
		Debug.Log("Restore transaction!");
		// Asks the store to restore earlier purchases; any restored items then show up in the
		// polled global counts.
		SoomlaStore.RestoreTransactions();
	}

	/// <summary>
	/// Called by shop buttons with a product index; an index outside 0 to 9 does nothing. Index 0
	/// shows the rewarded video only when there is no cooldown or it has passed. For example, with
	/// a deadline still 60000 ms ahead, the press is ignored.
	/// </summary>
	public void buyProduct(int prodID){
		if (g_global.sfx){
			g_global.AS_sfxs.clip = g_global.sfxsclick;
			g_global.AS_sfxs.Play();
		}
		switch (prodID){
			case 0:
				bool ok = false;
				if (g_global.refviewad <= 0){
					ok = true;
				}else{
					if (g_global.refviewad <= (DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond)){
						ok = true;
						g_global.refviewad = 0;
					}
				}
				if(ok){
					Heyzap.HZIncentivizedAd.ShowWithOptions (new Heyzap.HZIncentivizedShowOptions { IncentivizedInfo = "rewarded_videoad" });
				}
			break;
			case 1:
				StoreInventory.BuyItem("slowing_ID");
			break;
			case 2:
				StoreInventory.BuyItem("turn_ID");
			break;
			case 3:
				StoreInventory.BuyItem("reflection_ID");
			break;
			case 4:
				StoreInventory.BuyItem("no_ads_ID");
			break;
			case 5:
				StoreInventory.BuyItem("diamonds_50_ID");
			break;
			case 6:
				StoreInventory.BuyItem("diamonds_100_ID");
			break;

			case 7:
				StoreInventory.BuyItem("rocket_reflection_ID");
			break;
			case 8:
				StoreInventory.BuyItem("rocket_radius_ID");
			break;
			case 9:
				// Guards the premium item again, so the message appears even though the button is
				// normally disabled.
				if(countnow_noads > 0){
					StoreInventory.BuyItem("rocket_sniper_ID");
				}else{
					g_global.AddMSG("Only for premium!");
				}
			break;
		}
	}
}
