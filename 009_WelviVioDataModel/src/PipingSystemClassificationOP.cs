/*
 * Answers whether a system name belongs to the air, fire-protection or water supply and drainage
 * group listed in the piping system settings XML. The constructor loads that file once from the
 * product data folder. Each query method then collects every node text stored under its group's
 * node name and scans the list for an exact match. The three queries share only the loaded
 * document and can be called in any order.
 */
using System.Xml;
using System.IO;
using WelviVio.LIB;
using System.Collections.Generic;

namespace WelviVio.DataModel
{
    public class PipingSystemClassificationOP
    {
        /// <summary>
        /// Loaded once in the constructor and only read afterwards, so later edits to the file on
        /// disk are not seen by an existing instance.
        /// </summary>
        private XmlDocument xmlDoc;

        public PipingSystemClassificationOP()
        {
            xmlDoc = XMLOperating.LoadXml(Path.Combine(Product.DataLocation, HVACConfigFileModel.PipingSystemSetFile));
        }

        /// <summary>
        /// 是否为风系统
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public bool IsAirSystem(string name)
        {
            bool result = false;
            List<string> airnames = new List<string>();
            //获取所有风系统
            airnames = XMLOperating.GetAllNodesText(xmlDoc, HVACConfigFileModel.AirSystem);
            // String == is ordinal and case-sensitive, so "AHU" does not match "ahu"; an empty
            // node list gives false.
            foreach (var airname in airnames)
            {
                if (airname == name)
                {
                    result = true;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// 是否为消防系统
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public bool IsFireSystem(string name)
        {
            bool result = false;
            List<string> firenames = new List<string>();
            //获取所有消防系统
            firenames = XMLOperating.GetAllNodesText(xmlDoc, HVACConfigFileModel.FireSystem);
            foreach (var firename in firenames)
            {
                if (firename == name)
                {
                    result = true;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// 是否为给排水系统
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public bool IsPipeSystem(string name)
        {
            bool result = false;
            List<string> pipenames = new List<string>();
            //获取所有给排水系统
            pipenames = XMLOperating.GetAllNodesText(xmlDoc, HVACConfigFileModel.PipeSystem);
            foreach (var pipename in pipenames)
            {
                if (pipename == name)
                {
                    result = true;
                    break;
                }
            }
            return result;
        }
    }
}
