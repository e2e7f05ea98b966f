using System;

namespace Network
{
	/// <summary>
	/// サーバーの result_code を StatusCode にする
	/// </summary>
	public static class StatusCodeUtil
	{
		/// <summary>
		/// A value with no StatusCode member gives StatusCode.Non.
		/// </summary>
		public static StatusCode Change( int resultCode )
		{
			if (Enum.IsDefined(typeof(StatusCode), resultCode))
			{
				return (StatusCode)resultCode;
			}
			return StatusCode.Non;
		}
	}
}
