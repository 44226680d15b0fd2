/*
 * Wraps Unity's logging behind two static switches that both start false. Log, LogWarning,
 * LogError and LogException print only when isDebug is set, and the CoreLog family prints only
 * when isCoreDebug is set. The message methods put a timestamp from GetFrontText in front of the
 * text, while the exception methods pass the exception through without it.
 */
#pragma warning disable 0219, 0414
using System;
using UnityEngine;

namespace WELROFEN
{
	/// <summary>
	/// WELROFEN Debug.
	/// </summary>
	public class LCDebug
	{
		#region Helpers

		/// <summary>
		/// The log generate button enable.
		/// </summary>
		public static bool isDebug = false;
		
		/// <summary>
		/// Gates only the CoreLog methods and is independent of isDebug, so core tracing can be
		/// turned on without general logging.
		/// </summary>
		public static bool isCoreDebug = false;
		
		#endregion
		
		#region Constructors
		private LCDebug(){}
		#endregion
		
		#region Functions

		/// <summary>
		/// The message is concatenated after the prefix, so any object passed in is turned into
		/// text through its ToString.
		/// </summary>
		public static void Log ( object message )
		{
			if( LCDebug.isDebug )
			{
				UnityEngine.Debug.Log ( GetFrontText() + message );
			}
		}
		
		public static void Log ( object message, UnityEngine.Object context )
		{
			if( LCDebug.isDebug )
			{
				UnityEngine.Debug.Log ( GetFrontText() + message, context );
			}
		}
		
		public static void LogWarning ( object message )
		{
			if( LCDebug.isDebug )
			{
				UnityEngine.Debug.LogWarning ( GetFrontText() + message );
			}
		}
		
		public static void LogWarning ( object message, UnityEngine.Object context )
		{
			if( LCDebug.isDebug )
			{
				UnityEngine.Debug.LogWarning ( GetFrontText() + message, context );
			}
		}
		
		public static void LogError ( object message )
		{
			if( LCDebug.isDebug )
			{
				UnityEngine.Debug.LogError ( GetFrontText() + message );
			}
		}
		
		public static void LogError ( object message, UnityEngine.Object context )
		{
			if( LCDebug.isDebug )
			{
				UnityEngine.Debug.LogError ( GetFrontText() + message, context );
			}
		}
		
		public static void LogException ( System.Exception exception )
		{
			if( LCDebug.isDebug )
			{
				UnityEngine.Debug.LogException ( exception );
			}
		}
		
		public static void LogException ( System.Exception exception, UnityEngine.Object context )
		{
			if( LCDebug.isDebug )
			{
				UnityEngine.Debug.LogException ( exception, context );
			}
		}
		
		
		/// <summary>
		/// LCCallback and the data loading code use this for step-by-step tracing; it prints
		/// nothing unless isCoreDebug is true.
		/// </summary>
		public static void CoreLog ( object message )
		{
			if( LCDebug.isCoreDebug )
			{
				UnityEngine.Debug.Log ( GetFrontText() + message );
			}
		}
		
		public static void CoreLog ( object message, UnityEngine.Object context )
		{
			if( LCDebug.isCoreDebug )
			{
				UnityEngine.Debug.Log ( GetFrontText() + message, context );
			}
		}
		
		public static void CoreLogWarning ( object message )
		{
			if( LCDebug.isCoreDebug )
			{
				UnityEngine.Debug.LogWarning ( GetFrontText() + message );
			}
		}
		
		public static void CoreLogWarning ( object message, UnityEngine.Object context )
		{
			if( LCDebug.isCoreDebug )
			{
				UnityEngine.Debug.LogWarning ( GetFrontText() + message, context );
			}
		}
		
		public static void CoreLogError ( object message )
		{
			if( LCDebug.isCoreDebug )
			{
				UnityEngine.Debug.LogError ( GetFrontText() + message );
			}
		}
		
		public static void CoreLogError ( object message, UnityEngine.Object context )
		{
			if( LCDebug.isCoreDebug )
			{
				UnityEngine.Debug.LogError ( GetFrontText() + message, context );
			}
		}
		
		public static void CoreLogException ( System.Exception exception )
		{
			if( LCDebug.isCoreDebug )
			{
				UnityEngine.Debug.LogException ( exception );
			}
		}
		
		public static void CoreLogException ( System.Exception exception, UnityEngine.Object context )
		{
			if( LCDebug.isCoreDebug )
			{
				UnityEngine.Debug.LogException ( exception, context );
			}
		}
		
		/// <summary>
		/// Builds the timestamp prefix from two clock readings, each hour, minute and second
		/// zero-padded to two digits by hand.
		/// </summary>
		private static string GetFrontText()
		{
			// The local reading is the same LCTimeHelper.currentDateTime converted with
			// ToLocalTime, and the U part prints that value as it stands.
			System.DateTime localTime = (LCTimeHelper.currentDateTime).ToLocalTime();
			System.DateTime universalTime = LCTimeHelper.currentDateTime;

			// For example, a universal time of 9:05:03 and a local time of 18:05:03 give
			// "09:05:03U(18:05:03L) => ". Parts of 10 or more get no leading zero.
			return
						( universalTime.Hour < 10 ? "0" + universalTime.Hour : "" + universalTime.Hour ) 
						+ ":" + ( universalTime.Minute < 10 ? "0" + universalTime.Minute : "" + universalTime.Minute ) 
						+ ":" + ( universalTime.Second < 10 ? "0" + universalTime.Second : "" + universalTime.Second )
						+ "U"
						+ "(" + ( localTime.Hour < 10 ? "0" + localTime.Hour : "" + localTime.Hour )
						+ ":" + ( localTime.Minute < 10 ? "0" + localTime.Minute : "" + localTime.Minute )
						+ ":" + ( localTime.Second < 10 ? "0" + localTime.Second : "" + localTime.Second )
						+ "L"
						+ ")"
						+ " => ";
		}

		#endregion
	}
}
