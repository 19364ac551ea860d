/*
 * Describes one garage line setting row: an integer id, a Min/Max range kept as text, and a light
 * count.
 */
using System;

namespace WelviVio.LIB
{
    public class GarageLineSetting
    {
        private int m_ID;
        private string m_Min;
        private string m_Max;
        private int m_LightCount;

        public int ID
        {
            get { return m_ID; }
            set { m_ID = value; }
        }

        public string Min
        {
            get { return m_Min; }
            set { m_Min = value; }
        }

        public string Max
        {
            get { return m_Max; }
            set { m_Max = value; }
        }

        public int LightCount
        {
            get { return m_LightCount; }
            set { m_LightCount = value; }
        }

        /// <summary>
        /// Min is stored exactly as given, with no parsing or check.
        /// </summary>
        public GarageLineSetting(int id, string min, string max, int lightCount)
        {
            this.ID = id;
            this.Min = min;

            try
            {
                double t1 = Convert.ToDouble(max);
                if (t1 > 0)
                {
                    this.Max = t1.ToString();
                }
                else
                {
                    this.Max = "∞";
                }
            }
            catch (Exception)
            {
                this.Max = "∞";
            }
            
            this.LightCount = lightCount;
        }

        /// <summary>
        /// Leaves every field at its default: ID and LightCount are 0, and Min and Max are null.
        /// </summary>
        public GarageLineSetting()
        {
        }
    }
}
