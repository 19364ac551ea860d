/*
 * Keeps pipe specifications ordered and unique, using the default comparer of HYPipeSpecification,
 * and saves or loads them as child XML elements.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace WelviVio.MEP
{
    public class HYPipeSpecifications:SortedSet<HYPipeSpecification>
    {
        public HYPipeSpecifications(): base()
        {

        }
        public HYPipeSpecifications(IEnumerable<HYPipeSpecification> source):base(source)
        {

        }
        /// <summary>
        /// Returns each distinct DN in ascending order; an empty set gives an empty result.
        /// </summary>
        public void GetAlDn(out SortedSet<int> dns)
        {
            dns = new SortedSet<int>();
            foreach (var ps in this)
            {
                dns.Add(ps.DN);
            }
        }
        public void WriteXml(XElement xe)
        {
            foreach (HYPipeSpecification ps in this)
            {
                XElement xe_ps = new XElement("HYPipeSpecification");
                ps.WriteXml(xe_ps);

                xe.Add(xe_ps);
            }
        }
        public void ReadXml(XElement xe)
        {
            // Clearing first means the set holds exactly the elements read; entries that compare
            // equal are kept only once.
            this.Clear();
            var vars = xe.Elements("HYPipeSpecification");
            foreach (XElement xi in vars)
            {
                HYPipeSpecification f = new HYPipeSpecification();
                f.ReadXml(xi);
                this.Add(f);
            }
        }
    }
}
