using UnityEngine;
using System;
using System.Collections.Generic;

/**
 * Класс отвечающий за логику поведения на игровом уровне.
 * */
public class rocketplayer : MonoBehaviour {

	[HideInInspector]
	public class cline
	{
		public int clID;				// id линии 
		public Vector2 point1 = Vector2.zero;	// координаты начала линии
		public Vector2 point2 = Vector2.zero;	// координаты конца линии
	}
	
	private @global @global;
	private maincam maincam;
	private gameloop gameloop;
	//
	public Vector2 pp1;
	public Vector2 pp2;
	public Vector2 tp1;
	public Vector2 tp2;
	[HideInInspector]
	public Vector2 direction = Vector2.up;
	/**
	 * Направление вращения.
	 * */
	private enum Direction { ClockWise, CounterClockWise }
	/**
	 * Перечисление доступных типов корабля.
	 * */
	private enum RocketType { Standart, Sniper, Reflection, Radius }
	private RocketType typeofrocket;

	public GameObject line;
	public GameObject explosion;
	private int lastAnchorID;
	private float lastDist;
	private float speed = 3.5f;
	
	private Vector3 newvec;
	private float deltaAngle;
	private Vector3 forangles;
	private Vector3 rotvector;

	private Vector3 tmpvec3;
	private Quaternion rotation;
	private Quaternion rotation_core;

	// радиус вращения корабля вокруг якоря
	public float radius;

	private ParticleSystem windeffect;	// эффект ветра
	private LineRenderer linerdr;

	private float maxanchorradius;
	[HideInInspector]
	/**
	 * Список активных линий {@see cline).
	 * Линии создают боковые стены уровня и добавляют в список при активации данных моментов, в случае с
	 * зеркальным отражателем этот список нужен
	 * для проверки отходящих лучей на пересечение их с одной из линией.
	 * */
	public List<cline> listofclines;
	public List<cline> listofintersects;
	private TrailRenderer trFire;

	private Vector2 crossPoint = Vector2.zero;
	private float lastDist_mirror = 1000f;
	private Vector2 crossPoint_mirror = Vector2.zero;
	private Vector2 direction_mirror = Vector2.up;
	private Vector3 angle_mirror = Vector3.zero;

	void Start () {
		@global = GameObject.Find("global").GetComponent<@global>();
		maincam = GameObject.Find("maincam").GetComponent<maincam>();
		gameloop = GameObject.Find("gameloop").GetComponent<gameloop>();

		listofclines = new List<cline>();
		listofintersects = new List<cline>();
		
		typeofrocket = RocketType.Standart;

		// Проверить, является ли корабль премиум-героем, в таком случае активируем специфический функционал
		if(gameObject.name.Contains("premium")) {
			typeofrocket = RocketType.Sniper;
		}

		// Размещаем корабль на стартовой позиции уровня
		windeffect = transform.FindChild("windeffect").GetComponent<ParticleSystem>();
		transform.position = @global.player_startposition;
		transform.eulerAngles = @global.player_startrotation;
		
		// Repeat wraps the angle into 0..360 before it becomes a velocity vector of length speed.
		direction = @global.get_vd(Mathf.Repeat(transform.eulerAngles.z,360f),speed);

		// Определяем якорь
		GameObject go = GameObject.Find("startorbit");
		maxanchorradius = go.transform.FindChild("orbit").GetComponent<CircleCollider2D>().radius;
		lastAnchorID = go.transform.FindChild("orbit").GetComponent<CircleCollider2D>().GetInstanceID();
		deltaAngle = transform.eulerAngles.z - go.transform.FindChild("orbit").transform.eulerAngles.z;
		gameloop.anchor = go.transform.FindChild("orbit").transform;
		gameloop.anchor_core = go.transform.FindChild("core").gameObject;
		
		if(gameloop.anchor_core.GetComponent<Animation>().isPlaying) 
			gameloop.anchor_core.GetComponent<Animation>().Stop();
		
		radius = Vector2.Distance(gameObject.transform.position, gameloop.anchor.position);

		// Выключаем эффекты ветра
		if(windeffect.isPlaying) windeffect.Stop();
		lastDist = 0f;
		gameloop.cw = @global.player_startdirection_cw;
		
		line = (GameObject)Instantiate(line);
		linerdr = line.GetComponent<LineRenderer>();
		line.SetActive(false);

		// подготовка данных для реализации "орбитального" обращения корабля вокруг якоря
		forangles = new Vector3();
		rotvector = Vector3.forward;
		tmpvec3 = Vector3.zero;
		rotation = new Quaternion();
		rotation_core = new Quaternion();
		
		trFire = GetComponentInChildren<TrailRenderer>();
	}
	
