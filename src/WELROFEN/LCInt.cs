/*
 * Stores an int in memory only as bits mixed with a random key for each instance, and converts
 * implicitly to and from int, the same way LCFloat and LCDouble do. The operators decrypt both
 * operands, use ordinary int arithmetic and wrap the result in a new LCInt with a fresh key. Code
 * can use it like an int while the stored bits change on every update.
 */
namespace WELROFEN
{
	/// <summary>
	/// WELROFEN Int.
	/// </summary>
	public struct LCInt
	{
		#region Private Helper
		private LCUnion securityKey;
		private LCUnion securityValue;
		#endregion
		
		/// <summary>
		/// Initializes a new instance of the <see cref="LCInt"/> struct.
		/// </summary>
		/// <param name="normalValue">Normal value.</param>
		public LCInt( int normalValue )
		{
			this.securityKey = default(LCUnion);
			this.securityValue = default(LCUnion);
			
			// The key's first float also serves as the marker that the value was constructed, so
			// it is drawn again while Random.value keeps returning 0.
			while (securityKey.unionFloat == 0)
			{
				securityKey.unionFloat = UnityEngine.Random.value;
				securityKey.unionFloat2 = UnityEngine.Random.value;
			}
			
			securityValue.unionInt = LCInt.Encrypt ( normalValue, securityKey );
		}
		
		/// <summary>
		/// Generates the security key.
		/// </summary>
		void GeneraSecurityKey()
		{
			while (securityKey.unionFloat == 0)
			{
				securityKey.unionFloat = UnityEngine.Random.value;
				securityKey.unionFloat2 = UnityEngine.Random.value;
			}
		}
		
		/// <summary>
		/// Determines whether this instance is genera security key.
		/// </summary>
		/// <returns><c>true</c> if this instance is genera security key; otherwise, <c>false</c>.</returns>
		bool IsGeneraSecurityKey()
		{
			return (securityKey.unionFloat != 0);
		}

		/// <summary>
		/// Encrypt the specified normalValue and securityKey.
		/// </summary>
		/// <param name="normalValue">Security value.</param>
		/// <param name="securityKey">Security key.</param>
		static int Encrypt ( int normalValue, LCUnion securityKey )
		{
			LCUnion tempUnion = new LCUnion();
			tempUnion.unionInt = normalValue;
			// The int is written through unionInt, and the key is applied to unionUInt and
			// unionUInt2 with ~ and ^. Decrypt applies the inverse steps: a part of 12 with key 10
			// is stored as ~(12 ^ 10) = ~6 and read back as ~(~6) ^ 10 = 12.
			tempUnion.unionUInt = ~(tempUnion.unionUInt ^ securityKey.unionUInt);
			tempUnion.unionUInt2 = ~tempUnion.unionUInt2 ^ securityKey.unionUInt2;
			return tempUnion.unionInt;
		}

		/// <summary>
		/// Decrypt the specified securityValue and securityKey.
		/// </summary>
		/// <param name="securityValue">Security value.</param>
		/// <param name="securityKey">Security key.</param>
		static int Decrypt ( int encryptValue, LCUnion securityKey )
		{
			LCUnion tempUnion = new LCUnion();
			
			tempUnion.unionInt = encryptValue;
			tempUnion.unionUInt = ~tempUnion.unionUInt ^ securityKey.unionUInt;
			tempUnion.unionUInt2 = ~(tempUnion.unionUInt2 ^ securityKey.unionUInt2);
			
			return tempUnion.unionInt;
		}
		
		public override string ToString ()
		{
			return ((int)this).ToString ();
		}
		
		public override bool Equals (object obj)
		{
			return ( obj is LCInt ) && ( this == (LCInt) obj );
		}
		
		public override int GetHashCode ()
		{
			return ((int)this).GetHashCode ();
		}
		
		public static implicit operator int ( LCInt lcValue )
		{
			// A default(LCInt) that never went through the constructor has a zero key float and
			// reads as 0.
			if ( !lcValue.IsGeneraSecurityKey() )
			{
				lcValue.GeneraSecurityKey();
				return 0;
			}
			else
			{
				return LCInt.Decrypt( lcValue.securityValue.unionInt, lcValue.securityKey );
			}
		}

		public static implicit operator LCInt ( int normalValue )
		{
			return new LCInt( normalValue );
		}
		
		public static LCInt operator + ( LCInt lcValueA, LCInt lcValueB )
		{
			// In C#'s default unchecked context int arithmetic wraps, so int.MaxValue + 1 becomes
			// int.MinValue.
			return new LCInt( (int) lcValueA + (int) lcValueB );
		}
		
		public static LCInt operator - ( LCInt lcValueA, LCInt lcValueB )
		{
			return new LCInt( (int) lcValueA - (int) lcValueB );
		}
		
		public static LCInt operator * ( LCInt lcValueA, LCInt lcValueB )
		{
			return new LCInt( (int) lcValueA * (int) lcValueB );
		}
		
		public static LCInt operator / ( LCInt lcValueA, LCInt lcValueB )
		{
			// Integer division truncates toward zero, so 7 / 2 gives 3 and -7 / 2 gives -3. A zero
			// divisor throws DivideByZeroException.
			return new LCInt( (int) lcValueA / (int) lcValueB );
		}
		
		public static LCInt operator ++ ( LCInt lcValueA )
		{
			return new LCInt( (int) lcValueA + 1 );
		}
		
		public static LCInt operator -- ( LCInt lcValueA )
		{
			return new LCInt( ( (int) lcValueA - 1 ) );
		}
		
		public static bool operator == ( LCInt lcValueA, LCInt lcValueB )
		{
			return ( (int) lcValueA == (int) lcValueB );
		}
		
		public static bool operator != ( LCInt lcValueA, LCInt lcValueB )
		{
			return ( ( (int) lcValueA == (int) lcValueB ) == false );
		}
	}
	
}
