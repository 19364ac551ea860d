/*
 * Holds the cross-section dimensions of a box opening: either four rectangular values or one
 * circular value, tagged by a section type. The ComponentModel attributes let a property grid
 * group, label and edit them, and ToString renders a localized label from the first value.
 */
using DBService;
using System.ComponentModel;
using Localization;

namespace WelviVio.Revit.MEP.Opening
{
  public class BoxParameter
  {
    private double _parameter1;
    private double _parameter2;
    private double _parameter3;
    private double _parameter4;
    /// <summary>
    /// Set by whichever constructor is used; the public setter can change it later without touching
    /// the four parameters.
    /// </summary>
    private SectionType _type;

    [Category("属性")]
    [DisplayName("截面参数1")]
    [Description("截面参数1。矩形截面此参数表示上边距,圆形截面此参数表示截面直径")]
    public double Parameter1
    {
      get => this._parameter1;
      set => this._parameter1 = value;
    }

    [Category("属性")]
    [DisplayName("截面参数2")]
    [Description("截面参数2。矩形截面此参数表示下边距,圆形截面此参数无意义")]
    public double Parameter2
    {
      get => this._parameter2;
      set => this._parameter2 = value;
    }

    [Category("属性")]
    [DisplayName("截面参数3")]
    [Description("截面参数3。矩形截面此参数表示左边距,圆形截面此参数无意义")]
    public double Parameter3
    {
      get => this._parameter3;
      set => this._parameter3 = value;
    }

    [Category("属性")]
    [DisplayName("截面参数4")]
    [Description("截面参数4。矩形截面此参数表示右边距,圆形截面此参数无意义")]
    public double Parameter4
    {
      get => this._parameter4;
      set => this._parameter4 = value;
    }

    [Category("属性")]
    [DisplayName("截面类型")]
    [Description("截面类型")]
    public SectionType SectionType
    {
      get => this._type;
      set => this._type = value;
    }

    public BoxParameter(double param1, double param2, double param3, double param4)
    {
      this.Parameter1 = param1;
      this.Parameter2 = param2;
      this.Parameter3 = param3;
      this.Parameter4 = param4;
      // Supplying all four margins selects a rectangular section.
      this.SectionType = SectionType.Rect;
    }

    public BoxParameter(double param)
    {
      this.Parameter1 = param;
      // Parameter2 to Parameter4 keep their default of zero, so a circular box carries only its
      // diameter.
      this.SectionType = SectionType.Arc;
    }

    public override string ToString()
    {
      string str = "";
      if (this.SectionType == SectionType.Arc)
      {
        // Parameter1 is converted with the current culture's default number format, then placed
        // into the localized template from StringTable.
        str = string.Format(StringTable.Get(7900), this.Parameter1.ToString());
      }
      else
      {
        str = string.Format(StringTable.Get(7900), this.Parameter1.ToString());
      }
      return str;
    }
  }
}
