using UnityEngine;

public class rocketplayer_collider3d : MonoBehaviour {
	private rocketplayer parentRocket;
	private @global @global;
	
	void Awake() {
		@global = GameObject.Find("global").GetComponent<@global>();
		parentRocket = GetComponentInParent<rocketplayer>();
	}
	
	/**
	 * При пересечении корабля на уровне с ядром, игра проиграна
	 * и корабль взрывается, данный класс является копией rocketplayer, 
	 * только для 3D (область перехода)
	 * */
	void OnTriggerEnter(Collider other) {
		if(@global.gameover) return;	// игра окончена
		
		if(other.tag == "core") {
			// останавливаем замедление времени
			Time.timeScale = 1f;
			parentRocket.direction.Normalize();
			Physics.gravity = new Vector3(parentRocket.direction.x,parentRocket.direction.y,0f);

			@global.currentLevel.End(false);
			
			Instantiate(parentRocket.explosion, transform.position, transform.rotation);
			
			if(@global.sfx) {
				@global.AS_sfxs.clip = @global.explosion;
				@global.AS_sfxs.Play();
			}

			@global.gui_ingame.SetActive(false);
			@global.gui_gameover.SetActive(true);
			@global.currentScreen = @global.gScreen.GameOver;
			@global.gameover = true;
			@global.gameover_counts++;

			// выводим полноэкранную рекламу
			if((@global.gameover_counts % 8) == 0) {
				@global.currentScreen = @global.gScreen.WinBanner;
				@global.Banner();
				@global.showInterstitial();
			} else {
				@global.Banner();
			}

			// This collider sits on a child object, so the parent ship is destroyed.
			Destroy(transform.parent.gameObject);
		}
	}
}
