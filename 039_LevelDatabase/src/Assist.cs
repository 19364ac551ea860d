/*
 * Reads a whole file into a byte array and writes a byte array to a file, closing the stream in a
 * finally block either way; read errors are rethrown, while write errors come back as false.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;

namespace LevelDatabase
{
	public class Assist
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static byte[] ReadFile(string fileName)
		{
			FileStream fileStream = null;
			byte[] result2;
			try
			{
				// FileShare.ReadWrite lets the file open while other handles still read or write
				// it; the length is cast to int, so it must fit in an int.
				fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
				BinaryReader binaryReader = new BinaryReader(fileStream);
				binaryReader.BaseStream.Seek(0L, SeekOrigin.Begin);
				result2 = binaryReader.ReadBytes((int)binaryReader.BaseStream.Length);
			}
			catch (Exception ex)
			{
				throw ex;
			}
			finally
			{
				if (fileStream != null)
				{
					fileStream.Close();
				}
			}
			return result2;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool WriteFile(byte[] pReadByte, string fileName)
		{
			FileStream fileStream = null;
			try
			{
				// FileMode.Create replaces any existing file; any exception, including one from a
				// null array, returns false.
				fileStream = new FileStream(fileName, FileMode.Create);
				fileStream.Write(pReadByte, 0, pReadByte.Length);
			}
			catch
			{
				return false;
			}
			finally
			{
				if (fileStream != null)
				{
					fileStream.Close();
				}
			}
			return true;
		}
	}
}
