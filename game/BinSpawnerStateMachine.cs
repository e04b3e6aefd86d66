/*
 * Specialises the generic state machine for bin spawner states.
 */
using UnityEngine;

public class BinSpawnerStateMachine : StateMachine<BinSpawnerScript>
{
}
