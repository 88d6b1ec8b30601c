/*
 * Wraps string, long, double and decimal values so that the stored field never holds the plain
 * text. SetValue writes each character followed by one random character from the dummy table, and
 * GetValue reads the characters at even positions back out. The typed subclasses convert to and
 * from string by concatenation and Parse, so each get parses the text again and each set draws new
 * random padding.
 */
using UnityEngine;

//モジュール名　string, long, double, decimal
//E+モジュール名 でモジュールに変換されます
public class L4_EVariable
{
	//数字とアルファベット小文字を利用してダミー文字の作成
	static string[] dummy = {
		"0","1","2","3","4","5","6","7","8","9",
		"q","w","e","r","t","y","u","i","o","p",
		"a","s","d","f","g","h","j","k","l",
		"z","x","c","v","b","n","m"
	};
	static int dummyLength = dummy.Length;

	/// <summary>
	/// モジュールの基底クラス
	/// </summary>
	public class baseClass
	{
		//暗号化した値
		private string codedValue;

		//一時利用
		private string tempString;
		private int tempLength;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public baseClass()
		{
		}

		protected void SetValue(string setValue)
		{
			// Concatenating with an empty string turns a null argument into an empty string, so a
			// null is stored as an empty value.
			tempString = string.Empty + setValue;
			tempLength = tempString.Length;

			codedValue = string.Empty;

			for (int a = 0; a < tempLength; ++a)
			{
				//値に数字とアルファベット小文字を交互に追加
				codedValue += tempString.Substring(a, 1) + dummy[UnityEngine.Random.Range(0, dummyLength)];
			}
		}

		protected string GetValue()
		{
			tempString = string.Empty;
			// Halving is exact because codedValue always has an even length.
			tempLength = codedValue.Length / 2;

			for (int a = 0; a < tempLength; ++a)
			{
				//連続で見ていくと２文字づつ
				//０、２、４、、、偶数が本来の値であることが判明
				tempString += codedValue.Substring(a * 2, 1);
			}

			return tempString;
		}


		/// <summary>
		/// 暗号化した値を取得
		/// </summary>
		/// <returns></returns>
		public string GetCodedValue()
		{
			return codedValue;
		}
	}

	//格納用モジュールを作成していきます
	//Stringは空の文字列で、数値は0で初期化

	//暗号化の文字列String
	public class EString : baseClass
	{
		public EString(string firstValue = "")
		{
			SetValue(firstValue);
		}

		public string Value
		{
			get
			{
				return GetValue();
			}
			set
			{
				SetValue(value);
			}
		}
	}

	//暗号化の数値Long
	public class ELong : baseClass
	{
		public ELong(long firstValue = 0)
		{
			SetValue(string.Empty + firstValue);
		}

		public long Value
		{
			get
			{
				return long.Parse(GetValue());
			}
			set
			{
				SetValue(string.Empty + value);
			}
		}
	}

	//暗号化の数値Double
	public class EDouble : baseClass
	{
		public EDouble(double firstValue = 0)
		{
			SetValue(string.Empty + firstValue);
		}

		public double Value
		{
			get
			{
				return double.Parse(GetValue());
			}
			set
			{
				SetValue(string.Empty + value);
			}
		}
	}

	//暗号化の数値Decimal
	public class EDecimal : baseClass
	{
		public EDecimal(decimal firstValue = 0)
		{
			SetValue(string.Empty + firstValue);
		}

		public decimal Value
		{
			get
			{
				return decimal.Parse(GetValue());
			}
			set
			{
				SetValue(string.Empty + value);
			}
		}
	}
}
