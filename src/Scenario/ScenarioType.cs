/*
 * Only declares ScenarioType in the Scenario namespace; nothing here uses UnityEngine.
 */
using UnityEngine;

namespace Scenario
{
	//Unique metric events that can start or end, or trigger some certain event.
	public enum ScenarioType
	{
		DehumanizeChildren,
		HyperspaceInhibitors,
		Ixmelix,
		MakeMoney,
		PodOne,
		FruitCup,
		DestroyTheUnion,
		TheBasics,
		DoNotLose,
		NPLBehind
	}
}
