/*
 * Gathers what belongs to the emergency lighting of one room: the room, a single lamp element, the
 * doors and switches as lists, the lamp's insertion point, the host wall, and several integer
 * modes and counts. The constructor creates the door and switch lists, while the room, lamp, point
 * and wall stay null until set.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;

namespace WelviVio.LIB
{
    //房间的紧急照明设备
    public class RoomLightEquipment
    {
        //房间
        private Room _room;
        //灯具
        private Element _lamps;
        //门
        private List<Element> _doors;
        //开关
        private List<Element> _switchs;
        //灯具插入点
        private XYZ _point;
        //插孔、开关类型
        private int _switchType;
        //灯具开关归属
        private int _ascription;
        //连接数
        private int _connectNumber;
        //开关布置在房间内或外
        private int _inOrOutLaySwitch;
        //照明灯归属的主墙体
        private Autodesk.Revit.DB.Wall _wall;
        //房间中的照明灯与墙体已连接
        private bool _isConn;

        //房间
        public Room Room
        {
            set { _room = value; }
            get { return _room; }
        }

        //灯具
        public Element Lamps
        {
            set { _lamps = value; }
            get { return _lamps; }
        }

        //门
        public List<Element> Doors
        {
            set { _doors = value; }
            get { return _doors; }
        }

        //开关
        public List<Element> Switchs
        {
            set { _switchs = value; }
            get { return _switchs; }
        }

        //灯具插入点
        public XYZ Point
        {
            set { _point = value; }
            get { return _point; }
        }

        //插孔、开关类型
        public int SwitchType
        {
            // SwitchType, Ascription and InOrOutLaySwitch are plain integers with no range check
            // here.
            set { _switchType = value; }
            get { return _switchType; }
        }

        //灯具开关归属
        public int Ascription
        {
            set { _ascription = value; }
            get { return _ascription; }
        }

        //连接数
        public int ConnectNumber
        {
            // ConnectNumber is stored on its own and is not derived from the Doors or Switchs
            // lists, so it can differ from their counts.
            set { _connectNumber = value; }
            get { return _connectNumber; }
        }

        //开关布置在房间内或外
        public int InOrOutLaySwitch
        {
            set { _inOrOutLaySwitch = value; }
            get { return _inOrOutLaySwitch; }
        }

        //照明灯归属的主墙体
        public Autodesk.Revit.DB.Wall Wall
        {
            set { _wall = value; }
            get { return _wall; }
        }

        //房间中的照明灯与墙体已连接
        public bool IsConn
        {
            // Starts false and changes only when a caller sets it.
            set { _isConn = value; }
            get { return _isConn; }
        }

        public RoomLightEquipment()
        {
            // Both lists exist from construction, so callers can add to them at once; assigning
            // null through a setter removes that guarantee.
            _doors = new List<Element>();
            _switchs = new List<Element>();
        }
    }
}
