/*
 * Ad screen orientation and the ad slot kinds, all numbered from zero.
 */
namespace ByteDance.Union
{
	public enum AdOrientation
	{
		Vertical,
		Horizontal
	}
	public enum AdSlotType
	{
		Banner,
		InteractionAd,
		Splash,
		CachedSplash,
		Feed,
		RewardVideo,
		FullScreenVideo,
		DrawFeed
	}
}
