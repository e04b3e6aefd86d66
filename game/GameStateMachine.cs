/*
 * Specializes the generic state machine to drive a Game_Script owner.
 */
using UnityEngine;

public class GameStateMachine : StateMachine<Game_Script> {
	
	
}
