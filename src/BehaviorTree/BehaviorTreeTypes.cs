/*
 * Behavior tree contracts: a precondition checked against an input object, a node's running
 * status, the rule ending parallel nodes, and terminal node states.
 */
namespace BehaviorTree
{
	public interface BevNodePrecondition
	{
		bool ExternalCondition(object input);
	}

	public enum BevRunningStatus
	{
		k_BRS_ERROR_Transition = -1,
		k_BRS_Executing = 0,
		k_BRS_Finish = 1
	}

	public enum E_ParallelFinishCondition
	{
		k_PFC_OR = 1,
		k_PFC_AND = 2
	}

	public enum E_TerminalNodeStatus
	{
		k_TNS_Ready = 1,
		k_TNS_Running = 2,
		k_TNS_Finish = 3
	}
}
