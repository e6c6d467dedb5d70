/*
 * Widens this object's circle collider to radius 20 for one second, then restores the radius read
 * in Awake; _getAllCoin holds the last instance awakened.
 */
using UnityEngine;

public class GetAllCoin : MonoBehaviour
{
	public static GetAllCoin _getAllCoin;
    CircleCollider2D MycircleCollider2D;
	float myradius;
	private void Awake() {
		_getAllCoin = this;
		MycircleCollider2D = GetComponent<CircleCollider2D>();
		myradius = MycircleCollider2D.radius;
	}
	public void StartToGet(){
		MycircleCollider2D.radius = 20;
		Invoke("EndToGet",1f);
	}
	void EndToGet(){
		MycircleCollider2D.radius = myradius;
	}
}
