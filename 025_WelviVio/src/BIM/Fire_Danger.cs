namespace WelviVio.BIM
{
    /// <summary>
    /// 构件属性管理
    /// </summary>
    public class Fire_Danger
    {
        /// <summary>
        /// 设置构件的Id
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// 设置危险等级
        /// </summary>
        public string DangerLevel { get; set; }
        /// <summary>
        /// 设置MaxDia最大直径属性
        /// </summary>
        public int MaxDia { get; set; }
        /// <summary>
        /// 设置 Distance距离属性
        /// </summary>
        public double Distance { get; set; }
    }
}
