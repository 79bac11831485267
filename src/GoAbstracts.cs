/*
 * Enumerations for tween settings: how a target is smoothed, which spline a path uses, what a
 * shake changes, what a moving object looks at, how much to log, and what happens when a new tween
 * property duplicates one already running. None of them holds logic; they are values for tween
 * code to read.
 */
using UnityEngine;

public enum GoSmoothingType                       // Target smoothing type.
		{
			Lerp,  // Use Lerp to smooth the target.
			Slerp  // Use Slerp to smooth the target.
		} // GoSmoothingType
public enum GoSplineType                            // The type of spline being used.
		{
			StraightLine,    // Uses no spline and moves in a straight line between nodes.
			QuadraticBezier, // Uses a quadratic bezier spline. Requires 3 nodes.
			CubicBezier,     // Uses a cubic bezier spline. Requires 4 nodes.
			CatmullRom       // Uses all nodes to create a smooth spline.
		} // GoSplineType
/// <summary>
/// Flags enum with powers of two, so kinds combine with |: Position | Eulers is 5 and shakes both
/// position and rotation.
/// </summary>
[System.FlagsAttribute]
public enum GoShakeType                              // Shake type.
		{
			Position = 1, // Shakes the position.
			Scale    = 2, // Shakes the scale.
			Eulers   = 4  // Shakes the rotation.
		} // GoShakeType
public enum GoLookAtType                         // Look at type.
		{
			None = 0,          // Do nothing
			NextPathNode = 1,  // Look at next path node.
			TargetTransform = 2	// Look at target transform.
};// GoLookAtType
public enum GoLogLevel
{
			None,   // Do not output any logs.
			Info,  // Output all logs.
			Warn,  // Output warning and above logs.
			Error  // Output error logs.
}// GoLogLevel

public enum GoDuplicatePropertyRuleType
{
			None,                    // Default. No checks or special behavior.
			RemoveRunningProperty,   // Removes matching properties from currently running tweens.
			DontAddCurrentProperty  // If a matching property is found for a running tween, the current property will not be added.
		} // GoDuplicatePropertyRuleType
