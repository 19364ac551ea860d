namespace t92KcTBoH5Vdbp0Wquj
{
    using System.Globalization;

    /// <summary>
    /// Hidden-string lookup: answers each key with the key itself as text (decimal), e.g. 0x11a
    /// gives "282". Keys used: 0x11a, 0x148, 0xa4a–0xb9c (HYTextBox, MostValueConverter) and
    /// 7194–7440 (ColorPickerCell, SessionLicenseChecker).
    /// </summary>
    internal static class jh3DcfByD1l4ihUuCtk
    {
        public static string pS9mSF1wMN(int key)
        {
            return key.ToString(CultureInfo.InvariantCulture);
        }
    }
}
