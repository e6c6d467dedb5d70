/*
 * Holds fixed static values for a monster skill: delay, count and id.
 */
using UnityEngine;

public class MonSkill : MonoBehaviour
{
    internal static readonly float delay01Skill = 0.2f;
    internal static readonly int DeadCount = 2;
    internal static readonly int monsID = 2;
}
