/*
 * Helpers for the delivery box: one toggles between the not-received and received-history views.
 * The others check expiry for delivered items and players, where an expires value of 0 means no
 * expiry and otherwise expires_at_time is compared with the current UTC time.
 */
using System;
using UnityEngine;

namespace RENLEZA.DeliveryBox
{
	public static class Extension
    {
        public static ViewType GetSwitchNextViewType(this ViewType viewType)
        {
            // Only NotReceived and ReceivedHistory swap with each other; any other value,
            // including Unknown, gives Unknown.
            var updateViewType = ViewType.Unknown;
            switch (viewType)
            {
                case ViewType.NotReceived:
                    updateViewType = ViewType.ReceivedHistory;
                    break;
                case ViewType.ReceivedHistory:
                    updateViewType = ViewType.NotReceived;
                    break;
            }
            return updateViewType;
        }

        /// <summary>
        /// The time (local, as Utility.ToDateTime gives it, or UTC) is taken to UTC and compared to
        /// UtcNow; a past time gives a negative span.
        /// </summary>
        public static TimeSpan GetSpanFromNowTo(this DateTime toDateTime)
        {
            return toDateTime.ToUniversalTime() - DateTime.UtcNow;
        }

        public static TimeSpan GetSpanToExpire(this Network.DeliveryBoxItemData deliveryItem)
        {
            // Positive while the delivery is still valid: an expiry 90 minutes ahead gives
            // 01:30:00.
            return GetSpanFromNowTo(deliveryItem.expires_at_time);
        }

        public static TimeSpan GetSpanToExpire(this Network.DeliveryBoxPlayerData deliveryPlayer)
        {
            return GetSpanFromNowTo(deliveryPlayer.expires_at_time);
        }

        public static bool IsExpireInfinity(this Network.DeliveryBoxItemData deliveryItem)
        {
            // expires == 0 marks a delivery that never expires, whatever expires_at_time holds.
            return (deliveryItem.expires == 0);
        }

        public static bool IsExpireInfinity(this Network.DeliveryBoxPlayerData deliveryPlayer)
        {
            return (deliveryPlayer.expires == 0);
        }

        public static bool IsExpired(this Network.DeliveryBoxItemData deliveryItem)
        {
			// A delivery with no expiry is never expired; otherwise a span of zero or less counts,
			// so one that expired 10 seconds ago gives -10 and true.
			return IsExpireInfinity(deliveryItem) == false && GetSpanToExpire(deliveryItem).TotalSeconds <= 0.0d;
        }

        public static bool IsExpired(this Network.DeliveryBoxPlayerData deliveryPlayer)
        {
			return IsExpireInfinity(deliveryPlayer) == false && GetSpanToExpire(deliveryPlayer).TotalSeconds <= 0.0d;
        }
    }
}
