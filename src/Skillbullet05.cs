/*
 * A tornado projectile that moves along its local up axis, damages monsters it touches and pushes
 * non-boss ones away. When its lifetime ends it leaves a scaled explosion.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Skillbullet05 : MonoBehaviour
{
	public GameObject mySelfspineBoom;

	public Animator myAnim;

	private bool doAnim;

	public int mylevel;

	private void Start()
	{
		UnityEngine.Object.Destroy(base.gameObject, everSkillS.Skillbullet05deadTime);
	}

	private void Update()
	{
		base.transform.Translate(Vector2.up * Time.deltaTime * everSkillS.skillbullet05Speed);
		// Starts the animation once, as soon as myAnim is set.
		if (myAnim && !doAnim)
		{
			doAnim = true;
			myAnim.SetBool("tornado", true);
		}
	}

	private void OnTriggerEnter2D(Collider2D collision)
	{
		if (collision.tag == "Monster")
		{
			collision.GetComponent<MonHP>().Hpless(txt_controller.GetBBAttack(8, mylevel).attPoint);
		}
		// Only monsters are pushed back, and bosses are not.
		if (collision.tag == "Monster" && !collision.GetComponent<MonHP>().imBoss)
		{
			StartCoroutine(OnhitME(collision.transform));
		}
	}

	private IEnumerator OnhitME(Transform monT)
	{
		// Runs eight steps at least 0.005 s apart. A negative distance makes MoveTowards move
		// away, so the monster is pushed about 0.48 units in total.
		int i = 8;
		while (i > 0)
		{
			// The monster may be destroyed during the push.
			if (monT)
			{
				monT.transform.position = Vector2.MoveTowards(monT.transform.position, base.transform.position, -0.06f);
			}
			yield return new WaitForSeconds(0.005f);
			i--;
		}
	}

	private void OnDestroy()
	{
		GameObject boom = UnityEngine.Object.Instantiate(mySelfspineBoom, base.transform.position, Quaternion.identity, eventhings.allbulletS_GameObject.transform);
		boom.GetComponent<skillfireAndICE>().ID = 5;
		// aoe is a percentage, so 150 makes the explosion 1.5 times larger.
		boom.GetComponent<skillfireAndICE>().transform.localScale *= txt_controller.GetBBAttack(8, mylevel).aoe / 100f;
	}
}
