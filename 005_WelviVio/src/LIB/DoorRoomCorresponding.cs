/*
 * Pairs one door element with a list of Revit rooms related to it.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;

namespace WelviVio.LIB
{
    //门与其所在房间对应列表
    public class DoorRoomCorresponding
    {
        //门
        private Element _door;
        //房间列表
        private List<Room> _rooms;

        //门
        public Element Door
        {
            set { _door = value; }
            get { return _door; }
        }

        //房间列表
        public List<Room> Room
        {
            get { return _rooms; }
            set { _rooms = value; }
        }

        public DoorRoomCorresponding()
        {
            // The list is created here, so Room is non-null and can be added to until a caller
            // replaces it.
            _rooms = new List<Room>();
        }
    }
}
