/*
 * Specialises the generic state machine for the bin game's states.
 */
using UnityEngine;

public class BinGameStateMachine : StateMachine<BinGame_Script>
{
}