	void FixedUpdate () {
	}

	/**
	 * Обработка логики корабля.
	 * */
	void Update () {
		// Пауза игры
		if(@global.gamepause) { 
			// While paused the trail lifetime is stretched so the trail does not fade out; it is
			// restored to 0.5 once play resumes.
			if(trFire.time != 300) {
				trFire.time = 300;
			}
			return;
		}
		if(trFire.time != 0.5f) {
			trFire.time = 0.5f;
		}

		// Игра окончена
		if(@global.gameover) return;

		// Корабль вращается вокруг якоря
		if(gameloop.anchor != null) {
			if(gameloop.tapped) {
				if(!@global.gamestarted) {
					@global.currentLevel.Start();
					@global.gamestarted = true;
				}

				gameloop.anchor_core.GetComponent<Animation>().Play();
				
				// Clearing the anchor switches Update to free flight on the next frame; the core
				// has to be read before these two lines null it.
				gameloop.anchor = null;
				gameloop.anchor_core = null;
				
				windeffect.Play();
				gameloop.redraw_button_slowing = true;
				gameloop.redraw_button_turn = true;

				if(Time.timeScale != 1f) Time.timeScale = 1f;
				if(@global.sfx) {
					@global.AS_sfxs.clip = @global.fromorbit;
					@global.AS_sfxs.Play();
				}
				@global.tapcounter++;
				
				// Only the Sniper type speeds up after release, and it is set back to 3.5 when it
				// catches the next orbit.
				if(typeofrocket == RocketType.Sniper) speed = 4.7f; // скорость корабля после отрыва от орбиты
				direction = @global.get_vd(Mathf.Repeat(transform.eulerAngles.z, 360f), speed);
				gameloop.tapped = false;
			} else {
				// анимация изменения радиуса орбиты при расширении вращения якоря
				if(gameloop.newradius) {
					if(maxanchorradius != radius) {
						// The radius grows toward the collider radius by at most 2 units per
						// second, and the ship is moved out along the same anchor angle so the
						// growth is smooth.
						radius = Mathf.MoveTowards(radius,maxanchorradius,2f * Time.deltaTime);
						newvec = gameloop.anchor.position - transform.position;
						newvec.Normalize();
						float angle = Mathf.Atan2(newvec.y, newvec.x) * Mathf.Rad2Deg;
						float oldz = transform.position.z;
						transform.position = gameloop.anchor.position - (Vector3)@global.get_vd(angle, radius); // vector2
						// Restore the original z, because get_vd gives a 2D vector that would set
						// z to the anchor's z.
						tmpvec3.Set(transform.position.x, transform.position.y, oldz);
						transform.position = tmpvec3;
					} else {
						gameloop.newradius = false;
					}
				}

				// Angle in degrees that covers an arc of speed*dt along a circle of this radius,
				// so the linear speed stays the same on any orbit. Example: speed 3.5, dt 0.02,
				// radius 1 gives 0.07*360/6.283, about 4 degrees per frame. A zero radius would
				// divide by zero.
				float arc = ((speed * Time.deltaTime) * 360) / (2 * Mathf.PI * radius);
				// вращаемся вокруг якоря
				if(gameloop.cw) {
					transform.RotateAround(gameloop.anchor.position, rotvector, -1f * arc);
				} else {
					transform.RotateAround(gameloop.anchor.position, rotvector, arc);
				}

				// Ориентация корабля во время полёта вокруг якоря
				newvec = gameloop.anchor.position - transform.position;
				newvec.Normalize();
				float z = Mathf.Atan2(newvec.y, newvec.x) * Mathf.Rad2Deg;
				// Rounding to three decimals damps tiny frame-to-frame jitter in the heading.
				z = (float)Math.Round(z,3);

				if(gameloop.cw) {
					// Facing is perpendicular to the anchor line: minus 90 for counter-clockwise,
					// and a further 180 for clockwise so the nose points along the direction of
					// travel.
					forangles.Set(0, 0, z - 90f - 180f);
					rotation.eulerAngles = forangles;
					// The core turns with the ship but keeps the angle offset it had when the ship
					// latched on, stored in deltaAngle.
					forangles.Set(0, 0, (z - 90f - 180f) + deltaAngle);
					rotation_core.eulerAngles = forangles;
				} else {
					forangles.Set(0, 0, z - 90f);
					rotation.eulerAngles = forangles;
					forangles.Set(0, 0, (z - 90f) + deltaAngle);
					rotation_core.eulerAngles = forangles;
				}

				transform.rotation = rotation;
				gameloop.anchor_core.transform.rotation = rotation_core;
				
				// одна только прорисовка линии от якоря до корабля
				if(!line.activeSelf) line.SetActive(true);
				// z is fixed at 1 for both ends so the link line is drawn at one depth whatever
				// the ship's z is.
				tmpvec3.Set(gameloop.anchor.position.x, gameloop.anchor.position.y, 1f);
				linerdr.SetPosition(0, tmpvec3);
				tmpvec3.Set(transform.position.x, transform.position.y, 1f);
				linerdr.SetPosition(1, tmpvec3);

				@global.linklineLength = radius;
			}
		} else {		// Корабль летит '''не околачиватся около якоря'''...

			if(line.activeSelf) line.SetActive(false);

			if(gameloop.reflect) {	// Режим отражения
				Vector2 normal = Vector2.zero;
				Vector2 oldpoint = Vector2.zero;
				float dist = 1000f;
				int i = 0;

				// Ищем точку пересечения траектории корабля с линиями отражения и нормаль к линии
				foreach(cline item in listofclines) {
					// The first wall always sets the candidate. Later walls replace it only when
					// their hit is no farther than lastDist_mirror, which stays 1000 here, so in
					// practice the last wall that intersects wins.
					if(i > 0) {
						try {
							oldpoint = @global.getPointOfIntersection(transform.position, (Vector2)transform.position + (direction * Time.deltaTime), item.point2, item.point1);
							dist = Vector2.Distance(oldpoint, transform.position);

							if(dist <= lastDist_mirror) {
								normal = new Vector2(item.point2.y - item.point1.y, item.point1.x - item.point2.x);
								crossPoint_mirror = oldpoint;
							}
						} catch(Exception) { }
					} else {
						try {
							oldpoint = @global.getPointOfIntersection(transform.position, (Vector2)transform.position + (direction * Time.deltaTime), item.point2, item.point1);
							dist = Vector2.Distance(oldpoint, transform.position);

							normal = new Vector2(item.point2.y - item.point1.y, item.point1.x - item.point2.x);
							crossPoint_mirror = oldpoint;
						} catch(Exception) { }
					}
					i++;
				}
				
				// Reflection d - 2n(d·n) with a unit normal. Example: d=(1,-1), n=(0,1) gives
				// (1,1).
				normal.Normalize();
				direction_mirror = direction - (2 * normal) * (direction.x * normal.x + direction.y * normal.y);
				angle_mirror = new Vector3(0, 0, Mathf.Atan2(direction_mirror.y, direction_mirror.x) * Mathf.Rad2Deg);

				// dist stays at 1000 only when no wall gave a crossing; in that case the ship
				// keeps its course.
				if(dist < 1000f) {
					transform.position = crossPoint_mirror;
					direction = direction_mirror;
					transform.eulerAngles = angle_mirror;
				}
				
				transform.position = transform.position + (Vector3)(direction * Time.deltaTime);
			} else {				// обычный режим
				transform.position = transform.position + (Vector3)(direction * Time.deltaTime);
			}
		}	// Корабль летит '''не околачиватся около якоря'''...
		
		gameloop.rocket = transform;
		gameloop.tapped = false;
	}
	
