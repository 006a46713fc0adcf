/// <summary>
/// Internal action states for the pigeon AI, from idle through flying.
/// </summary>
internal enum EAIPigeonActions
{
	idle,
	eat,
	flyaway,
	death,
	flydown,
	flying
}
