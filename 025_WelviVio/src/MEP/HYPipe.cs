/*
 * A round pipe element whose size comes from a specification and whose wall roughness comes from
 * its material, when one is set. It computes the unit friction loss Rm from the Reynolds number
 * and the Colebrook-White friction factor. Cal writes the material roughness into the inherited
 * roughness field before calling the base calculation.
 */
using static WelviVio.MEP.Hydrokinetics;

namespace WelviVio.MEP
{
    public class HYPipe : HYTube
    {
        private int _DN;
        protected double m_Thickness;
        protected double m_Load;
        private HYMaterial _Material;

        public int DN { get => _DN; set => _DN = value; }
        /// <summary>
        /// Reads and writes the diameter held in the shared size object, so SetSpecification and
        /// this property change the same value.
        /// </summary>
        public double Diamieter { get => m_Size.Diameter; set => m_Size.Diameter = value; }
        public double Thickness { get => m_Thickness; set => m_Thickness = value; }
        public double Load => m_Load;

        public HYMaterial Material { get => _Material; set => _Material = value; }

        public HYPipe()
        {
            this.Name = "风管";
            DN = 25;
            m_Size = new HYTubeSize(HYTubeShape.Round, 25, 320);
            // This roughness applies only until Cal finds a material and replaces it.
            m_Roughness = 0.00002;
        }

        public void SetSpecification(HYPipeSpecification spec)
        {
            DN = spec.DN;
            m_Size.Diameter = spec.Diameter;
            m_Thickness = spec.Thickness;
        }

        public override void Cal(HYSystemOption option)
        {
            // Without a material, the roughness from the constructor or from an earlier call stays
            // in place.
            if (Material != null)
            {
                m_Roughness = Material.Roughness;
            }
            base.Cal(option);
        }

        protected override void CalCoefficient()
        {
            m_Coefficient = 0;
        }

        public override void CalRm(double roughness, double density, double viscosity)
        {
            double D = this.Size.D;
            double Rs = this.Size.Rs;

            Re = Hydrokinetics.ReynoldsNumber(D, m_Velocity, viscosity);
            // The relative roughness is roughness divided by D; for example, 0.00015 over 0.5
            // gives 0.0003.
            double lanmbda = Hydrokinetics.TurbulentFrictionFactorColebrookWhite(Re, roughness / D);
            Rm = Hydrokinetics.UnitPressureLoss(lanmbda, Rs, m_Velocity, density);
        }
    }
}
