/*
 * A ScriptableObject asset holding two serialized preference orders: one of destination zone types
 * and one of spawn point types.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpawnAndDestinationTemplate : ScriptableObject
{
	public List<DestinationZone.EDestinationZoneType> preferedDestinationZoneOrder;
	public List<SpawnPoint.ESpawnPointType> preferedSpawnPointOrder;
}
