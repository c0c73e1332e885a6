/*
 * Serializable record of one unit's transform, id, happiness, hunger, pregnancy flag, age and
 * name.
 */
using System;
using UnityEngine;

[System.Serializable]
public class SaveObject
{
    public Vector3 position;
    public Quaternion rotation;
    public int id;
    public float happyValue;
    public float hungryValue;
    public bool pregnantStatus;
    public float age;
    public string unitName;


}
