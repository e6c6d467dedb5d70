/*
 * Drives one hero's automatic attack. A circle trigger picks the first monster to enter, and
 * FixedUpdate moves attProcess through seek (1), turn toward the target (2), fire the weapon
 * chosen by gunID (3) and recheck after the shot (4). Each firing coroutine clears canshoot,
 * spawns its bullet under eventhings.allbulletS_GameObject, waits the table attack interval times
 * everSkillS.playershootSpeed, then sets state 4 and canshoot again. Separately, the static
 * skillcanshoot flag fires a three-bullet skill volley on its own cooldown, and ShootTornado
 * releases skill tornadoes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class shoot : MonoBehaviour
{
	public int gunID;

	public GameObject bullet01;

	public GameObject bulletIce02;

	public GameObject bulletLight03;

	public GameObject bullet6715;

	public GameObject bullet09lv1;

	public GameObject bullet09lv2;

	public GameObject bullet09lv3;

	public GameObject bullet10baozha;

	public GameObject bulletRay11;

	public GameObject bullet12;

	public GameObject bullet13;

	public GameObject bullet14;

	public GameObject bulletSkill01;

	public GameObject TornadobulletSkill5;

	public Transform myGun;

	public Transform pos1;

	public Transform pos2;

	public Transform pos3;

	public Transform pos4;

	public Transform pos5;

	public Transform pos6;

	/// <summary>
	/// Static, so one assignment switches the skill volley on or off for every instance at once.
	/// </summary>
	public static bool skillcanshoot = false;

	/// <summary>
	/// Stays false for the whole of a weapon coroutine; case 3 starts a new shot only while it is
	/// true.
	/// </summary>
	private bool canshoot = true;

	/// <summary>
	/// Guards SkillshootVoid the same way, so volleys never overlap.
	/// </summary>
	private bool skillshootwait = true;

	/// <summary>
	/// When false, the skill volley and the idle rotation handling at the end of FixedUpdate are
	/// skipped; the value is also copied onto weapon 12's bullets.
	/// </summary>
	public bool imNotYanshi = true;

	private CircleCollider2D myCircleCollider2D;

	/// <summary>
	/// Current target. OnTriggerEnter2D fills it only when it is empty, and state 4 clears it once
	/// the target moves beyond MaxSeekEnemy.
	/// </summary>
	public Transform traget;

	public GameObject LightbulletPrefab;

	/// <summary>
	/// Weapon 4 keeps a single lightning node alive and retargets it on each shot.
	/// </summary>
	private GameObject myLightbulletPrefab;

	public GameObject firebulletPrefab;

	public GameObject firebulletHitColliider;

	/// <summary>
	/// Weapon 5's persistent fire effect, created on first use and destroyed with this object.
	/// </summary>
	private GameObject myfirebullet;

	public GameObject poisonbulletPrefab;

	public GameObject prefabAoe_effects;

	private int attProcess = 1;

	/// <summary>
	/// Set on the first weapon-9 call, so that weapon's bullet is spawned only once.
	/// </summary>
	private bool im09bb;

	public HeroHP heroHP;

	private void Start()
	{
		myCircleCollider2D = GetComponent<CircleCollider2D>();
		myCircleCollider2D.radius = eventhings.MinSeekEnemy;
	}

	private void OnTriggerEnter2D(Collider2D collision)
	{
		// The first monster to enter is kept until it is lost; later entries are ignored.
		if (collision.tag == "Monster" && traget == null)
		{
			traget = collision.transform;
		}
	}

	private void FixedUpdate()
	{
		// Runs whatever attProcess is, so volleys fire alongside normal attacks, but only while
		// the follower is stopped.
		if (imNotYanshi && skillcanshoot && skillshootwait && GetComponent<followPlayer>().stopmove)
		{
			StartCoroutine(SkillshootVoid());
		}
		switch (attProcess)
		{
		case 1:
			if (traget != null)
			{
				attProcess = 2;
				// Shrinking back to the minimum keeps the radius small for the next seek.
				myCircleCollider2D.radius = eventhings.MinSeekEnemy;
			}
			else if (myCircleCollider2D.radius < txt_controller.GetBBAttack(gunID, myLevel()).shotRange)
			{
				// Adds the whole range in one step. With MinSeekEnemy 1 and shotRange 5, the
				// radius becomes 6 on the next step and stays there until a monster enters.
				myCircleCollider2D.radius += txt_controller.GetBBAttack(gunID, myLevel()).shotRange;
			}
			break;
		case 2:
		{
			if (traget == null)
			{
				attProcess = 1;
				break;
			}
			Vector3 dir = traget.position - base.transform.position;
			dir.z = 0f;
			float targetAngle = Vector3.SignedAngle(Vector3.up, dir, Vector3.forward);
			Quaternion targetRotation = Quaternion.Euler(0f, 0f, targetAngle);
			// eulerAngles.z lies in [0, 360). Values of 180 or more are shifted down by 360 to
			// match the signed range of SignedAngle, so 350 becomes -10.
			float currentAngle = ((!(base.transform.rotation.eulerAngles.z < 180f)) ? (base.transform.rotation.eulerAngles.z - 360f) : base.transform.rotation.eulerAngles.z);
			// Eases a fraction eventhings.Attackrotation of the way each step; the check below
			// uses the angle from before this step.
			base.transform.rotation = Quaternion.Slerp(base.transform.rotation, targetRotation, eventhings.Attackrotation);
			if (Math.Abs(targetAngle - currentAngle) < everSkillS.Attackangle)
			{
				// Snaps the last few degrees so the shot leaves along the exact target direction.
				base.transform.rotation = targetRotation;
				attProcess = 3;
			}
			break;
		}
		case 3:
			// Runs every fixed step while in state 3. The canshoot checks keep one coroutine per
			// shot, and the state leaves 3 only when that coroutine sets 4 after its wait.
			switch (gunID)
			{
			case 0:
				print("武器异常了" + base.gameObject.name);
				break;
			case 1:
				if (canshoot)
				{
					StartCoroutine(shootVoid());
				}
				break;
			case 2:
				if (canshoot)
				{
					StartCoroutine(shoot02IceVoid());
				}
				break;
			case 3:
				if (canshoot)
				{
					StartCoroutine(shoot05PoisonVoid());
				}
				break;
			case 4:
				if (canshoot)
				{
					StartCoroutine(shoot03LinghtVoid());
				}
				break;
			case 5:
				if (canshoot)
				{
					StartCoroutine(shoot04FrieVoid());
				}
				// Called on every step in state 3, not only when firing, so the fire effect keeps
				// tracking the target.
				fireAtteffects();
				break;
			// Weapons 6, 7 and 15 share one coroutine, which stores gunID on the bullet.
			case 6:
				if (canshoot)
				{
					StartCoroutine(shoot6715Void());
				}
				break;
			case 7:
				if (canshoot)
				{
					StartCoroutine(shoot6715Void());
				}
				break;
			case 8:
				if (canshoot)
				{
					StartCoroutine(ShootTornadoCoroutine08());
				}
				break;
			case 9:
				// Weapon 9's coroutine never sets state 4, so once this state is reached the hero
				// stays in state 3 and only the first call spawns anything.
				if (canshoot)
				{
					StartCoroutine(Shoot09xuanzhuan());
				}
				break;
			case 10:
				if (canshoot)
				{
					StartCoroutine(Shoot10baozha());
				}
				break;
			case 11:
				if (canshoot)
				{
					StartCoroutine(shoot11RayVoid());
				}
				break;
			case 12:
				if (canshoot)
				{
					StartCoroutine(shoot12Void());
				}
				break;
			case 13:
				if (canshoot)
				{
					StartCoroutine(shoot13shenbo());
				}
				break;
			case 14:
				if (canshoot)
				{
					StartCoroutine(shoot14());
				}
				break;
			case 15:
				if (canshoot)
				{
					StartCoroutine(shoot6715Void());
				}
				break;
			default:
				Debug.LogError("小弟id出错" + base.gameObject.name);
				break;
			}
			// Faces the target directly and retriggers the attack animation on every step spent in
			// state 3.
			rotationOnAttAnim();
			GetComponent<Hero_controller>().myAnimator.SetTrigger("Att");
			break;
		case 4:
			// Decides the next state after a shot: no target goes back to seeking, a target beyond
			// MaxSeekEnemy is dropped, and one still in range is re-aimed in state 2.
			if (traget == null)
			{
				attProcess = 1;
			}
			else if (Vector2.Distance(base.transform.position, traget.position) > eventhings.MaxSeekEnemy)
			{
				attProcess = 1;
				traget = null;
			}
			else
			{
				attProcess = 2;
			}
			if (traget != null)
			{
				break;
			}
			// Without a target, weapon 4's lightning node and weapon 5's fire effect are cleared
			// of their targets.
			switch (gunID)
			{
			case 4:
				if (myLightbulletPrefab)
				{
					myLightbulletPrefab.GetComponent<bulletLight03Node>().target = null;
				}
				break;
			case 5:
				fireAtteffects();
				break;
			}
			break;
		}
		if (imNotYanshi)
		{
			// With no target and the follower stopped, the hero faces world up when the player is
			// still, or else eases toward the player's rotation at a fifth of the attack turn
			// rate. While the follower moves, followPlayer rotates it.
			if (traget == null)
			{
				if (GetComponent<followPlayer>().stopmove)
				{
					if (eventhings.PlayerAllSpeed == 0f)
					{
						base.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
					}
					else
					{
						base.transform.rotation = Quaternion.Slerp(base.transform.rotation, eventhings.playercq.transform.rotation, eventhings.Attackrotation / 5f);
					}
				}
				else if (GetComponent<followPlayer>())
				{
					GetComponent<followPlayer>().canRotatToFollower = true;
				}
			}
			else if (traget != null && GetComponent<followPlayer>())
			{
				GetComponent<followPlayer>().canRotatToFollower = false;
			}
		}
	}

	private IEnumerator shootVoid()
	{
		canshoot = false;
		PlayMp3BulletS();
		GameObject obj = UnityEngine.Object.Instantiate(bullet01, pos1.position, myGun.transform.rotation, eventhings.allbulletS_GameObject.transform);
		obj.transform.localScale *= UPattackSiez();
		obj.GetComponent<Playerbullet01>().myLevel = myLevel();
		// The table interval is scaled by the shared multiplier, so attSpeed 1.0 with
		// playershootSpeed 0.8 waits 0.8 s.
		yield return new WaitForSeconds(txt_controller.GetBBAttack(gunID, myLevel()).attSpeed * everSkillS.playershootSpeed);
		attProcess = 4;
		canshoot = true;
	}

	/// <summary>
	/// Bullet scale by hero level: 1.5 at level 3, 1.3 at level 2, and 1.1 for any other level.
	/// </summary>
	private float UPattackSiez()
	{
		if (myLevel() == 3)
		{
			return 1.5f;
		}
		if (myLevel() == 2)
		{
			return 1.3f;
		}
		return 1.1f;
	}

	private IEnumerator shoot02IceVoid()
	{
		PlayMp3BulletS();
		canshoot = false;
		GameObject obj = UnityEngine.Object.Instantiate(bulletIce02, pos1.position, myGun.transform.rotation, eventhings.allbulletS_GameObject.transform);
		obj.transform.localScale *= UPattackSiez();
		obj.GetComponent<PlayerbulletICE02>().myLevel = myLevel();
		// The ice bullet also receives the level scale factor itself.
		obj.GetComponent<PlayerbulletICE02>().sizeIce = UPattackSiez();
		yield return new WaitForSeconds(txt_controller.GetBBAttack(gunID, myLevel()).attSpeed * everSkillS.playershootSpeed);
		attProcess = 4;
		canshoot = true;
	}

	private IEnumerator shoot03LinghtVoid()
	{
		canshoot = false;
		// Created once and reused; it carries this hero's level and a reference back to it.
		if (myLightbulletPrefab == null)
		{
			myLightbulletPrefab = UnityEngine.Object.Instantiate(LightbulletPrefab, eventhings.allbulletS_GameObject.transform);
			myLightbulletPrefab.GetComponent<bulletLight03Node>().imFirst = true;
			myLightbulletPrefab.GetComponent<bulletLight03Node>().myLevel = myLevel();
			myLightbulletPrefab.GetComponent<bulletLight03Node>().myFather = base.gameObject;
		}
		if (traget != null)
		{
			myLightbulletPrefab.GetComponent<bulletLight03Node>().target = traget.gameObject;
			myLightbulletPrefab.GetComponent<bulletLight03Node>().imCanAtt = true;
		}
		// Uses the fixed light interval plus 0.01 s, not the table attSpeed or the
		// playershootSpeed multiplier.
		yield return new WaitForSeconds(everSkillS.playershoot03LightSpeed + 0.01f);
		attProcess = 4;
		canshoot = true;
	}

	private IEnumerator shoot04FrieVoid()
	{
		PlayMp3BulletS();
		canshoot = false;
		// The hit collider appears at the target. With no target nothing spawns, but the sound and
		// cooldown still run.
		if (traget)
		{
			GameObject obj = UnityEngine.Object.Instantiate(firebulletHitColliider, traget.position, Quaternion.identity);
			obj.GetComponent<bulletFire04hitCollider>().damage = txt_controller.GetBBAttack(gunID, myLevel()).attPoint;
			obj.transform.position = traget.transform.position;
			obj.transform.localScale *= txt_controller.GetBBAttack(gunID, myLevel()).aoe / 100f;
		}
		yield return new WaitForSeconds(txt_controller.GetBBAttack(gunID, myLevel()).attSpeed * everSkillS.playershootSpeed);
		attProcess = 4;
		canshoot = true;
	}

	private IEnumerator shoot05PoisonVoid()
	{
		PlayMp3BulletS();
		canshoot = false;
		GameObject obj = UnityEngine.Object.Instantiate(poisonbulletPrefab, pos1.position, myGun.transform.rotation, eventhings.allbulletS_GameObject.transform);
		obj.transform.localScale *= UPattackSiez();
		obj.GetComponent<bulletPoison05>().damage = txt_controller.GetBBAttack(gunID, myLevel()).attPoint;
		yield return new WaitForSeconds(txt_controller.GetBBAttack(gunID, myLevel()).attSpeed * everSkillS.playershootSpeed);
		attProcess = 4;
		canshoot = true;
	}

	private IEnumerator shoot6715Void()
	{
		canshoot = false;
		GameObject obj = UnityEngine.Object.Instantiate(bullet6715, pos1.position, myGun.transform.rotation, eventhings.allbulletS_GameObject.transform);
		obj.GetComponent<Playerbullet67_15>().id = gunID;
		obj.GetComponent<Playerbullet67_15>().myLevel = myLevel();
		obj.transform.localScale *= UPattackSiez();
		Quaternion turn = Quaternion.identity;
		turn.eulerAngles = new Vector3(0f, 0f, 90f);
		// Turns the bullet a further 90 degrees about world Z after it spawns along the gun.
		obj.transform.Rotate(turn.eulerAngles, Space.World);
		yield return new WaitForSeconds(txt_controller.GetBBAttack(gunID, myLevel()).attSpeed * everSkillS.playershootSpeed);
		attProcess = 4;
		canshoot = true;
	}

	private IEnumerator ShootTornadoCoroutine08()
	{
		canshoot = false;
		// The loop body runs once, and integer Random.Range(0, 1) always returns 0, so the tornado
		// starts at pos1.
		for (int i = 1; i > 0; i--)
		{
			List<Vector2> list = new List<Vector2>();
			list.Add(pos1.position);
			list.Add(pos3.position);
			list.Add(pos5.position);
			int index = UnityEngine.Random.Range(0, i);
			GameObject obj = UnityEngine.Object.Instantiate(TornadobulletSkill5, list[index], myGun.transform.rotation, eventhings.allbulletS_GameObject.transform);
			obj.transform.localScale *= txt_controller.GetBBAttack(gunID, myLevel()).aoe / 100f;
			obj.GetComponent<Skillbullet05>().mylevel = myLevel();
			yield return new WaitForSeconds(txt_controller.GetBBAttack(gunID, myLevel()).attSpeed * everSkillS.playershootSpeed);
		}
		attProcess = 4;
		canshoot = true;
	}

	private IEnumerator Shoot09xuanzhuan()
	{
		if (!im09bb)
		{
			im09bb = true;
			// im09bb is already set, so calls during this delay do nothing.
			yield return new WaitForSeconds(0.05f);
			switch (myLevel())
			{
			case 1:
			{
				GameObject obj2 = UnityEngine.Object.Instantiate(bullet09lv1, base.transform.position, Quaternion.identity, eventhings.allbulletS_GameObject.transform);
				obj2.GetComponent<Bullet09>().baba = base.transform;
				obj2.GetComponent<Bullet09>().babalevel = myLevel();
				break;
			}
			case 2:
			{
				GameObject obj = UnityEngine.Object.Instantiate(bullet09lv2, base.transform.position, Quaternion.identity, eventhings.allbulletS_GameObject.transform);
				obj.GetComponent<Bullet09>().baba = base.transform;
				obj.GetComponent<Bullet09>().babalevel = myLevel();
				break;
			}
			case 3:
			{
				GameObject obj3 = UnityEngine.Object.Instantiate(bullet09lv3, base.transform.position, Quaternion.identity, eventhings.allbulletS_GameObject.transform);
				obj3.GetComponent<Bullet09>().baba = base.transform;
				obj3.GetComponent<Bullet09>().babalevel = myLevel();
				break;
			}
			// Only levels 1 to 3 have a prefab; any other level logs an error and spawns nothing.
			default:
				Debug.LogError("闪电球子弹等级超上限,需要制作一个新等级的子弹!");
				break;
			}
		}
	}

	private IEnumerator Shoot10baozha()
	{
		canshoot = false;
		GameObject obj = UnityEngine.Object.Instantiate(bullet10baozha, base.transform.position, Quaternion.identity, eventhings.allbulletS_GameObject.transform);
		obj.GetComponent<Bullet10>().baba = base.transform;
		obj.GetComponent<Bullet10>().myLevel = myLevel();
		obj.transform.localScale *= txt_controller.GetBBAttack(gunID, myLevel()).aoe / 100f;
		yield return new WaitForSeconds(txt_controller.GetBBAttack(gunID, myLevel()).attSpeed * everSkillS.playershootSpeed);
		attProcess = 4;
		canshoot = true;
	}

	private IEnumerator shoot11RayVoid()
	{
		canshoot = false;
		GameObject obj = UnityEngine.Object.Instantiate(bulletRay11, pos1.position, myGun.transform.rotation, eventhings.allbulletS_GameObject.transform);
		obj.GetComponent<BulletRay11>().fatherTran = base.transform;
		obj.GetComponent<BulletRay11>().level = myLevel();
		// Scales x by aoe/100 and doubles y, so aoe 120 on a (1, 1) scale gives (1.2, 2).
		obj.transform.localScale = (Vector2)obj.transform.localScale * new Vector2(txt_controller.GetBBAttack(gunID, myLevel()).aoe / 100f, 2f);
		yield return new WaitForSeconds(txt_controller.GetBBAttack(gunID, myLevel()).attSpeed * everSkillS.playershootSpeed);
		attProcess = 4;
		canshoot = true;
	}

	private IEnumerator shoot12Void()
	{
		canshoot = false;
		GameObject obj = UnityEngine.Object.Instantiate(bullet12, pos1.position, myGun.transform.rotation, eventhings.allbulletS_GameObject.transform);
		obj.GetComponent<Bullet12>().level = myLevel();
		obj.GetComponent<Bullet12>().imNotYanshi = imNotYanshi;
		obj.transform.localScale *= UPattackSiez();
		yield return new WaitForSeconds(txt_controller.GetBBAttack(gunID, myLevel()).attSpeed * everSkillS.playershootSpeed);
		attProcess = 4;
		canshoot = true;
	}

	private IEnumerator shoot13shenbo()
	{
		canshoot = false;
		GameObject obj = UnityEngine.Object.Instantiate(bullet13, pos1.position, myGun.transform.rotation, eventhings.allbulletS_GameObject.transform);
		obj.GetComponent<bullet13>().fatherTran = base.transform;
		obj.GetComponent<bullet13>().level = myLevel();
		// As for weapon 11, but y is kept, so aoe 80 gives x 0.8.
		obj.transform.localScale = (Vector2)obj.transform.localScale * new Vector2(txt_controller.GetBBAttack(gunID, myLevel()).aoe / 100f, 1f);
		yield return new WaitForSeconds(txt_controller.GetBBAttack(gunID, myLevel()).attSpeed * everSkillS.playershootSpeed);
		attProcess = 4;
		canshoot = true;
	}

	private IEnumerator shoot14()
	{
		canshoot = false;
		GameObject obj = UnityEngine.Object.Instantiate(bullet14, pos1.position, Quaternion.identity, eventhings.allbulletS_GameObject.transform);
		obj.GetComponent<bullet14>().bb = base.transform;
		obj.GetComponent<bullet14>().level = myLevel();
		// Fixed 0.15 s delay, then state 4 checks the target, as after every other weapon's shot.
		yield return new WaitForSeconds(0.15f);
		attProcess = 4;
		canshoot = true;
	}

	private int myLevel()
	{
		// Read on every call, so a level change takes effect on the next shot.
		return GetComponent<Hero_controller>().heroLv;
	}

	private IEnumerator SkillshootVoid()
	{
		// Three bullets leave pos1, pos3 and pos5, turned 90, 110 and 70 degrees about world Z: a
		// centre shot and one 20 degrees to each side.
		Quaternion faQuaternion = Quaternion.identity;
		Quaternion faQuaternion2 = Quaternion.identity;
		Quaternion faQuaternion3 = Quaternion.identity;
		faQuaternion.eulerAngles = new Vector3(0f, 0f, 90f);
		faQuaternion2.eulerAngles = new Vector3(0f, 0f, 110f);
		faQuaternion3.eulerAngles = new Vector3(0f, 0f, 70f);
		skillshootwait = false;
		GameObject skillBullet = UnityEngine.Object.Instantiate(bulletSkill01, pos1.position, myGun.transform.rotation, eventhings.allbulletS_GameObject.transform);
		skillBullet.GetComponent<skillfireAndICE>().ID = 1;
		skillBullet.transform.Rotate(faQuaternion.eulerAngles, Space.World);
		GameObject skillBullet2 = UnityEngine.Object.Instantiate(bulletSkill01, pos3.position, myGun.transform.rotation, eventhings.allbulletS_GameObject.transform);
		skillBullet2.GetComponent<skillfireAndICE>().ID = 1;
		skillBullet2.transform.Rotate(faQuaternion2.eulerAngles, Space.World);
		GameObject skillBullet3 = UnityEngine.Object.Instantiate(bulletSkill01, pos5.position, myGun.transform.rotation, eventhings.allbulletS_GameObject.transform);
		skillBullet3.GetComponent<skillfireAndICE>().ID = 1;
		skillBullet3.transform.Rotate(faQuaternion3.eulerAngles, Space.World);
		// Skill value 1004003 shortens the cooldown by half its percentage, so 50 gives
		// Skill01AtttimeS × 0.75.
		float cd = float.Parse(SkillInfoManager.GetSkillData("1004003").number);
		yield return new WaitForSeconds(everSkillS.Skill01AtttimeS * (1f - cd / 200f));
		skillshootwait = true;
	}

	internal void ShootTornado()
	{
		// Independent of attProcess and canshoot, so normal attacks continue meanwhile.
		StartCoroutine(ShootTornadoCoroutine());
	}

	private IEnumerator ShootTornadoCoroutine()
	{
		// The tornado count comes from skill data 1003003, and each tornado waits
		// Skillbullet05shotCD before the next.
		int TornadoCount = int.Parse(SkillInfoManager.GetSkillData("1003003").number);
		while (TornadoCount > 0)
		{
			List<Vector2> list = new List<Vector2>();
			list.Add(pos1.position);
			list.Add(pos3.position);
			list.Add(pos5.position);
			// Integer Random.Range excludes the upper bound, so it picks one of the three spawn
			// points.
			int index = UnityEngine.Random.Range(0, 3);
			GameObject obj = UnityEngine.Object.Instantiate(TornadobulletSkill5, list[index], myGun.transform.rotation, eventhings.allbulletS_GameObject.transform);
			// Base size plus skill value 1003002 as a percent, so size 1 and value 20 give 1.2.
			obj.transform.localScale *= everSkillS.Skillbullet05Size + float.Parse(SkillInfoManager.GetSkillData("1003002").number) / 100f;
			yield return new WaitForSeconds(everSkillS.Skillbullet05shotCD);
			TornadoCount--;
		}
	}

	private void fireAtteffects()
	{
		// Created once per hero, scaled by level and linked back to this transform.
		if (myfirebullet == null)
		{
			myfirebullet = UnityEngine.Object.Instantiate(firebulletPrefab, eventhings.allbulletS_GameObject.transform);
			myfirebullet.transform.localScale *= UPattackSiez();
			myfirebullet.GetComponent<bulletfire04>().Myshooter = base.transform;
		}
		if (traget != null)
		{
			myfirebullet.GetComponent<bulletfire04>().target = traget;
		}
		else
		{
			myfirebullet.GetComponent<bulletfire04>().target = null;
		}
	}

	private void rotationOnAttAnim()
	{
		if (traget)
		{
			Vector3 dir = traget.position - base.transform.position;
			dir.z = 0f;
			float angle = Vector3.SignedAngle(Vector3.up, dir, Vector3.forward);
			// Unlike state 2, this snaps without easing.
			base.transform.rotation = Quaternion.Euler(0f, 0f, angle);
		}
	}

	private void PlayMp3BulletS()
	{
		// The clip is picked by weapon id and replaces the AudioSource clip before playing.
		GetComponent<AudioSource>().clip = Audio_Controller._myAUD.PlayMP3S(gunID);
		GetComponent<AudioSource>().Play();
	}

	private void OnDestroy()
	{
		// The fire effect is parented to the shared bullets root, not to this object, so it is
		// removed explicitly.
		if (myfirebullet)
		{
			UnityEngine.Object.Destroy(myfirebullet);
		}
	}
}
