/*
 * Serializable data for a card: face, rank, and a list of pip decorators, each with position, flip
 * flag and scale.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Decorator
{
    public string type;
    public Vector3 loc;
    public bool flip = false;
    public float scale = 1f;
}

[System.Serializable]
public class CardDefinition
{
    public string face;
    public int rank;
    public List<Decorator> pips = new List<Decorator>();

}
