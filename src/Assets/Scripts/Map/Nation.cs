/*
 * Holds one nation's identity, colour, leader and provinces, and computes where the nation sits on
 * the map.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;


public class Nation
{
    public int id;
    public string name;
    public Color color;
    public Actor leader;
    public Species species;
    public List<Province> provinces = new();


    public Nation(int id, string name, Actor leader, Color color)
    {
        this.id = id;
        this.name = name;
        this.leader = leader;
        this.color = color;
        // The species is copied from the leader, so the leader passed in must not be null.
        this.species = leader.species;
    }

    /// <summary>
    /// Averages the world centre of every claimed cell in every province, so larger provinces pull
    /// the result harder; with no provinces or no cells it returns zero.
    /// </summary>
    public Vector3 GetCenterWorldPosition()
    {
        if (provinces.Count == 0)
            return Vector3.zero;

        Vector3 sum = Vector3.zero;
        int count = 0;

        foreach (var province in provinces)
        {
            foreach (var cell in province.claimedTiles)
            {
                Vector3 worldPos = NationGrid.Instance.nationTilemap.GetCellCenterWorld(cell);
                sum += worldPos;
                count++;
            }
        }

        return count > 0 ? sum / count : Vector3.zero;
    }
}
