using UnityEngine;

/// <summary>
/// Player-controlled head shot thrower. It runs up and aims as the javelarm thrower does, but puts
/// its head instead of its arm.
/// </summary>
public class HeadShotScript : JavelinScript
{
	public new static bool movingUp; // Kept apart from the javelin's, and ArrowHead flips both.

	protected override string ThrownJoint { get { return "Root_jnt/Hips_jnt/Body_jnt/Head_jnt"; } }

	protected override bool MovingUp { get { return movingUp; } }
}
