/*
 * Groups four integer values into one serializable record.
 */
using UnityEngine;
using System;


/// <summary>
/// Lets Unity serialize these public fields.
/// </summary>
[System.Serializable]
public class BossData
{
    public int MissonNum;
    public int Type;
    public int Attribute;
    public int Color;
}
