// Stands in for the Excel interop enums (Microsoft.Office.Interop.Excel) and Office's MsoTriState
// (Microsoft.Office.Core, office.dll): the members 016_ZalreNor names, with Excel's values.
namespace Microsoft.Office.Interop.Excel
{
    public enum XlChartType
    {
        xlColumnClustered = 51,
    }

    public enum XlChartLocation
    {
        xlLocationAutomatic = 3,
    }

    public enum XlRowCol
    {
        xlColumns = 2,
    }

    public enum XlPictureAppearance
    {
        xlScreen = 1,
    }

    public enum XlCopyPictureFormat
    {
        xlBitmap = 2,
    }
}

namespace Microsoft.Office.Core
{
    public enum MsoTriState
    {
        msoTrue = -1,
        msoFalse = 0,
    }
}
