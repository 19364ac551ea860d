/*
 * Holds one project information entry as three strings (type name, parameter name and value), each
 * starting empty rather than null.
 */
namespace WelviVio.DataModel
{
    /// <summary>
    /// 工程信息Info
    /// </summary>
    public class HYProjectInfo
    {
        public string TypeName { get; set; }
        public string ParamName { get; set; }
        public string ParamValue { get; set; }

        public HYProjectInfo()
        {
            this.TypeName = "";
            this.ParamName = "";
            this.ParamValue = "";
        }
    }
}
