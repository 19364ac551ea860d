
/*
 * Holds the options for dimensioning VRV gas and liquid pipes; the constructor fills in defaults
 * so a new instance is usable at once.
 */
namespace WelviVio.LIB
{
    public class VRVDimPipeData
    {
        /// <summary>
        /// 是否将管径写入管道属性
        /// </summary>
        public bool IsWriteDiaToPipe { get; set; }

        /// <summary>
        /// 气管管径
        /// </summary>
        public string GasPipeDia { get; set; }

        /// <summary>
        /// 液管管径
        /// </summary>
        public string LiquidPipeDia { get; set; }

        /// <summary>
        /// 尺寸标注位置
        /// </summary>
        public int DimPosition { get; set; }

        /// <summary>
        /// Defaults leave diameters out of pipe properties, the liquid diameter empty and the
        /// position at index 0.
        /// </summary>
        public VRVDimPipeData()
        {
            this.IsWriteDiaToPipe = false;
            this.GasPipeDia = "开孔";
            this.LiquidPipeDia = "";
            this.DimPosition = 0;
        }
    }
}
