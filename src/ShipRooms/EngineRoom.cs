/*
 * A ship room that uses ShipRoomBase behaviour unchanged, with no overrides.
 */
using ZenveVio;
using UnityEngine;
using ShipRooms;
using Game.UI;

namespace ShipRooms {
public class EngineRoom : ShipRoomBase {	
}

}
