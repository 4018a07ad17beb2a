/*
 * Inspector data per level prefab: its index, target count and ball count, read by Level_Manager
 * and GameManager.
 */
using UnityEngine;
using DG.Tweening;

public class Level : MonoBehaviour
{
    public int level;
    public int TargetCount;
    public int BallCount;
}
