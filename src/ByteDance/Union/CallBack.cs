using System.Collections.Generic;

namespace ByteDance.Union
{
	//
	// 摘要:
	//     视频插屏广告事件监听 接口
	public interface IFullScreenVideoAdListener
	{
		//
		// 摘要:
		//     加载（素材）失败回调
		//
		// 参数:
		//   code:
		//     状态码
		//
		//   message:
		//     消息说明
		void OnError(int code, string message);
		//
		// 摘要:
		//     加载成功回调
		//
		// 参数:
		//   ad:
		//     广告
		void OnFullScreenVideoAdLoad(FullScreenVideoAd ad);
		//
		// 摘要:
		//     缓存成功回调
		void OnFullScreenVideoCached();
	}
	//
	// 摘要:
	//     Feed流广告事件监听 接口
	public interface IFeedAdListener
	{
		//
		// 摘要:
		//     加载（素材）失败回调 接口
		//
		// 参数:
		//   code:
		//     状态码
		//
		//   message:
		//     消息说明
		void OnError(int code, string message);
		//
		// 摘要:
		//     模板列表加载成功回调 接口
		//
		// 参数:
		//   ads:
		//     广告列表
		void OnFeedAdLoad(IList<FeedAd> ads);
	}
	//
	// 摘要:
	//     不喜欢广告回调监听
	public interface IDislikeInteractionListener
	{
		//
		// 摘要:
		//     取消回调
		void OnCancel();
		//
		// 摘要:
		//     选择提示的回调
		void OnSelected(int position, string value);
	}
	//
	// 摘要:
	//     Draw信息流广告监听
	//     包含素材加载成功和失败回调
	public interface IDrawFeedAdListener
	{
		//
		// 摘要:
		//     广告错误码
		void OnError(int code, string message);
		//
		// 摘要:
		//     广告加载回调监听
		void OnDrawFeedAdLoad(IList<DrawFeedAd> ads);
	}

	/// 摘要:
	///     横幅视频广告监听
	///     包含素材加载成功和失败回调
	public interface IBannerAdListener
	{
		//
		// 摘要:
		//     广告错误码
		void OnError(int code, string message);
		//
		// 摘要:
		//     广告加载回调监听
		void OnBannerAdLoad(BannerAd ad);
	}

	/// 摘要:
	///     横幅视频广告 行为监听
	///     包括(展示和点击)
	public interface IBannerAdInteractionListener
	{
		//
		// 摘要:
		//     广告被点击
		//
		// 参数:
		//   type:
		//     广告类型反馈
		void OnAdClicked(int type);
		//
		// 摘要:
		//     展示回调
		void OnAdShow(int type);
	}
}
