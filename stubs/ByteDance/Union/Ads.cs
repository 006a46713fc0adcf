// Stand-in for the ByteDance Union ad SDK's ad types, named by the listener interfaces in src/ByteDance/Union/CallBack.cs; no ad ever loads.
namespace ByteDance.Union
{
    public class FullScreenVideoAd { }
    public class FeedAd { }
    public class BannerAd { }
    public class DrawFeedAd { }
}
