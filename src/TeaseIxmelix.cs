/*
 * Restricts Tease to the ixmelix child of the current IxmelixScenario, at a selection weight of 1.
 */
using Scenario;
/// <summary>
/// A Tease quest where the target is Ixmelix and only Ixmelix.
/// Used during the shitpost cafe sc.
/// </summary>
public class TeaseIxmelix : Tease
{
	public TeaseIxmelix( Child me ):base( me )
	{}

	/// <summary>
	/// Since this Tease quest is no fun if anyone but Ixmelix gets picked on, we have to force Ixmelix.
	/// We do this by grabbing the current scenario, re-typecasting it and then getting the ixmelix variable.
	/// </summary>
	private IxmelixScenario ds
	{
		get
		{
			// A direct cast, so it throws InvalidCastException whenever the current scenario is
			// any other type.
			return (Scenario.IxmelixScenario)ScenarioManager.currentScenario;
		}
	}
	//Super self explanatory select victim.
	protected override Child SelectVictim()
	{
		return (Child)ds.ixmelix;
	}
	//Only valid if current scenario is a davidscenario, and ixmelix is a thing (not null), and ixmelix is not myself.
	public override bool IsValidSelection()
	{
		// The type test runs first and && short-circuits, so ds is only read once the cast will
		// work; "is Child" is false when ixmelix is null.
		return ScenarioManager.currentScenario is IxmelixScenario && ds.ixmelix is Child && !(ds.ixmelix.uniqueID == child.uniqueID);
	}
	//Low default weight for this quest.
	protected override int GetDefaultWeight()
	{
		return 1;
	}
}
