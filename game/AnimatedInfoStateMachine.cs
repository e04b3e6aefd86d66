using UnityEngine;

/// <summary>
/// Runs the notification states, owned by an AnimatedInfo.
/// </summary>
public class AnimatedInfoStateMachine : StateMachine<AnimatedInfo>
{
}
