namespace PU6ef3QPUnPwE1C0FA4
{
    /// <summary>
    /// Hidden strings of this part (PU6ef3QPUnPwE1C0FA4.KT2qFEQKtZXZ0FfxgoW.uP5HJJSYA9(n)): not
    /// decoded; each answers with its key as text.
    /// </summary>
    public static class KT2qFEQKtZXZ0FfxgoW
    {
        public static string uP5HJJSYA9(int key)
        {
            return key.ToString();
        }
    }
}
