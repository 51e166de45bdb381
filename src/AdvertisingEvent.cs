using System;

namespace ZenbeVik {
	/// <summary>
	/// Listener handed to the networks and the show calls: every event of a network arrives in CallbackResult.
	/// </summary>
	public class AdvertisingEvent {
		public Action<EventResult> CallbackResult;
	}

	public class EventResult {
		public EventResult(EventTypes eventType, IAdvertising advertising) {
			EventType = eventType;
			Advertising = advertising;
		}

		public EventTypes EventType { get; private set; }

		/// <summary>
		/// The network that raised the event, or null when no network is concerned.
		/// </summary>
		public IAdvertising Advertising { get; private set; }
	}
}
