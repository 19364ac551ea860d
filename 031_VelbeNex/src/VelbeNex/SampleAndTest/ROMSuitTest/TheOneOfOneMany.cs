/*
 * One side of the sample pair: a name plus the TheManyOfOneMany items belonging to it.
 */
using System.Collections.Generic;
using ZalreNor.SqlUtility.ORMSuit;

namespace VelbeNex.SampleAndTest.ROMSuitTest
{
public class TheOneOfOneMany : BaseEntity
{
    #region Class Properties

    public virtual string StrName { get; set; }
    public virtual IEnumerable<TheManyOfOneMany> LstMany { get; set; }

    #endregion
    
    #region Class Constructors

    public TheOneOfOneMany() {}

    /// <summary>
    /// LstMany stays null here.
    /// </summary>
    public TheOneOfOneMany(string inpuName)
    {
        StrName = inpuName;
    }

    /// <summary>
    /// Stores the given list reference itself, so later changes to that list show through LstMany.
    /// </summary>
    public TheOneOfOneMany(string inputName, List<TheManyOfOneMany> lstThisMany)
    {
        StrName = inputName;
        LstMany = lstThisMany;
    }

    #endregion
}
}
