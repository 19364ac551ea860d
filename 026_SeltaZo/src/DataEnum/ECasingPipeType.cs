namespace SeltaZo.DataEnum
{
    /// <summary>
    /// 开洞 套管类型
    /// </summary>
    public enum ECasingPipeType
    {
        eSteel,                 //钢制普通刚性套管
        eWaterProofFlexibleA,   //防水柔性套管Ⅰ型
        eWaterProofFlexibleB,   //防水柔性套管Ⅱ型
        eWaterProofInflexibleA, //防水刚性套管A型
        eWaterProofInflexibleB, //防水刚性套管B型
        eWaterProofInflexibleC, //防水刚性套管C型
        eAirtightFlexible,      //气密性柔性套管
        eAirtightInflexible,    //气密性刚性套管
        /// <summary>
        /// Values are implicit, so each member's number is its position; eNone is 8, and inserting
        /// a member above it shifts it.
        /// </summary>
        eNone,                  //空套管
    }
}
