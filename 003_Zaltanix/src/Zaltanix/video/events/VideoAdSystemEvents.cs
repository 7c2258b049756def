/*
 * Message bus events for stages of video playback. StartedVideo and ClosedVideo carry a type
 * string, while the ended, rewarded and failed events carry no data.
 */
using Zaltanix.Messaging;

namespace zaltanix.video.events
{
	public struct StartedVideo : IMessageBusEvent
	{
		public string type;

		public StartedVideo(string type)
		{
			this.type = type;
		}
	}

	public struct ClosedVideo : IMessageBusEvent
	{
		public string type;

		public ClosedVideo(string type)
		{
			this.type = type;
		}
	}

	public struct EndedVideo : IMessageBusEvent
	{
	}

	public struct RewardedVideo : IMessageBusEvent
	{
	}

	public struct FailedVideo : IMessageBusEvent
	{
	}
}
