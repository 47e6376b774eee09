/*
 * Drives the win screen of a level. Awake looks up the shared global and maincam components, the
 * caption and score texts, up to three award images and four particle effects. Update watches
 * global.gamewin for changes, and when it turns true it records the win time, schedules the
 * caption effect and, for levels 1 and 2, reports achievement progress or stores it offline. While
 * gamewin is true, a negative global.gamescore selects a pass that counts trophies, computes the
 * score and writes the Soomla scores, ore cooldown and currency. Once gamescore is set, later
 * frames count the score up on screen and reveal the award images at staggered times.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events; 
using System;
using System.Linq;
using Soomla.Store;
using Soomla;
using Soomla.Levelup;

public class win : MonoBehaviour {

	private global global;
	private maincam maincam;
	private Text score;
	private Text caption;
	private GameObject award1;
	private GameObject award2;
	private GameObject award3;
	/// <summary>
	/// Each flag is set once that award's grow animation has finished and its effect and sound have
	/// played, so the reveal happens only once.
	/// </summary>
	bool getaward1,getaward2,getaward3;
	/// <summary>
	/// The last seen value of global.gamewin, which Update compares against to detect changes.
	/// </summary>
	bool lastgw;
	/// <summary>
	/// The time at which the caption effect is restarted; 0 means no restart is pending.
	/// </summary>
	private float timetoruneff;
	
	private GameObject wincaption_effect,winaward1_effect,winaward2_effect,winaward3_effect;
	
	/// <summary>
	/// wintime is when the win was seen, scoreincreaser is the value shown during the count-up, and
	/// scoreupdatetime is the earliest time of the next count-up step.
	/// </summary>
	private float wintime,scoreincreaser,scoreupdatetime;
	/// <summary>
	/// Trophy count from 0 to 3, which also decides how many award images are revealed and how they
	/// are laid out.
	/// </summary>
	private int awards;
	
	void Awake() {
		
		global = GameObject.Find ("global").GetComponent<global> ();
		maincam = GameObject.Find ("maincam").GetComponent<maincam> ();
		
		// When several children match, the last one found in GetComponentsInChildren order is
		// kept.
		foreach (Text ts in GetComponentsInChildren<Text>()) {
			if (ts.name.Equals ("capt_win")) {
				caption = ts;
			}
			if (ts.tag.Equals("score"))
			{
				score = ts;
			}
		}
		
		Image[] tis = GetComponentsInChildren<Image>();
		int fc = 0;
		// The first three Images tagged "award", in hierarchy order, become award1 to award3; that
		// order decides which image appears first.
		foreach (Image ti in tis) {
			if(ti.tag == "award") {
				if(fc>2) {break;}
				if(fc==0) {award1 = ti.gameObject;}
				if(fc==1) {award2 = ti.gameObject;}
				if(fc==2) {award3 = ti.gameObject;}
				fc++;
			}
		}
				
		tis = null;
		
		// Clearing gamewin and copying it into lastgw makes Update react only to a win that
		// happens after this screen exists.
		global.gamewin = false;
		lastgw = global.gamewin;
		timetoruneff = 0f;
		
		// These effects are found scene-wide by tag, not among this object's children.
		wincaption_effect = GameObject.FindGameObjectWithTag("guieffect_wincaption");
		winaward1_effect = GameObject.FindGameObjectWithTag("guieffect_winaward1");
		winaward2_effect = GameObject.FindGameObjectWithTag("guieffect_winaward2");
		winaward3_effect = GameObject.FindGameObjectWithTag("guieffect_winaward3");
	}
	
	/// <summary>
	/// Calling Stop before Play restarts the caption particles from the beginning even if they are
	/// still playing.
	/// </summary>
	public void rerunEffects() {
		wincaption_effect.GetComponent<ParticleSystem>().Stop();
		wincaption_effect.GetComponent<ParticleSystem>().Play();
	}
	
	void Start() {
		
		wintime = 0f;
		scoreincreaser = 0f;
		scoreupdatetime = 0f;
		
		// The store is initialized only when it is not already initialized, and a failure is
		// logged without stopping this screen.
		try {
			if(!SoomlaStore.Initialized) {
				SoomlaStore.Initialize (new TTLG_StoreAsset());
			}
		} catch (Exception ex) {
			Debug.Log (ex);
		}
	}
	
	void Update() {
		
		// This runs on every change of gamewin, but the work is done only when it turns true.
		if(global.gamewin != lastgw) {
			if(global.gamewin == true) {
					
				// The caption effect is restarted 0.5 s after the win, by the check at the end of
				// Update.
				timetoruneff = Time.time + 0.5f;		
				wintime = Time.time;
				
				if(maincam.level == 1 || maincam.level == 2) {
					// Progress is 50 for each completed level among the first two levels of the
					// first inner world, so it is 0, 50 or 100.
					double lvlcmpl_scorecount = 0;
					
					Soomla.Levelup.Level curlvl = (Soomla.Levelup.Level)global.mainWorld.GetInnerWorldAt(0).GetInnerWorldAt(0);
					if(curlvl.IsCompleted() == true) {
						lvlcmpl_scorecount += 50;
					}
					curlvl = (Soomla.Levelup.Level)global.mainWorld.GetInnerWorldAt(0).GetInnerWorldAt(1);
					if(curlvl.IsCompleted() == true) {
						lvlcmpl_scorecount += 50;
					}
					
					// When the user is not authenticated, or Social.localUser is null, the value
					// is stored under the "_offline" key; when special is true and localUser is
					// not null, nothing is reported or stored.
					if(Social.localUser != null) {
						if(global.special == false) {
							if(Social.localUser.authenticated) {
								Social.ReportProgress(GPGC.achievement_ready_to_battle,lvlcmpl_scorecount,global.callback);
							} else {
								global.writeAESvalue(GPGC.achievement_ready_to_battle+"_offline",lvlcmpl_scorecount.ToString ());
							}
						}
					} else {
						global.writeAESvalue(GPGC.achievement_ready_to_battle+"_offline",lvlcmpl_scorecount.ToString ());
					}
				}
			}
					
			lastgw = global.gamewin;
		}
		
		if(global.gamewin) {
			if(global.gamescore<0f) {
				float tappoints = 0f;
				// Trophies are counted in awards, from 0 to 3: all stars, within the time limit, and
				// within the tap limit. Collecting every ore switches both limits to their
				// _withores values. With no stars there are no trophies.
				if(maincam.curscore>0) {
					if(maincam.curscore == global.starscount) {
						awards++;
					}
					if(maincam.ores.Count == global.orescount) {
						if(global.gametime <= global.lvlendtime_withores) {	//Time fast award
							awards++;
						}
					} else if(global.gametime <= global.lvlendtime) {
						awards++;
					}
					if(maincam.ores.Count == global.orescount) {
						if(global.tapcounter <= global.lvltaps_withores) {
							awards++;
						}
					} else if (global.tapcounter <= global.lvltaps) {
						awards++;
					}
				}
				// The trophy count goes into the score at index 2 of Scores.Values; index 0 holds
				// the points and index 1 the ore count, so this code depends on that order.
				Soomla.Levelup.Score awardscore = Enumerable.ElementAt(global.currentLevel.Scores.Values,2);
				awardscore.SetTempScore(awards);
                awardscore.Reset(true);
				
				// For example, with a limit of 60 and gametime 48 the coefficient is 1 + 12/60 =
				// 1.2. Because of the clamp and the 0.2 floor, it ranges from 0.2 to just under 2.
				float timecoef = 1;
				float starpoints = 0;
				if(maincam.curscore>0) {
					// For example, 3 stars on level 2 of season 1 give 3 × (485 + 10 + 10) = 1515.
					starpoints = (maincam.curscore) * (485 + 5*maincam.level + 10*maincam.season);
					if(maincam.ores.Count == global.orescount) {
						float bnus_timerate = global.lvlendtime_withores - global.gametime;
						// Clamping the time difference to just under the limit keeps its ratio to
						// the limit between -1 and 1.
						if(System.Math.Abs(bnus_timerate)>global.lvlendtime_withores) {
							if(bnus_timerate>0) {
								bnus_timerate = global.lvlendtime_withores-0.001f;
							} else {
								bnus_timerate = -1*(global.lvlendtime_withores-0.001f);
							}
						}
						timecoef += bnus_timerate / global.lvlendtime_withores;
					} else {
						float bnus_timerate = global.lvlendtime - global.gametime;
						if(System.Math.Abs(bnus_timerate)>global.lvlendtime) {
							if(bnus_timerate>0) {
								bnus_timerate = global.lvlendtime-0.001f;
							} else {
								bnus_timerate = -1*(global.lvlendtime-0.001f);
							}
						}
						timecoef += bnus_timerate / global.lvlendtime;
					}
					if(timecoef<0.2f) {
						timecoef = 0.2f;
					}
					
					// At or under the tap limit the bonus is 500 plus 50 per spare tap; over the
					// limit it is 500 minus 50 per extra tap, and 0 once there are 10 or more
					// extra taps. For example, with a limit of 20, 17 taps give 650 and 24 taps
					// give 300.
					float lmtbnus_coeftap = 500;
					if(maincam.ores.Count == global.orescount) {
						if(global.tapcounter<=global.lvltaps_withores) {
							tappoints += lmtbnus_coeftap + (global.lvltaps_withores-global.tapcounter) * 50;
						} else {
							if((global.tapcounter-global.lvltaps_withores)*50<lmtbnus_coeftap) {
								tappoints += lmtbnus_coeftap - (global.tapcounter-global.lvltaps_withores) * 50;
							}
						}
					} else {
						if(global.tapcounter<=global.lvltaps) {
							tappoints += lmtbnus_coeftap + (global.lvltaps-global.tapcounter) * 50;
						} else {
							if((global.tapcounter-global.lvltaps)*50<lmtbnus_coeftap) {
								tappoints += lmtbnus_coeftap - (global.tapcounter-global.lvltaps) * 50;
							}
						}
					}
					
				} else {
					// Without stars, the score is 10 plus the level and season terms, and timecoef
					// stays 1.
					tappoints = 10;
				}
				// Continuing the examples, (650 + 1515 + 200 + 0) × 1.2 = 2838.
				global.gamescore = Mathf.Round((tappoints+starpoints+100*maincam.level+500*(maincam.season-1))*timecoef);
				Soomla.Levelup.Score partscore = Enumerable.ElementAt(global.currentLevel.Scores.Values,0);
				partscore.SetTempScore(global.gamescore);
                partscore.Reset(true);
				
				// The count-up starts from zero on the frame after this one, since gamescore is no
				// longer negative.
				scoreincreaser = 0;
				scoreupdatetime = Time.time + 0.02f;
				
				// Only when ores were collected does this lower loopforendore on the matching
				// level record, set its unblock time, save the list and give 10 currency per ore.
				// If no record matches, the list is not saved, but the currency is still given.
				if(maincam.ores.Count>0) {
					global.ttlg_level found_level = global.listoflevels.Find(delegate(global.ttlg_level obj) {return obj.level_id.Equals(global.currentLevel.ID);});
					if(found_level!=null) {
						found_level.loopforendore = found_level.loopforendore - 1;
						
						// Ticks / TicksPerMillisecond is the current time in milliseconds. Integer
						// Random.Range excludes its upper bound, so this adds 1 to 11 hours.
						found_level.timetounblockore = (System.DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond) + (UnityEngine.Random.Range(1,12)*3600000);
						
						global.writeAESvalue("listoflevels",global.SerializeObject(global.listoflevels));
					}
					
					StoreInventory.GiveItem("diamond_currency_ID",maincam.ores.Count*10);
				}
				
				partscore = Enumerable.ElementAt(global.currentLevel.Scores.Values,1);
				partscore.SetTempScore(maincam.ores.Count);
                partscore.Reset(true);
				
				global.currentLevel.ResetScores(true);
				
				// Each world's first score is set to the sum of the positive trophy records of its
				// levels; for example, levels with 3, 0 and 2 give 5.
				foreach(Soomla.Levelup.World w in global.mainWorld.InnerWorldsList) {
					double s = 0;
					foreach(Soomla.Levelup.Level l in w.InnerWorldsList) {
						if(Enumerable.ElementAt(l.Scores.Values,2).Record>0) {
							s += Enumerable.ElementAt(l.Scores.Values,2).Record;
						}
					}
					w.SetScoreValue(Enumerable.ElementAt(w.Scores.Values,0).ID,s);
					w.ResetScores(true);
				}
			} else {
				// Each step adds 1/40 of the final score every 0.02 s, so the count-up takes about
				// 40 steps. Any overshoot is snapped back to the exact score.
				if(scoreincreaser != global.gamescore) {
					if(scoreincreaser>global.gamescore) {
						scoreincreaser = global.gamescore;
						score.text = scoreincreaser.ToString ();
					} else {
						if(Time.time>=scoreupdatetime) {
							scoreincreaser += global.gamescore / 40;
							score.text = Mathf.Floor(scoreincreaser).ToString();					
							scoreupdatetime = Time.time + 0.02f;
						}
					}
				}
			}
			
			// One trophy is centered with its rotation cleared, two are placed at x = -50 and x =
			// 50, and three keep their positions from the scene.
			if(awards==1) {
				award1.transform.localPosition = new Vector3(0,award1.transform.localPosition.y,award1.transform.localPosition.z);
				award1.transform.eulerAngles = Vector3.zero;
			}
			if(awards==2) {
				award1.transform.localPosition = new Vector3(-50,award1.transform.localPosition.y,award1.transform.localPosition.z);
				award2.transform.localPosition = new Vector3(50,award2.transform.localPosition.y,award2.transform.localPosition.z);
			}

			// Each frame, the effects follow their targets: the target's position, 10 units
			// higher, is treated as a screen point and converted to world space, then local z is
			// set to -1.
			winaward1_effect.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(award1.transform.position.x,award1.transform.position.y+10,0));
			winaward1_effect.transform.localPosition = new Vector3(winaward1_effect.transform.localPosition.x,winaward1_effect.transform.localPosition.y,-1);
			winaward2_effect.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(award2.transform.position.x,award2.transform.position.y+10,0));
			winaward2_effect.transform.localPosition = new Vector3(winaward2_effect.transform.localPosition.x,winaward2_effect.transform.localPosition.y,-1);
			winaward3_effect.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(award3.transform.position.x,award3.transform.position.y+10,0));
			winaward3_effect.transform.localPosition = new Vector3(winaward3_effect.transform.localPosition.x,winaward3_effect.transform.localPosition.y,-1);
			wincaption_effect.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(caption.transform.position.x,caption.transform.position.y,0));
			wincaption_effect.transform.localPosition = new Vector3(wincaption_effect.transform.localPosition.x,wincaption_effect.transform.localPosition.y,-1);

			// The awards are revealed at 1.2, 1.6 and 2.0 s after the win. While the image width
			// is still 0 or less, Play is called again each frame. Once the width is positive and
			// the animation has stopped, the effect restarts and the slap sound plays if sfx is
			// on.
			if(Time.time >= wintime + 1.2f && getaward1 == false && awards>0) {
				if(((RectTransform)award1.transform).sizeDelta.x<=0) {
					award1.GetComponent<Animation>().Play();
				} else {
					if(award1.GetComponent<Animation>().isPlaying == false) {
						winaward1_effect.GetComponent<ParticleSystem>().Stop();
						winaward1_effect.GetComponent<ParticleSystem>().Play();
						if(global.sfx == true) {
							global.AS_sfxs.clip = global.sfxslap;
							global.AS_sfxs.Play();
						}
						getaward1 = true;
					}
				}
			}
			// This is the same reveal for the second award, which needs at least two trophies.
			if(Time.time >= wintime + 1.6f && getaward2 == false && awards>1) {
				if(((RectTransform)award2.transform).sizeDelta.x<=0) {
					award2.GetComponent<Animation>().Play();
				} else {
					if(award2.GetComponent<Animation>().isPlaying == false) {
						winaward2_effect.GetComponent<ParticleSystem>().Stop();
						winaward2_effect.GetComponent<ParticleSystem>().Play();
						if(global.sfx == true) {
							global.AS_sfxs.clip = global.sfxslap;
							global.AS_sfxs.Play();
						}
						getaward2 = true;
					}
				}
			}
			// This is the same reveal for the third award, which needs all three trophies.
			if(Time.time >= wintime + 2f && getaward3 == false && awards>2) {
				if(((RectTransform)award3.transform).sizeDelta.x<=0) {
					award3.GetComponent<Animation>().Play();
				} else {
					if(award3.GetComponent<Animation>().isPlaying == false) {
						winaward3_effect.GetComponent<ParticleSystem>().Stop();
						winaward3_effect.GetComponent<ParticleSystem>().Play();
						if(global.sfx == true) {
							global.AS_sfxs.clip = global.sfxslap;
							global.AS_sfxs.Play();
						}
						getaward3 = true;
					}
				}
			}
		}
		// Resetting timetoruneff to 0 after the restart makes the caption effect fire once per
		// win.
		if(Time.time >= timetoruneff && timetoruneff > 0) {
			rerunEffects();
			timetoruneff = 0;
		}
	}

}
