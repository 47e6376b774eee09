/*
 * Sets up one level button on the selection screen, once at start, from the Soomla world held by
 * the global object. It finds the level from its one-based season and level fields and opens
 * gates. It then either tints the button by completion and greys award sprites by a score record,
 * or shows it as locked and untappable. It shows or hides the diamond ore markers from the
 * matching entry in the global level list. It also fills the child text meshes with the level
 * number, the best score and the fastest time.
 */
using UnityEngine;
using Soomla.Levelup;
using System;
using System.Linq;
using UnityEngine.UI;

public class lvlselector : MonoBehaviour {
    private global global;
    /// <summary>
    /// One-based numbers: subtracting one turns them into inner world indexes, so season 1 level 1
    /// reads index 0 twice.
    /// </summary>
    public int level = 1;
    public int season = 1;

    void Awake() {
    }
	void Start () {
        this.global = GameObject.Find("global").GetComponent<global>();
        Level curlvl = (Level)this.global.mainWorld.GetInnerWorldAt(this.season - 1).GetInnerWorldAt(this.level - 1);

        // The level's gate is opened before the CanStart checks below, so they see it open.
        if (curlvl.Gate != null && curlvl.Gate.IsOpen() == false) {
            curlvl.Gate.Open();
        }
        // On the fourteenth level, a startable level also opens the next season's gate. The
        // one-based season used as a zero-based index points one season ahead: season 1 reads
        // index 1.
        if (this.level == 14 && curlvl.CanStart() && this.global.mainWorld.GetInnerWorldAt(this.season) != null) {
            this.global.mainWorld.GetInnerWorldAt(this.season).Gate.Open();
        }
        // If the season's own world cannot start, the whole button is deactivated.
        if (this.global.mainWorld.GetInnerWorldAt(this.season - 1).CanStart() == false) {
            gameObject.SetActive(false);
        } else {
            if (curlvl.CanStart() == true) {
                if (curlvl.IsCompleted() == false) {
                    this.GetComponent<SpriteRenderer>().color = new Color(255/255f, 200/255f, 0/255f);
                } else {
                    this.GetComponent<SpriteRenderer>().color = new Color(204/255f, 1, 120/255f);
                }

                // i counts only children named lvlaward, in the order GetComponentsInChildren
                // returns them. Each is greyed when the third score's record is below its
                // threshold: the first below 1, the third below 2, the second below 3. For
                // example, a record of 2 greys only the second award.
                int i = 0;
                SpriteRenderer[] cmps = GetComponentsInChildren<SpriteRenderer>();
                foreach (SpriteRenderer cmp in cmps) {
                    if (cmp.name == "lvlaward") {
                        i++;
                        if (curlvl.Scores.Values.ElementAt(2).Record < 1 && i == 1) {
                            cmp.color = new Color(178 / 255f, 178 / 255f, 178 / 255f);
                        }
                        if (curlvl.Scores.Values.ElementAt(2).Record < 2 && i == 3) {
                            cmp.color = new Color(178 / 255f, 178 / 255f, 178 / 255f);
                        }
                        if (curlvl.Scores.Values.ElementAt(2).Record < 3 && i == 2) {
                            cmp.color = new Color(178 / 255f, 178 / 255f, 178 / 255f);
                        }
                    }
                }

                // List.Find gives null when no entry has this level's ID, and the else branch
                // below then hides both diamond objects.
                global.ttlg_level gitem = this.global.listoflevels.Find(
                            delegate (global.ttlg_level obj) {
                                return obj.level_id.Equals(curlvl.ID);
                            }
                            );
                if (gitem != null) {
                    // A non-positive loopforendore hides both diamond objects. Otherwise the
                    // unlock time is compared in milliseconds of DateTime ticks: while it lies
                    // ahead, the diamond is drawn semi-transparent and the unlock time stays
                    // shown; once it has passed, the unlock time is hidden.
                    if (gitem.loopforendore <= 0) {
                        transform.FindChild("diamond").gameObject.SetActive(false);
                        transform.FindChild("diamondunlocktime").gameObject.SetActive(false);
                    } else {
                        if (gitem.timetounblockore > DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond) {
                            transform.FindChild("diamond").gameObject.GetComponent<SpriteRenderer>().color = new Color32(255, 255, 255, 100);
                        } else {
                            transform.FindChild("diamondunlocktime").gameObject.SetActive(false);
                        }
                    }
                } else {
                    transform.FindChild("diamond").gameObject.SetActive(false);
                    transform.FindChild("diamondunlocktime").gameObject.SetActive(false);
                }
                
            } else {                
                // Locked level: the lvlselector_close sprite is used when found. The collider is
                // disabled so the button cannot be tapped, all children are hidden and the
                // sprite's alpha is halved.
                Sprite spr = Array.Find(global.currentsprites, item => item.name == "lvlselector_close");
                if (spr) {
                    this.GetComponent<SpriteRenderer>().sprite = spr;
                }
                GetComponent<CircleCollider2D>().enabled = false;
                for (int i = 0; i < transform.childCount; i++) {
                    transform.GetChild(i).gameObject.SetActive(false);
                }
                Color tmpc = this.GetComponent<SpriteRenderer>().color;
                tmpc.a = 0.5f;
                this.GetComponent<SpriteRenderer>().color = tmpc;
            }
        }
        // Every text mesh not named bestscore first gets the level number, and the time branch
        // below then overwrites that text on the one named time. The best score shows the first
        // score's record, or a blank when it is zero or less.
        foreach (TextMesh cmp in gameObject.GetComponentsInChildren<TextMesh>()) {
            if (cmp.name == "bestscore") {
                if (curlvl.Scores.Values.ElementAt(0).Record > 0) {
                    cmp.text = curlvl.Scores.Values.ElementAt(0).Record.ToString();
                } else {
                    cmp.text = string.Empty;
                }
            } else {
                cmp.text = this.level.ToString();
            }
            if (cmp.name == "time") {
                long msecs = curlvl.GetFastestDurationMillis();
                // The whole seconds are shown. The integer division already truncates before
                // CeilToInt. For example, 65345 ms displays as 65.34.
                int secs = (int)TimeSpan.FromMilliseconds(msecs).TotalSeconds;
                int hundredths = Mathf.CeilToInt(TimeSpan.FromMilliseconds(msecs).Milliseconds / 10);                
                // A duration of zero or less leaves the text blank.
                if (msecs > 0) {
                    cmp.text = "<color=#ffffffff>" + secs.ToString() + "</color>." + hundredths.ToString("00") + string.Empty;
                } else {
                    cmp.text = string.Empty;
                }
            }
        }
    }
}
