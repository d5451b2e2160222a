/*
 * Data for a single level goal: a task type and an amount.
 */
namespace DorneBex
{
	[System.Serializable()]
	public class LevelTask
	{
	    public int Amount;
	    public LevelTaskType TaskType;
	}
}
