/*
 * Runs several asynchronous requests as one and reports a single result. JoinRequest gives every
 * request the same completion delegate and counts successful reports under a lock. It calls the
 * callback with true once the count reaches the number of requests, or with false on the first
 * failure; any report after that is only logged.
 */
namespace WELROFEN
{
	/// <summary>
	/// WELROFEN Callback Proxy.
	/// </summary>
	public class LCCallback
	{
		#region Constructors
		private LCCallback(){}
		
		#endregion
		
		#region Functions(Call Screen)
		public static void JoinRequest ( LCCallbackOnFinish callback, params LCCallbackVoidFromFinish[] requests )
		{
			object thisLock = new object();
			bool isFinish = false;
			
			int requestCountMax = requests.Length;
			int requestCount = 0;
			LCCallbackOnFinish onFinish = new LCCallbackOnFinish( (bool isSuccess) => 
			{
				lock( thisLock )
				{
					LCDebug.CoreLog ( ( requestCount + 1 ) + " / " + requestCountMax + " = " + isSuccess + ( ( isFinish ) ? " but already finish." : string.Empty ) );
					//성공한 경우 다음으로 넘어간다.
					if( !isFinish && isSuccess )
					{
						requestCount ++;
						if( requestCount >= requestCountMax )
						{
							if( callback != null )
							{
								callback( true );
							}
							isFinish = true;
						}
					}
					else if( !isFinish && !isSuccess )
					{
						if( callback != null )
						{
							callback( false );
						}
						isFinish = true;
					}
				}
			} );
			
			// With an empty request list nothing runs and callback is never called.
			foreach( LCCallbackVoidFromFinish request in requests )
			{
				request( onFinish );
			}
		}
		#endregion
	}
}
