/*
 * Many side of a sample one-to-many pair, holding a name and a reference to one TheOneOfOneMany.
 */
using ZalreNor.SqlUtility.ORMSuit;

namespace VelbeNex.SampleAndTest.ROMSuitTest
{
public class TheManyOfOneMany : BaseEntity
{
    
    #region Class Properties

    public virtual string StrName { get; set; }
    public virtual TheOneOfOneMany ThisOne { get; set; }

    #endregion
    
    #region Class Constructors

    public TheManyOfOneMany() {}

    /// <summary>
    /// Neither argument is checked, so null is stored as given.
    /// </summary>
    public TheManyOfOneMany(string inputName, TheOneOfOneMany thisOne)
    {
        StrName = inputName;
        ThisOne = thisOne;
    }
    
    #endregion   
}
}
