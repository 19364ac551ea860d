/*
 * Holds the system diagram settings as one shared instance that is read from a JSON file in the
 * product's working location and written back to it by Save. The first read of Instance runs Load
 * once through Lazy. Load returns the constructor defaults when the file is missing, cannot be
 * read or parsed, or deserializes to null, so callers always get a non-null object. Changes made
 * through the properties stay in memory until Save writes them; the file is not read again during
 * the same run.
 */
using Newtonsoft.Json;
using System;
using System.IO;
using System.Text;

namespace SystemDiagramNew
{
    /// <summary>
    /// 系统图配置
    /// </summary>
    public sealed class SystemDiagramOption
    {
        // 配置文件路径
        private static readonly string configPath=Path.Combine(WelviVio.LIB.Product.WorkingLocation, "SystemDiagramConfig.json");
        // 使用 Lazy<T> 实现线程安全的懒加载
        private static readonly Lazy<SystemDiagramOption> _instance =
            new Lazy<SystemDiagramOption>(Load);

        /// <summary>
        /// 构造函数
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private SystemDiagramOption()
        {
            // Defaults used when no usable file exists: selection by system over the whole range,
            // not vertical, angle 45, unit axis and legend scales, and both pipe diameter and
            // elevation labels on.
            SelectionMothod = SelectionMothod.BySystem;
            SelectionRange = SelectionRange.All;
            IsVertical = false;
            Angle = 45d;
            ScaleX = 1;
            ScaleY = 1;
            ScaleZ= 1;
            ScaleLegend = 1f;
            LabelPipeDiameter = true;
            LabelElevation = true;
            Scale = 50;
            VerticalPipeLabelOffeset = 1000d;
        }

        /// <summary>
        /// 选择方式
        /// </summary>
        [Newtonsoft.Json.JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public SelectionMothod SelectionMothod { get; set; }

        /// <summary>
        /// 选择范围
        /// </summary>
        [Newtonsoft.Json.JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public SelectionRange SelectionRange { get; set; }

        /// <summary>
        /// 是否垂直方向
        /// </summary>
        public bool IsVertical { get; set; }

        /// <summary>
        /// 角度
        /// </summary>
        public double Angle { get; set; }

        /// <summary>
        /// X轴缩放
        /// </summary>
        public double ScaleX { get; set; }
        /// <summary>
        /// Y轴缩放
        /// </summary>
        public double ScaleY { get; set; }
        /// <summary>
        /// Z轴缩放
        /// </summary>
        public double ScaleZ { get; set; }

        /// <summary>
        /// 图例缩放
        /// </summary>
        public double ScaleLegend { get; set; }

        /// <summary>
        /// 是否标记管径
        /// </summary>
        public bool LabelPipeDiameter { get; set; }

        /// <summary>
        /// 是否标记标高
        /// </summary>
        public bool LabelElevation { get; set; }

        /// <summary>
        /// 比例
        /// </summary>
        public int Scale { get; set; }

        /// <summary>
        /// 立管标注偏移量
        /// </summary>
        public double VerticalPipeLabelOffeset { get; set; }

        /// <summary>
        /// 全局唯一的配置实例
        /// </summary>
        public static SystemDiagramOption Instance => _instance.Value;

        /// <summary>
        /// 加载配置
        /// </summary>
        /// <returns></returns>
        private static SystemDiagramOption Load()
        {
            // The default object is built before any file access so that each failure path below
            // can return it.
            var defaultOption = new SystemDiagramOption();
            // A missing file is not treated as an error, and the file is not created here.
            if (!File.Exists(configPath)) return defaultOption;

            // Any exception from reading or parsing is caught below, so a corrupt file gives the
            // defaults instead of failing the first Instance access.
            try
            {
                string json =File.ReadAllText(configPath);
                var config = JsonConvert.DeserializeObject<SystemDiagramOption>(json);
                // A JSON text of null deserializes to null, which also falls back to the defaults.
                return config ?? defaultOption;
            }
            catch
            {
                // 加载失败时使用默认配置
                return defaultOption;
            }
        }

        /// <summary>
        /// 保存配置
        /// </summary>
        public void Save()
        {
            try
            {
                // Enum properties are written as names because of their StringEnumConverter
                // attributes, and the output goes to the same path that Load reads on the next
                // start.
                string json = JsonConvert.SerializeObject(this);
                json.SaveToFile(configPath);
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
        }
    }
}
