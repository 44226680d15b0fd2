/*
 * Checks the WELROFEN helpers on their own: the LC number types through arithmetic, equality and
 * hashing; byte encryption and its header check; the single result of JoinRequest; and a CSV table
 * saved to storage and loaded back, both plain and encrypted.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using WELROFEN;
using Xunit;

public class WelrofenTests
{
	[Fact]
	public void SecureNumbersKeepTheirValueThroughArithmetic()
	{
		LCInt i = 41;
		i++;
		// Traced: 41 becomes 42, and 42 * 2 - 4 gives 80.
		i = i * 2 - 4;
		Assert.Equal(80, (int)i);
		LCFloat f = 1.5f;
		// 1.5 * 3 + 0.25 = 4.75, and 2.5 / 2 - 0.25 = 1.0. Every step is exact in binary floating
		// point, so exact equality can hold.
		f = f * 3f + 0.25f;
		Assert.Equal(4.75f, (float)f);
		LCDouble d = 2.5;
		d = d / 2.0 - 0.25;
		Assert.Equal(1.0, (double)d);
		Assert.True(i == new LCInt(80));
		// Equal values are equal however their keys were drawn, and hash alike.
		Assert.True(i.Equals(new LCInt(80)) && f.Equals(new LCFloat(4.75f)) && d.Equals(new LCDouble(1.0)));
		Assert.Equal(new LCInt(80).GetHashCode(), i.GetHashCode());
		Assert.Equal(new LCFloat(4.75f).GetHashCode(), f.GetHashCode());
		Assert.Equal(new LCDouble(1.0).GetHashCode(), d.GetHashCode());
	}

	[Fact]
	public void SecurityEncryptsRecognisesItsHeaderAndDecryptsBack()
	{
		byte[] plain = Encoding.UTF8.GetBytes("key,ko_KR,en_US\nTEXT_A,가,A\n");
		byte[] sealedBytes = LCSecurity.EncryptBytesByLCAES(plain);
		Assert.True(LCSecurity.IsEncryptedByLCAES(sealedBytes));
		// Plain bytes must not be mistaken for sealed bytes.
		Assert.False(LCSecurity.IsEncryptedByLCAES(plain));
		byte[] back = LCSecurity.DecryptBytesByLCAES(sealedBytes);
		Assert.Equal(plain, back);   // the cipher's zero padding is not part of the data
	}

	[Fact]
	public void JoinRequestFinishesTrueWhenAllSucceedAndFalseOnceOnTheFirstFailure()
	{
		List<bool> results = new List<bool>();
		// Each request receives a done callback, and the final callback must run once with true.
		LCCallback.JoinRequest(ok => results.Add(ok), done => done(true), done => done(true));
		Assert.Equal(new[] { true }, results);

		results.Clear();
		// Two requests fail, yet the final callback must still run only once, with false.
		LCCallback.JoinRequest(ok => results.Add(ok), done => done(false), done => done(true), done => done(false));
		Assert.Equal(new[] { false }, results);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void DataIOManagerSavesATableAndLoadsTheSameTableBack(bool encrypted)
	{
		// TempStorage points storage at an empty folder, so the load can only read what this test
		// saved.
		using (new TempStorage())
		{
			// The second value holds a comma, quotes and a newline, so the CSV must quote it and
			// parse it back whole.
			List<Hashtable> table = new List<Hashtable>
			{
				new Hashtable { { "saveKey", "Coin" }, { "saveValue", "1200" } },
				new Hashtable { { "saveKey", "Desc" }, { "saveValue", "a, \"quoted\"\nline" } },
				new Hashtable { { "saveKey", "BGM" }, { "saveValue", "Off" } },
			};
			string csv;
			Assert.True(LCStringParser.ParseTableListToCSV(table, out csv, new List<string> { "saveKey", "saveValue" }));
			// The encrypt flag is static; it is reset in finally so other saves stay plain.
			DataIOManager.isEncryptWhenSave = encrypted;
			try { Assert.True(DataIOManager.SaveCSVToStorage("Table", csv)); }
			finally { DataIOManager.isEncryptWhenSave = false; }

			List<Hashtable> back;
			Assert.True(LCStringParser.ParseCSVToTableList(DataIOManager.LoadCSVFromStorage("Table"), out back, "saveKey"));
			Assert.Equal(3, back.Count);
			Assert.Equal("1200", back[0]["saveValue"]);
			Assert.Equal("a, \"quoted\"\nline", back[1]["saveValue"]);
			Assert.Equal("Off", (string)back[2]["saveValue"]);   // the last cell exactly: the cipher's padding is not part of the table
		}
	}
}
