
namespace WelviVio.LIB
{
    public class VRVDimEquipData
    {
        /// <summary>
        /// 是否自定义主机名称
        /// </summary>
        public bool IsCustomName { get; set; }

        /// <summary>
        /// 是否标注型号
        /// </summary>
        public bool IsModel { get; set; }

        /// <summary>
        /// 是否标注前缀
        /// </summary>
        public bool IsPrefix { get; set; }

        /// <summary>
        /// 前缀
        /// </summary>
        public string Prefix { get; set; }

        /// <summary>
        /// 是否启用
        /// </summary>
        public bool IsCold { get; set; }

        /// <summary>
        /// 是否标注连接管编号
        /// </summary>
        public bool IsNumber { get; set; }

        /// <summary>
        /// 数量
        /// </summary>
        public string Number { get; set; }

        /// <summary>
        /// 尺寸标注位置
        /// </summary>
        public string DimPosition { get; set; }

        /// <summary>
        /// Defaults for unit labels: custom name and prefix on, model and connection-pipe number
        /// off. Number and DimPosition hold display text, not numbers or indexes, unlike
        /// VRVDimPipeData.DimPosition.
        /// </summary>
        public VRVDimEquipData()
        {
            this.IsCustomName = true;
            this.IsModel = false;
            this.IsPrefix = true;
            // This default prefix only shows when IsPrefix is true, which the default also sets.
            this.Prefix = "同层";
            this.IsCold = true;
            this.IsNumber = false;
            this.Number = "-";
            this.DimPosition = "右侧";
        }
    }
}
