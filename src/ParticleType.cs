/// <summary>
/// Particle kinds TorchFire zero and PortalLight one, bracketed by sentinels.
/// </summary>
public enum ParticleType
{
	NULL_END = 2,
	NULL_START = -1,
	PortalLight = 1,
	TorchFire = 0,
}
