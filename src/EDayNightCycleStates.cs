/// <summary>
/// Internal day and night phases, with day as the zero value.
/// </summary>
internal enum EDayNightCycleStates
{
	day,
	night
}
