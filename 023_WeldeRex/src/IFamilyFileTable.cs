/*
 * A contract that keeps a file for each DbFamily, adds, removes or replaces it, and returns it as
 * a FileInfo.
 */
using System.Collections.Generic;
using System.Data.Common;
using System.IO;

namespace WeldeRex
{
    public interface IFamilyFileTable
	{
		/// <summary>
		/// The DbTransaction parameter is optional and defaults to null.
		/// </summary>
		bool Add(DbFamily family, FileInfo fi, DbTransaction tr = null);
		bool Remove(DbFamily family, DbTransaction tr = null);
		bool Replace(DbFamily family, FileInfo fi);
        bool Replace(string guid, byte[] fileBytes);
        System.IO.FileInfo this[DbFamily Family] { get; }
        /// <summary>
        /// Returns dictionaries nested two levels deep, keyed by strings, that end in raw file
        /// bytes.
        /// </summary>
        Dictionary<string, Dictionary<string, byte[]>> GetAllFileInfos();

    }
}
