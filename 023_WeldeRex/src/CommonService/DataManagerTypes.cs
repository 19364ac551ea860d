namespace DBService.CommonService
{
    // The data types of the abstract DataManager's methods (023). No part implements DataManager
    // or reads these types' members, so they carry none.

    /// <summary>A project of the lamp library.</summary>
    public class mLampProject
    {
    }

    /// <summary>A category of the lamp family library.</summary>
    public class mLampFamilyLibCategory
    {
    }

    /// <summary>A family file's data row.</summary>
    public class mLampFamilyFileData
    {
    }

    /// <summary>A top category of the family library.</summary>
    public class mFamilyTopCat
    {
    }

    /// <summary>The condition of a query.</summary>
    public class Where
    {
    }
}
