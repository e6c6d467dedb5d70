/*
 * Spawns a black-hole animation. For 2.8 s it damages bosses that touch it and passes other
 * monsters this object's start position through startONheidong, then the object removes itself 0.7
 * s later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GateKillMons : MonoBehaviour
{
	private List<GameObject> monss = new List<GameObject>();

	private Vector2 myStartPos;

	public GameObject mySpine;

	public int level;

	private void Awake()
	{
		myStartPos = base.transform.position;
		UnityEngine.Object.Instantiate(mySpine, base.transform.position, Quaternion.identity, base.transform).GetComponent<Animator>().SetTrigger("blackhole");
		StartCoroutine(desME());
		// Clearing the list every 0.5 s limits each monster to one effect per half second.
		InvokeRepeating("CleanMons", 0.01f, 0.5f);
	}

	private IEnumerator desME()
	{
		yield return new WaitForSeconds(2.8f);
		// No new contacts are taken after 2.8 s, while the object stays 0.7 s longer.
		base.gameObject.GetComponent<CircleCollider2D>().enabled = false;
		yield return new WaitForSeconds(0.7f);
		UnityEngine.Object.Destroy(base.gameObject);
	}

	private void CleanMons()
	{
		monss.Clear();
	}

	private void OnTriggerEnter2D(Collider2D collision)
	{
		if (collision.tag == "Monster" && !monss.Contains(collision.gameObject))
		{
			monss.Add(collision.gameObject);
			MonHP monHP = collision.gameObject.GetComponent<MonHP>();
			// Bosses are not moved; they lose the attack points of entry 15 at this gate's level.
			if (monHP.imBoss)
			{
				monHP.Hpless(txt_controller.GetBBAttack(15, level).attPoint);
			}
			else
			{
				monHP.startONheidong(myStartPos);
			}
		}
	}

	// A monster that stays inside is met again here, so it counts again after each clear.
	private void OnTriggerStay2D(Collider2D collision)
	{
		OnTriggerEnter2D(collision);
	}
}
