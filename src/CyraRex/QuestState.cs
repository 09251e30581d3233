/*
 * An enum in CyraRex with no members, so only zero exists.
 */
namespace CyraRex
{
	public enum QuestState
	{
	}
}
