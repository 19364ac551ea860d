/*
 * Holds four on/off options for a pipe level tag as get/set properties over backing fields, with
 * no logic of their own.
 */
using Autodesk.Revit.DB;

namespace WelviVio.HVAC.LevelIndependentTag
{
    /// <summary>
    /// 管道标记类
    /// </summary>
   public class  PipeLevelTagSet
    {
        private bool tagType;
        private bool tagModel;
        private bool tagStyle;
        /// <summary>
        /// tagLocation is public, so it can be changed directly as well as through TagLocation; the
        /// other three fields only change through their properties.
        /// </summary>
        public bool tagLocation;

        public bool TagType
        {
            get
            {
                return tagType;
            }

            set
            {
                tagType = value;
            }
        }

        public bool TagModel
        {
            get
            {
                return tagModel;
            }

            set
            {
                tagModel = value;
            }
        }

        public bool TagStyle
        {
            get
            {
                return tagStyle;
            }

            set
            {
                tagStyle = value;
            }
        }

        public bool TagLocation
        {
            get
            {
                return tagLocation;
            }

            set
            {
                tagLocation = value;
            }
        }
    }
}