	/**
	 * При пересечении корабля на уровне с ядром, игра проиграна
	 * и корабль взрывается
	 * */
	void OnTriggerEnter2D(Collider2D other) {
		if(@global.gameover) return;	// игра окончена

		// In reflect mode a wall does not kill; it is recorded as a mirror line further down.
		if(other.tag.Equals("core") || (other.tag.Equals("border") && !gameloop.reflect)) {
			// останавливаем замедление времени
			Time.timeScale = 1f;
			direction.Normalize();
			// The normalised flight direction is set as gravity before the explosion is spawned.
			Physics.gravity = new Vector3(direction.x, direction.y, 0f);
			
			@global.currentLevel.End(false);

			Instantiate(explosion, transform.position, transform.rotation);
			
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
			
			// Destroying the ship ends its Update; the gameover flag set above blocks the other
			// trigger handlers until then.
			Destroy(gameObject);
		}
		
		// добавление зеркального пересечения в режиме отражения
		if(other.tag.Equals("border") && gameloop.reflect) {
			drawborder db = other.GetComponentInParent<drawborder>();
			
			// получим координаты точек препятствия с которым корабль пересёкся
			for( int i = 0; i < db.borderlineIDs.Count; i++ ) {
				if(db.borderlineIDs[i] == other.gameObject.GetInstanceID()) {
					@global.borderBeginPoint = db.borderlines[i][0];
					@global.borderEndPoint = db.borderlines[i][1];
					break;
				}
			}

			// One entry per collider instance ID, so staying in contact with a wall never adds it
			// twice.
			cline cl = listofclines.Find(obj => obj.clID.Equals(other.GetInstanceID()));
			if(cl == null) {
				cl = new cline();
				cl.clID = other.GetInstanceID();
				cl.point1 = @global.borderBeginPoint;
				cl.point2 = @global.borderEndPoint;
				listofclines.Add(cl);
			}
		}

		// корабль подлетает к якорю
		if(other.tag.Equals("anchor") && (gameloop.anchor == null) && lastAnchorID == 0) {
			// расчитываем точку, в которой корабль "коснулся" окружности вращения вокруг якоря
			crossPoint = @global.LineIntersectionPoint(transform.position, (Vector2)transform.position + (direction * 5f),
			                                 other.transform.position, (Vector2)other.transform.position + @global.get_vd(Mathf.Repeat(transform.eulerAngles.z - 90f,360f),5f));
			Debug.DrawLine(new Vector2(crossPoint.x + 0.1f,crossPoint.y), new Vector2(crossPoint.x - 0.1f,crossPoint.y));
			Debug.DrawLine(new Vector2(crossPoint.x,crossPoint.y + 0.1f), new Vector2(crossPoint.x,crossPoint.y - 0.1f));
			
			// рассчитываем дистанцию до точки касания окружности вращения
			lastDist = Vector2.Distance(crossPoint, transform.position);
			// The turn direction comes from which side of a 6-unit segment along the flight path
			// the anchor centre lies.
			gameloop.cw = @global.CW_Direction((Vector2)transform.position - (direction * 3f),
			                                   (Vector2)transform.position + (direction * 3f),
			                                   other.transform.position );
		}
	}
	
