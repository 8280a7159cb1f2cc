/*
 * Defines internal data holders: callback data extended with a wait-time type and duration, and a
 * key that pairs a notification id with a time value.
 */
namespace TxEuOlpUtil
{
	internal class COlpUtilOnTimeReachedEventDelegateData : COlpUtilOnTuneEventDelegateData
	{
		public EnumOlpUtilWaitTimeType WaitTimeType;
		public double                  WaitTimeDuration;

		/// <summary>
		/// The callback and extra parameters are passed to the base class. This class only adds the
		/// wait settings.
		/// </summary>
		public COlpUtilOnTimeReachedEventDelegateData( EnumOlpUtilWaitTimeType waitTimeType, double dWaitTimeDuration, OlpUtilOnTuneEventDelegate callback, System.Collections.ArrayList additionalParams ) : base( callback, additionalParams )
		{
			WaitTimeType = waitTimeType;
			WaitTimeDuration = dWaitTimeDuration;
		}
	}

	/// <summary>
	/// Does not override Equals or GetHashCode, so two keys with equal fields are still different
	/// objects.
	/// </summary>
	internal class COlpUtilTimeReachedEventKey
	{
		public int      NotificationId;
		public double   Time;

		public COlpUtilTimeReachedEventKey( int notificationId, double dTime )
		{
			NotificationId = notificationId;
			Time = dTime;
		}
	}
}
