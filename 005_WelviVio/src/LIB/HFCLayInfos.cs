/*
 * Carries the numbers for a gas fire-suppression block: the volume, the maximum fill volume, the
 * purge allowance and the maximum protected volume, all as doubles. There is no constructor or
 * range check, so each value starts at 0 and any double, including a negative one, is accepted.
 */
namespace WelviVio.LIB
{
    //气体灭火块体数据
    public class HFCLayInfos
    {
        //体积
        private double _volume;
        //最大灌装体积
        private double _maxFillVolume;
        //吹扫余量
        private double _blowSurplus;
        //最大防护体积
        private double _maxProtectVolume;

        //体积
        public double Volume
        {
            get { return _volume; }
            set { _volume = value; }
        }

        //最大灌装体积
        public double MaxFillVolume
        {
            get { return _maxFillVolume; }
            set { _maxFillVolume = value; }
        }

        //吹扫余量
        public double BlowSurplus
        {
            get { return _blowSurplus; }
            set { _blowSurplus = value; }
        }

        //最大防护体积
        public double MaxProtectVolume
        {
            get { return _maxProtectVolume; }
            set { _maxProtectVolume = value; }
        }
    }
}
