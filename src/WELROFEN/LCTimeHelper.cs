namespace WELROFEN
{
	/// <summary>
	/// WELROFEN Time Helper.
	/// </summary>
	public class LCTimeHelper
	{
		#region Constructors
		private LCTimeHelper(){}
		#endregion

		/// <summary>
		/// 현재 시간 (UTC).
		/// </summary>
		public static System.DateTime currentDateTime
		{
			get
			{
				return System.DateTime.UtcNow;
			}
		}
	}
}
