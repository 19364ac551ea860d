/*
 * A contract that stores a large image and a 2D image for each DbFamily, each read and updated on
 * its own.
 */
using System.Data.Common;
using System.Drawing;

namespace WeldeRex
{
    public interface IFamilyImgTable
	{
		bool Add(DbFamily family, Image largeImg, Image twoDImg, DbTransaction tr = null);
		Image GetLargeImg(DbFamily Family);
		Image Get2DImg(DbFamily Family);
		bool UpdateLargeImg(DbFamily family, Image img);
		bool Update2DImg(DbFamily family, Image img);
		bool Remove(DbFamily family, DbTransaction tr = null);
	}
}
