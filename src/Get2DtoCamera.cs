/*
 * Only exposes a PolygonCollider2D reference for assignment and has no behaviour.
 */
using Cinemachine;
using UnityEngine;

public class Get2DtoCamera : MonoBehaviour
{
   public PolygonCollider2D myPolygonCollider2D;
}
