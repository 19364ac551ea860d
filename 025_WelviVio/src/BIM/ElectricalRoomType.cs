/*
 * Holds four string properties pairing a key with a type, without behavior.
 */
namespace WelviVio.BIM
{
    public class ElectricalRoomType
    {
        public string KeyId { get; set; }
        public string TypeID { get; set; }
        public string TypeName { get; set; }
        public string KeyName { get; set; }
    }
}
