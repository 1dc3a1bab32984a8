using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace RenvoLix.Utilities
{
	/// <summary>
	/// EXIF tag ids read by the program.
	/// </summary>
	public enum KnownEXIFIDCodes
	{
		ExifIFDPointer = 0x8769,
		DateTimeOriginal = 0x9003
	}

	/// <summary>
	/// One EXIF entry: its raw value bytes.
	/// </summary>
	public class EXIFPropertyItem
	{
		public EXIFPropertyItem(byte[] value)
		{
			this.Value = value;
		}

		public byte[] Value;

		/// <summary>
		/// An EXIF date "yyyy:MM:dd HH:mm:ss"; any other text throws FormatException.
		/// </summary>
		public DateTime ParsedDate
		{
			get
			{
				return DateTime.ParseExact(Encoding.ASCII.GetString(this.Value).TrimEnd('\0', ' '), "yyyy:MM:dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
			}
		}
	}

	/// <summary>
	/// Reads the EXIF entries of a JPEG file (the APP1 "Exif" segment: IFD0 and the EXIF IFD). A
	/// file that cannot be read or holds no EXIF data gives no entries.
	/// </summary>
	public class ExifTags
	{
		private Dictionary<int, EXIFPropertyItem> m_Items = new Dictionary<int, EXIFPropertyItem>();
		private byte[] m_Data;
		private int m_Tiff;
		private bool m_Motorola;

		public ExifTags(string file)
		{
			try
			{
				m_Data = File.ReadAllBytes(file);
				int pos = 2;
				// Walk the JPEG markers up to the start of scan, looking for APP1 "Exif\0\0".
				while (m_Data[0] == 0xFF && m_Data[1] == 0xD8 && pos + 4 <= m_Data.Length && m_Data[pos] == 0xFF && m_Data[pos + 1] != 0xDA)
				{
					int length = (m_Data[pos + 2] << 8) | m_Data[pos + 3];
					if (m_Data[pos + 1] == 0xE1 && Encoding.ASCII.GetString(m_Data, pos + 4, 6) == "Exif\0\0")
					{
						m_Tiff = pos + 10;
						m_Motorola = m_Data[m_Tiff] == (byte)'M';
						ReadIFD(m_Tiff + ReadInt(m_Tiff + 4));
						break;
					}
					pos += 2 + length;
				}
			}
			catch (Exception)
			{
				// An unreadable or truncated file keeps the entries found so far.
			}
		}

		/// <summary>
		/// The entry with this id, or null when the file has none.
		/// </summary>
		public EXIFPropertyItem GetExifItem(KnownEXIFIDCodes id)
		{
			EXIFPropertyItem item;
			return m_Items.TryGetValue((int)id, out item) ? item : null;
		}

		private void ReadIFD(int ifd)
		{
			int count = ReadShort(ifd);
			for (int i = 0; i < count; i++)
			{
				int entry = ifd + 2 + i * 12;
				int id = ReadShort(entry);
				short type = (short)ReadShort(entry + 2);
				int size = ReadInt(entry + 4) * TypeSize(type);
				// Values of up to 4 bytes sit in the entry itself, longer ones at an offset.
				int offset = (size <= 4) ? entry + 8 : m_Tiff + ReadInt(entry + 8);
				if (id == (int)KnownEXIFIDCodes.ExifIFDPointer)
				{
					ReadIFD(m_Tiff + ReadInt(entry + 8));
					continue;
				}
				byte[] value = new byte[size];
				Array.Copy(m_Data, offset, value, 0, size);
				m_Items[id] = new EXIFPropertyItem(value);
			}
		}

		private static int TypeSize(short type)
		{
			switch (type)
			{
				case 3: case 8: return 2;          // SHORT, SSHORT
				case 4: case 9: case 11: return 4; // LONG, SLONG, FLOAT
				case 5: case 10: case 12: return 8; // RATIONAL (see EXIFRational), SRATIONAL, DOUBLE
				default: return 1;                 // BYTE, ASCII, UNDEFINED
			}
		}

		private int ReadShort(int pos)
		{
			return m_Motorola ? (m_Data[pos] << 8) | m_Data[pos + 1] : m_Data[pos] | (m_Data[pos + 1] << 8);
		}

		private int ReadInt(int pos)
		{
			return m_Motorola ? (ReadShort(pos) << 16) | ReadShort(pos + 2) : ReadShort(pos) | (ReadShort(pos + 2) << 16);
		}
	}
}