	// при выходе из окружности вращения якоря сбрасываем последний якорь,
	// в режиме отражения удаляем пройденное препятствие из списка
	void OnTriggerExit2D(Collider2D other) {
		if(other.tag.Equals("anchor")) {
			lastAnchorID = 0;
		}

		// если находились в режиме отражения и пересекли объект отражения, тогда удалим данное препятствие
		// из списка
		if(other.tag.Equals("border") && gameloop.reflect) {
			cline cl = listofclines.Find(obj => obj.clID.Equals(other.GetInstanceID()));
			// Removing the wall on exit keeps the reflection search limited to walls the ship is
			// touching.
			if(cl != null) listofclines.Remove(cl);
		}
	}

	/**
	 * Когда корабль пересечёт окружность вращения вокруг якоря, тогда получит его координаты и
	 * назначит для него вращение, так же отображает кнопку приостановки вращения и смену направления
	 * вращения.
	 * */
	void OnTriggerStay2D(Collider2D other) {
		if(@global.gameover) return;

		// корабль подлетел к якорю и точка "прицепления" определена
		if(other.tag.Equals("anchor") && (gameloop.anchor == null) && lastAnchorID != other.GetInstanceID()) {
			
			// мы пересекли окружность вращения
			if(Vector2.Distance(crossPoint, transform.position) > lastDist) {
				
				// now, our rocket to flying around this anchor
				lastAnchorID = other.GetInstanceID();
				deltaAngle = transform.eulerAngles.z - other.transform.eulerAngles.z;
				transform.position = crossPoint;
				gameloop.anchor = other.transform;
				maxanchorradius = gameloop.anchor.GetComponent<CircleCollider2D>().radius;
				gameloop.anchor_core = gameloop.anchor.transform.parent.FindChild("core").gameObject;
				
				if(gameloop.anchor_core.GetComponent<Animation>().isPlaying) 
					gameloop.anchor_core.GetComponent<Animation>().Stop();
				
				// определяем радиус вращения корабля
				radius = Vector2.Distance(crossPoint, gameloop.anchor.position);

				// если корабль является Снайпер, тогда выключаем лазерный прицел
				if(typeofrocket == RocketType.Sniper) {
					speed = 3.5f; // скорость орбитального корабля
					if(transform.FindChild("laserscope").gameObject.activeSelf) 
						transform.FindChild("laserscope").gameObject.SetActive(false);
				}

				// отключаем ветер (т.к. пересекает границу окружности вращения)
				if(windeffect.isPlaying) windeffect.Stop();

				// Требуем перерисовку кнопок
				gameloop.redraw_button_slowing = true;
				gameloop.redraw_button_turn = true;
				gameloop.redraw_button_ofRocket = true;

				// запрещаем изменение радиуса вращения
				gameloop.newradius = false;
				
				// Latching onto any anchor ends mirror mode and gives walls and their points the
				// normal look again.
				gameloop.reflect = false;	// выходим из режима отражения

				// Перекрашиваем препятствия, стенки и точки препятствий в стандартный красный цвет
				Sprite sprite_cur = Array.Find(@global.currentsprites, delegate(Sprite item) { return item.name.Equals("pp_border"); });
				foreach(GameObject go in GameObject.FindGameObjectsWithTag("border")) {
					go.GetComponent<LineRenderer>().SetColors(new Color32(255,32,32,255),new Color32(255,32,32,255));
				}
				foreach(GameObject go in GameObject.FindGameObjectsWithTag("bpoint")) {
					go.GetComponent<SpriteRenderer>().sprite = sprite_cur;
				}
				
				if(other.transform.parent.name.Equals("endorbit")) {
					@global.currentLevel.End(true);
					@global.currentLevel.SetCompleted(true);
					// Level 14 is taken as the last one of a season, so winning it also completes
					// the season's inner world.
					if(maincam.level == 14) {
						@global.mainWorld.GetInnerWorldAt(maincam.season - 1).SetCompleted(true);
					}

					@global.gameover = true;
					@global.gamewin = true;
					@global.gui_ingame.SetActive(false);
					@global.gui_win.SetActive(true);
					@global.currentScreen = @global.gScreen.Win;
					
					if(@global.showratewindow) {
						if(maincam.level > 5) {
							@global.currentScreen = @global.gScreen.RateMyApp;
							@global.gui_rate.SetActive(true);
						}
					}
					
					if(@global.sfx) {
						@global.AS_eventMusic.clip = @global.sfxlvlsuccess;
						@global.AS_eventMusic.Play();
					}

					Destroy(gameObject);
				} else {
					if(@global.gamestarted && @global.sfx) {
						@global.AS_sfxs.clip = @global.totheorbit;
						@global.AS_sfxs.Play();
					}
				}
			}
			
			// рассчитываем дистанцию до точки касания окружности вращения
			lastDist = Vector2.Distance(crossPoint, transform.position);
		} // якорь
	} // OnTriggerStay2D

	void OnDrawGizmos() {
	}
}
