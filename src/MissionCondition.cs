/*
 * Plain data for a mission: allowed lives plus perfect, gold and limit times.
 */
using UnityEngine;
using LitJson;

public class MissionCondition
{
    public int Lifes;
    public float TimePerfect;
    public float TimeGold;
    public float TimeLimit;
}
