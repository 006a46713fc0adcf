/*
 * AI creature actions, also reachable under the global alias AI_Actions.
 */
global using AI_Actions = EAIActions;
public enum EAIActions
{
	idle,
	walk,
	attack,
	death,
	stagger,
	search,
	eat,
	speak,
	knockdown,
	alarmed,
	question
}
