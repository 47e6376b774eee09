/*
 * Writes a season-unlock requirement into its TextMesh (30 for season 2, otherwise 0) and hides
 * the message once that season's world can start.
 */
using UnityEngine;

public class seasonunlockmsg : MonoBehaviour {

	private @global @global;
	public int season = 1;

	void Start ()  {
		@global = GameObject.Find("global").GetComponent<@global>();
		
		int rq = 0;
		if(season == 2) {
			rq = 30;
		}
		
		GetComponent<TextMesh>().text = string.Format(@global.lang_seasonunlockmsg,rq);
		
		// проверим доступен ли уже сезон к посещению
		Soomla.Levelup.World w = @global.mainWorld.GetInnerWorldAt(season - 1);
		// Season is 1-based while inner worlds are indexed from zero, so season 2 reads index 1.
		if(w.CanStart()) gameObject.SetActive(false);
	}

}
