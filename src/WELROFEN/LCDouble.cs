/*
 * Keeps a double in memory only in a scrambled form, paired with a random key for each instance,
 * and converts implicitly to and from plain double. Every operator decrypts both operands,
 * computes on ordinary doubles and builds a new instance. Each result therefore gets a fresh key,
 * and the stored bits of two equal values differ. Equality and hashing compare the decrypted
 * values.
 */
namespace WELROFEN
{
	/// <summary>
	/// WELROFEN Double.
	/// </summary>
	public struct LCDouble
	{
		private LCUnion securityKey;
		private LCUnion securityValue;

		public LCDouble( double normalValue )
		{
			this.securityKey = default(LCUnion);
			this.securityValue = default(LCUnion);
			
			// Random.value can return 0, so the key is drawn again until its first float is
			// nonzero. IsGeneraSecurityKey later checks that nonzero float to tell a constructed
			// value from default(LCDouble).
			while (securityKey.unionFloat == 0)
			{
				securityKey.unionFloat = UnityEngine.Random.value;
				securityKey.unionFloat2 = UnityEngine.Random.value;
			}
			
			securityValue.unionDouble = LCDouble.Encrypt ( normalValue, securityKey );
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
		static double Encrypt ( double normalValue, LCUnion securityKey )
		{
			LCUnion tempUnion = new LCUnion();
			tempUnion.unionDouble = normalValue;
			// Encrypt and Decrypt undo each other. The first part u, with key part k, is stored as
			// ~(u ^ k) and restored as ~e ^ k; for u = 5 and k = 3 it is stored as ~6, and ~(~6) ^
			// 3 gives back 5. The second part is stored as ~u ^ k and restored as ~(e ^ k).
			tempUnion.unionUInt = ~(tempUnion.unionUInt ^ securityKey.unionUInt);
			tempUnion.unionUInt2 = ~tempUnion.unionUInt2 ^ securityKey.unionUInt2;
			return tempUnion.unionDouble;
		}

		/// <summary>
		/// Decrypt the specified securityValue and securityKey.
		/// </summary>
		/// <param name="securityValue">Security value.</param>
		/// <param name="securityKey">Security key.</param>
		static double Decrypt ( double encryptValue, LCUnion securityKey )
		{
			LCUnion tempUnion = new LCUnion();
			
			tempUnion.unionDouble = encryptValue;
			tempUnion.unionUInt = ~tempUnion.unionUInt ^ securityKey.unionUInt;
			tempUnion.unionUInt2 = ~(tempUnion.unionUInt2 ^ securityKey.unionUInt2);
			
			return tempUnion.unionDouble;
		}
		
		public override string ToString ()
		{
			return ((double)this).ToString ();
		}
		
		public override bool Equals (object obj)
		{
			return ( obj is LCDouble ) && ( this == (LCDouble) obj );
		}
		
		public override int GetHashCode ()
		{
			return ((double)this).GetHashCode ();
		}
		
		public static implicit operator double ( LCDouble lcValue )
		{
			// A struct never built by the constructor, such as a default field, has a zero key
			// float and reads as 0.
			if ( !lcValue.IsGeneraSecurityKey() )
			{
				lcValue.GeneraSecurityKey();
				return 0;
			}
			else
			{
				return LCDouble.Decrypt( lcValue.securityValue.unionDouble, lcValue.securityKey );
			}
		}
		
		public static implicit operator LCDouble ( double normalValue )
		{
			return new LCDouble( normalValue );
		}
		
		public static LCDouble operator + ( LCDouble lcValueA, LCDouble lcValueB )
		{
			return new LCDouble( (double) lcValueA + (double) lcValueB );
		}

		public static LCDouble operator - ( LCDouble lcValueA, LCDouble lcValueB )
		{
			return new LCDouble((double) lcValueA - (double) lcValueB );
		}

		public static LCDouble operator * ( LCDouble lcValueA, LCDouble lcValueB )
		{
			return new LCDouble((double) lcValueA * (double) lcValueB );
		}

		public static LCDouble operator / ( LCDouble lcValueA, LCDouble lcValueB )
		{
			// Division follows double rules, so dividing by a zero value gives infinity or NaN
			// instead of throwing.
			return new LCDouble((double) lcValueA / (double) lcValueB );
		}

		public static LCDouble operator ++ ( LCDouble lcValueA )
		{
			return new LCDouble( (double) lcValueA + 1 );
		}

		public static LCDouble operator -- ( LCDouble lcValueA )
		{
			return new LCDouble( ( (double) lcValueA - 1 ) );
		}
		
		public static bool operator == ( LCDouble lcValueA, LCDouble lcValueB )
		{
			return ( (double) lcValueA == (double) lcValueB );
		}
		
		public static bool operator != ( LCDouble lcValueA, LCDouble lcValueB )
		{
			return ( ( (double) lcValueA == (double) lcValueB ) == false );
		}
	}
}
