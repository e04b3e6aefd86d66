/*
 * A state machine specialised for the basketball, adding no members of its own.
 */
using UnityEngine;

public class BallStateMachine : StateMachine<BasketBall_Script>
{
	
}
