/*
 * Keeps a float scrambled in memory with a random key for each instance and converts implicitly to
 * and from float, in the same way as LCDouble but through the float member of the union.
 * Arithmetic decrypts both sides, works on plain floats and wraps the result in a new instance
 * with a new key. Equality, hashing and ToString all go through the decrypted float.
 */
namespace WELROFEN
{
	/// <summary>
	/// WELROFEN Float.
	/// </summary>
	public struct LCFloat
	{
		private LCUnion securityKey;
		private LCUnion securityValue;
		
		public LCFloat( float normalValue )
		{
			this.securityKey = default(LCUnion);
			this.securityValue = default(LCUnion);
			
			// The key is drawn again until its first float is nonzero, since Random.value may
			// return 0 and a zero there marks a value that was never constructed.
			while (securityKey.unionFloat == 0)
			{
				securityKey.unionFloat = UnityEngine.Random.value;
				securityKey.unionFloat2 = UnityEngine.Random.value;
			}
			
			// The value is written and read through unionFloat, while the key is applied through
			// unionUInt and unionUInt2.
			securityValue.unionFloat = LCFloat.Encrypt ( normalValue, securityKey );
		}
		
		/// <summary>
		/// Generaes the security key.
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
		/// Encrypt the specified securityValue and securityKey.
		/// </summary>
		/// <param name="securityValue">Security value.</param>
		/// <param name="securityKey">Security key.</param>
		static float Encrypt ( float normalValue, LCUnion securityKey )
		{
			LCUnion tempUnion = new LCUnion();
			tempUnion.unionFloat = normalValue;
			// The first part is stored as ~(u ^ k) and the second as ~u ^ k, and Decrypt reverses
			// them as ~e ^ k and ~(e ^ k). For u = 6 and k = 2 the first part is stored as ~4, and
			// ~(~4) ^ 2 returns 6.
			tempUnion.unionUInt = ~(tempUnion.unionUInt ^ securityKey.unionUInt);
			tempUnion.unionUInt2 = ~tempUnion.unionUInt2 ^ securityKey.unionUInt2;
			return tempUnion.unionFloat;
		}
		
		/// <summary>
		/// Decrypt the specified securityValue and securityKey.
		/// </summary>
		/// <param name="securityValue">Security value.</param>
		/// <param name="securityKey">Security key.</param>
		static float Decrypt ( float encryptValue, LCUnion securityKey )
		{
			LCUnion tempUnion = new LCUnion();
			
			tempUnion.unionFloat = encryptValue;
			tempUnion.unionUInt = ~tempUnion.unionUInt ^ securityKey.unionUInt;
			tempUnion.unionUInt2 = ~(tempUnion.unionUInt2 ^ securityKey.unionUInt2);
			
			return tempUnion.unionFloat;
		}
		
		public override string ToString ()
		{
			return ((float)this).ToString ();
		}
		
		public override bool Equals (object obj)
		{
			return ( obj is LCFloat ) && ( this == (LCFloat) obj );
		}
		
		public override int GetHashCode ()
		{
			return ((float)this).GetHashCode ();
		}
		
		public static implicit operator float ( LCFloat lcValue )
		{
			// default(LCFloat) has a zero key float, so it converts to 0f.
			if ( !lcValue.IsGeneraSecurityKey() )
			{
				lcValue.GeneraSecurityKey();
				return 0f;
			}
			else
			{
				return LCFloat.Decrypt( lcValue.securityValue.unionFloat, lcValue.securityKey );
			}
		}
		
		public static implicit operator LCFloat ( float normalValue )
		{
			return new LCFloat( normalValue );
		}
		
		public static LCFloat operator + ( LCFloat lcValueA, LCFloat lcValueB )
		{
			return new LCFloat( (float) lcValueA + (float) lcValueB );
		}
		
		public static LCFloat operator - ( LCFloat lcValueA, LCFloat lcValueB )
		{
			return new LCFloat((float) lcValueA - (float) lcValueB );
		}
		
		public static LCFloat operator * ( LCFloat lcValueA, LCFloat lcValueB )
		{
			return new LCFloat((float) lcValueA * (float) lcValueB );
		}
		
		public static LCFloat operator / ( LCFloat lcValueA, LCFloat lcValueB )
		{
			// Dividing by a zero value follows float rules and gives infinity or NaN.
			return new LCFloat((float) lcValueA / (float) lcValueB );
		}
		
		/// <summary>
		/// ++ and -- build a new instance one higher or one lower, so the variable gets a new key
		/// each time.
		/// </summary>
		public static LCFloat operator ++ ( LCFloat lcValueA )
		{
			return new LCFloat( (float) lcValueA + 1 );
		}
		
		public static LCFloat operator -- ( LCFloat lcValueA )
		{
			return new LCFloat( ( (float) lcValueA - 1 ) );
		}
		
		public static bool operator == ( LCFloat lcValueA, LCFloat lcValueB )
		{
			return ( (float) lcValueA == (float) lcValueB );
		}
		
		public static bool operator != ( LCFloat lcValueA, LCFloat lcValueB )
		{
			return ( ( (float) lcValueA == (float) lcValueB ) == false );
		}
	}
	
}
