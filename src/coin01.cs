/*
 * Gives a spawned coin a short slide in a random direction, then frees its Rigidbody2D when a
 * Player-tagged collider touches it.
 */
using UnityEngine;

public class coin01 : MonoBehaviour
{
	float coindownmove = 0.04f;
	int directionCoin;
    private void Start() {

		// Moves 0.04 every 0.02 s until CanceMove at 0.3 s, about 15 steps or 0.6 units;
		// Random.Range(0,3) yields 0–2.
		InvokeRepeating("RandomMove",0f ,0.02f);

		directionCoin = Random.Range(0,3);
		//0下 1左 2右

		Invoke("CanceMove", 0.3f);
	}
    private void OnTriggerEnter2D(Collider2D collision) {
        if(collision.gameObject.tag == "Player"){
            FlyToGet();
        }
    }
    public void FlyToGet(){
        // ~FreezeAll clears every freeze bit, so physics can move and rotate the coin.
        GetComponent<Rigidbody2D>().constraints = ~RigidbodyConstraints2D.FreezeAll;
    }
	void RandomMove(){
		switch (directionCoin)
		{
			case 0:
			//0下
			transform.position +=  Vector3.down * coindownmove;
			break;
			case 1:
			//1左
			transform.position +=  Vector3.left * coindownmove;
			break;
			case 2:
			//2右
			transform.position +=  Vector3.right * coindownmove;
			break;
		}
	}
	void CanceMove(){
		CancelInvoke();
	}
}
