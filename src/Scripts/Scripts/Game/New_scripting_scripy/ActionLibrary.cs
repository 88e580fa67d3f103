/*
 * Spawns an actor by id on a tilemap cell. CellToWorld gives the cell's corner, and adding half a
 * unit on x and y centers the actor before ActorManager spawns it and the positions are logged.
 */
using UnityEngine;

public static class ActionLibrary
{
    public static void SpawnActor(string actorId, Vector3Int cellPos)
    {
        Vector3 snapPos = MapGen.MapBox.instance.tilemap.CellToWorld(cellPos);
        snapPos += new Vector3(0.5f, 0.5f);
        ActorManager.Instance.Spawn(actorId, snapPos, false, null);
        
        Debug.Log($"[ActionLibrary] Actor {actorId} spawned at {cellPos} -> {snapPos}");
    }
}
