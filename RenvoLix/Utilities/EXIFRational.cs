using System;
using System.Linq;


namespace RenvoLix.Utilities
{
	/// <summary>
	/// An object representing an EXIF rational value.
	/// </summary>
	public struct EXIFRational
	{
		//------------------------------------------------------
		#region Constructor
		//------------------------------------------------------

		/// <summary>
		/// Creates a new ExifRational instance from the specified data.
		/// </summary>
		/// <param name="data">The data containing the value.</param>
		public EXIFRational(byte[] data)
		{
			// Reads two 32-bit little-endian ints, numerator first. With fewer than 8 bytes both
			// stay 0. For example, bytes 01 00 00 00 03 00 00 00 give 1/3.
			this.Denominator = 0;
			this.Numerator = 0;

			if (data.Length >= 8)
			{
				this.Numerator	= data[0];
				this.Numerator |= data[1] << 8;
				this.Numerator |= data[2] << 16;
				// A top byte of 0x80 or above makes the value negative, because the fields are
				// signed int.
				this.Numerator |= data[3] << 24;
				this.Denominator = data[4];
				this.Denominator |= data[5] << 8;
				this.Denominator |= data[6] << 16;
				this.Denominator |= data[7] << 24;
			}
		}

		/// <summary>
		/// Creates a new ExifRational instance from the specified data.
		/// </summary>
		/// <param name="data">The data containing the value.</param>
		/// <param name="ofs">The offset where the value starts in the data.</param>
		public EXIFRational(byte[] data, int ofs)
		{
			// The same layout, starting at ofs. It needs data.Length >= ofs + 8, otherwise both
			// stay 0.
			this.Denominator = 0;
			this.Numerator = 0;

			if (data.Length >= ofs + 8)
			{
				this.Numerator	= data[ofs + 0];
				this.Numerator |= data[ofs + 1] << 8;
				this.Numerator |= data[ofs + 2] << 16;
				this.Numerator |= data[ofs + 3] << 24;
				this.Denominator = data[ofs + 4];
				this.Denominator |= data[ofs + 5] << 8;
				this.Denominator |= data[ofs + 6] << 16;
				this.Denominator |= data[ofs + 7] << 24;
			}
		}

		#endregion


		//------------------------------------------------------
		#region Data Members
		//------------------------------------------------------

		/// <summary>
		/// Denominator of the value.
		/// </summary>
		public int Denominator;

		/// <summary>
		/// Numerator of the value.
		/// </summary>
		public int Numerator;

		#endregion


		//------------------------------------------------------
		#region string Overrides
		//------------------------------------------------------

		/// <summary>
		/// Converts this value to string.
		/// </summary>
		/// <returns>String representing this value.</returns>
		public override string ToString()
		{
			// A zero denominator prints "N/A", which also covers data that was too short.
			// Otherwise the result has two decimals, so 1/3 gives "0.33" with the current
			// culture's decimal separator.
			if (this.Denominator == 0)
				return "N/A";

			return String.Format("{0:F2}", this.Numerator * 1.0 / this.Denominator);
		}

		#endregion
	}
}
