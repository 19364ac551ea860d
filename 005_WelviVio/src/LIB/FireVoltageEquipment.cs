/*
 * Plain data record for one piece of fire electrical equipment. It holds the model and
 * installation method as text, the head, flow and power as doubles, and an integer named Volume.
 * There is no constructor and no validation, so the strings start null and the numbers start at
 * zero until a caller sets them.
 */
namespace WelviVio.LIB
{
    //消防电设备
    public class FireVoltageEquipment
    {
        //型号
        private string _model;
        //扬程
        private double _lift;
        //流量
        private double _flow;
        //电压
        private int _volume;
        //功率
        private double _power;
        //安装方式
        private string _installation;

        //型号
        public string Model
        {
            // Returns null on an instance whose model was never assigned.
            get { return _model; }
            set { _model = value; }
        }

        //扬程
        public double Lift
        {
            get { return _lift; }
            set { _lift = value; }
        }

        //流量
        public double Flow
        {
            get { return _flow; }
            set { _flow = value; }
        }

        //电压
        public int Volume
        {
            get { return _volume; }
            set { _volume = value; }
        }

        //功率
        public double Power
        {
            get { return _power; }
            set { _power = value; }
        }

        //安装方式
        public string Installation
        {
            get { return _installation; }
            set { _installation = value; }
        }
    }
}
