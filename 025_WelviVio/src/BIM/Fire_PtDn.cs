/*
 * Holds one record pairing an integer pipe diameter with a danger id, a sprinkler count and an
 * extra-diameter object, all exposed as plain get/set properties with no validation.
 */
namespace WelviVio.BIM
{
    /// <summary>
    /// Every int property starts at 0 and AddInfo starts at null until a caller assigns them.
    /// </summary>
    public class Fire_PtDn
    {
        private int _Diameter;

        private int _DangerId;

        private int _Id;

        private int _SprinklerNum;

        private AddSprinklerDiameter _AddInfo;

        /// <summary>
        /// 增加喷淋管径
        /// </summary>
        public AddSprinklerDiameter AddInfo
        {
            get
            {
                return _AddInfo;
            }
            set
            {
                _AddInfo = value;
            }
        }

        /// <summary>
        /// 最大数量
        /// </summary>
        public int SprinklerNum
        {
            get
            {
                return _SprinklerNum;
            }
            set
            {
                _SprinklerNum = value;
            }
        }

        /// <summary>
        /// The setter accepts any int, including zero or negative values, because no unit or range
        /// is enforced here.
        /// </summary>
        public int Diameter
        {
            get
            {
                return _Diameter;
            }
            set
            {
                _Diameter = value;
            }
        }

        public int DangerId
        {
            get
            {
                return _DangerId;
            }
            set
            {
                _DangerId = value;
            }
        }

        /// <summary>
        /// Id and DangerId are stored separately, and nothing in this class links or checks them
        /// against each other.
        /// </summary>
        public int Id
        {
            get
            {
                return _Id;
            }
            set
            {
                _Id = value;
            }
        }
    }
}
