using System;

namespace WelviVio.MEP
{
    /// <summary>
    /// 流体力学公式：流速、动压、雷诺数、摩擦系数、比摩阻、空气密度和三通局部阻力系数。
    /// Flow is in m³/h, areas in m², lengths in m, velocities in m/s, pressures in Pa. Every local
    /// resistance coefficient is referred to the dynamic pressure of the tube it is attached to.
    /// </summary>
    public static class Hydrokinetics
    {
        /// <summary>
        /// 流速 v = L / (3600 F)
        /// </summary>
        public static double Velocity(double flow, double area)
        {
            return flow / 3600.0 / area;
        }

        /// <summary>
        /// 动压 Pd = ρ v² / 2
        /// </summary>
        public static double DynamicPressure(double velocity, double density)
        {
            return density * velocity * velocity / 2.0;
        }

        /// <summary>
        /// 雷诺数 Re = v D / ν
        /// </summary>
        public static double ReynoldsNumber(double d, double velocity, double viscosity)
        {
            return velocity * d / viscosity;
        }

        /// <summary>
        /// 柯列勃洛克-怀特公式 1/√λ = -2 lg(K/(3.71 D) + 2.51/(Re √λ))，relativeRoughness = K/D；
        /// solved by fixed-point iteration on 1/√λ; 0 when nothing flows (Re 0).
        /// </summary>
        public static double TurbulentFrictionFactorColebrookWhite(double re, double relativeRoughness)
        {
            if (re <= 0)
            {
                return 0;
            }
            double x = 8.0; // 1/√λ, λ ≈ 0.0156
            for (int i = 0; i < 50; i++)
            {
                double next = -2.0 * Math.Log10(relativeRoughness / 3.71 + 2.51 * x / re);
                if (Math.Abs(next - x) < 1e-10)
                {
                    x = next;
                    break;
                }
                x = next;
            }
            return 1.0 / (x * x);
        }

        /// <summary>
        /// 比摩阻 Rm = λ / (4 Rs) · ρ v² / 2 (Pa/m), Rs the hydraulic radius.
        /// </summary>
        public static double UnitPressureLoss(double lambda, double rs, double velocity, double density)
        {
            return lambda / (4.0 * rs) * DynamicPressure(velocity, density);
        }

        /// <summary>
        /// 湿空气密度 ρ = 0.003484 B / T - 0.00134 φ Pq,b / T, with the saturation pressure Pq,b of
        /// water vapour from the Magnus formula (t in ℃, φ a fraction, B in Pa).
        /// </summary>
        public static double AtmosphericDensity(double temperature, double relativeHumidity, double pressure)
        {
            double t = temperature + 273.15;
            double ps = 610.78 * Math.Exp(17.27 * temperature / (temperature + 237.3));
            return 0.003484 * pressure / t - 0.00134 * relativeHumidity * ps / t;
        }

        /// <summary>
        /// 合流三通局部阻力系数 from the momentum balance of the junction: the combined stream (vc,
        /// qc) leaves, the stream whose coefficient is wanted (vp, qp) and the other one (vo, qo)
        /// enter. angle is the included angle between the combined and the straight inlet (π for a
        /// straight run), sideAngle that of the side inlet; straight tells which inlet is p.
        /// ζ = [vc² + vp² - 2 vc (qp/qc vp cosθp + qo/qc vo cosθo)] / vp², θ = π - included angle.
        /// </summary>
        public static double HeLiuSanTongDragLocalIndex(double vc, double qc, double vp, double qp, double vo, double qo, double angle, double sideAngle, bool straight)
        {
            double cosP = -Math.Cos(straight ? angle : sideAngle);
            double cosO = -Math.Cos(straight ? sideAngle : angle);
            double momentum = qp / qc * vp * cosP + qo / qc * vo * cosO;
            return (vc * vc + vp * vp - 2.0 * vc * momentum) / (vp * vp);
        }

        /// <summary>
        /// 分流三通直通管 (round): ζc = 0.4 (1 - vs/vc)², referred to vs.
        /// </summary>
        public static double DistributaryCLR_90Circle_S(double qc, double fc, double qs, double fs)
        {
            double r = Velocity(qs, fs) / Velocity(qc, fc);
            return 0.4 * (1 - r) * (1 - r) / (r * r);
        }

        /// <summary>
        /// 分流三通直通管 (rectangular): the same straight-passage loss as the round tee.
        /// </summary>
        public static double DistributaryCLR_90Rectangle_S(double qc, double fc, double qs, double fs)
        {
            return DistributaryCLR_90Circle_S(qc, fc, qs, fs);
        }

        /// <summary>
        /// 分流三通 45° 支管: ζc = 1 + (vb/vc)² - 2 (vb/vc) cos45°, referred to vb.
        /// </summary>
        public static double DistributaryCLR_45Circle_B(double qc, double fc, double qb, double fb)
        {
            double r = Velocity(qb, fb) / Velocity(qc, fc);
            return (1 + r * r - 2 * r * Math.Cos(Math.PI / 4)) / (r * r);
        }

        /// <summary>
        /// 分流三通 90° 支管: ζc = A (1 + (vb/vc)²), A = 1 for vb/vc ≤ 0.8 and 0.9 above, referred to vb.
        /// </summary>
        public static double DistributaryCLR_90Circle_B(double qc, double fc, double qb, double fb)
        {
            double r = Velocity(qb, fb) / Velocity(qc, fc);
            return (r <= 0.8 ? 1.0 : 0.9) * (1 + r * r) / (r * r);
        }

        /// <summary>
        /// 分流三通 90° 支管 (rectangular): the same branch loss as the round 90° tee.
        /// </summary>
        public static double DistributaryCLR_90Rectangle_B(double qc, double fc, double qb, double fb)
        {
            return DistributaryCLR_90Circle_B(qc, fc, qb, fb);
        }
    }
}
