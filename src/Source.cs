/*
 * Divides the runoff depth R from Runoff into surface, interflow and groundwater parts through a
 * free-water store S. The store's capacity varies over the runoff-producing fraction FR of the
 * area. S and FR carry between steps as State.m_S0 and m_FR, and RS, RI and RG go to State for
 * Confluence to route. Net rainfall is processed in substeps, with the outflow coefficients
 * rescaled both to the step length and to the substep count.
 */
using System;

namespace SceuaApp
{
    public class Source
    {
        public double SM;
        public double EX;
        public double KG;
        public double KI;
        public double R;
        public double RS;
        public double RI;
        public double RG;
        public double PE;
        public double FR;
        public double S0;
        public double S;
        public double M;
        public double KID;
        public double KGD;
        public double SMM;
        public double SMMF;
        public double SMF;
        public double AU;
        public double RSD;
        public double RID;
        public double RGD;
        public double FR0;
        public int N;
        public double Q;
        public double KIDD;
        public double KGDD;
        public double dt;

        public void SetParameter(Parameter parameter)
        {
            SM = parameter.m_SM;
            EX = parameter.m_EX;
            KG = parameter.m_KG;
            KI = parameter.m_KI;
        }

        public void SetState(State state)
        {
            R = state.m_R;
            PE = state.m_PE;
            FR = state.m_FR;
            S0 = state.m_S0;
            dt = state.m_dt;
        }

        public void UpdateState(State state)
        {
            state.m_RS = RS;
            state.m_RI = RI;
            state.m_RG = RG;
            state.m_S0 = S;
            state.m_FR = FR;
        }

        public void Calculate()
        {
            M = 24 / dt;
            // KI and KG are per-24 coefficients converted to per-step values while keeping their
            // ratio. KI = KG = 0.35 gives KID = KGD = 0.35 at dt = 24, and about 0.130 each at dt
            // = 6. KI must be nonzero, since it divides.
            KID = (1 - Math.Pow(1 - (KI + KG), 1 / M)) / (1 + KG / KI);
            KGD = KID * KG / KI;
            // Without net rainfall, the store only drains over its current area, and FR keeps its
            // previous value.
            if (PE <= 0.00001)
            {
                RS = 0;
                RI = KID * S0 * FR;
                RG = KGD * S0 * FR;
                S = S0 * (1 - KID - KGD);
            }
            else
            {
                SMM = SM * (1 + EX);
                FR0 = FR;
                FR = R / PE;
                if (FR > 1)
                {
                    FR = 1;
                }
                // Rescaling keeps S * FR equal to the previous S0 * FR0, so the stored volume is
                // preserved while the area changes. A first step with FR0 = 0 starts the store
                // empty.
                S = S0 * FR0 / FR;
                // Each substep takes less than 5 of net rainfall: PE = 12 gives N = 3 and Q = 4.
                N = (int)(PE / 5) + 1;
                Q = PE / N;
                KIDD = (1 - Math.Pow(1 - (KID + KGD), 1.0 / N)) / (1 + KGD / KID);
                KGDD = KIDD * KGD / KID;
                RS = 0;
                RI = 0;
                RG = 0;
                // EX = 0 is handled separately because 1 / EX would divide by zero. With SM = 20
                // and EX = 1.5, SMM = 50; FR = 1 then gives SMMF = 50 and SMF = 20.
                if (EX == 0)
                {
                    SMMF = SMM;
                }
                else
                {
                    SMMF = (1 - Math.Pow(1 - FR, 1 / EX)) * SMM;
                }
                SMF = SMMF / (1 + EX);
                for (int i = 1; i <= N; i++)
                {
                    if (S > SMF)
                    {
                        S = SMF;
                    }
                    AU = SMMF * (1 - Math.Pow(1 - S / SMF, 1 / (1 + EX)));
                    if (Q + AU <= 0)
                    {
                        RSD = 0;
                        RID = 0;
                        RGD = 0;
                        S = 0;
                    }
                    else
                    {
                        // Inflow reaching the curve's peak fills the store to SMF, with the excess
                        // leaving as surface runoff; both outflows then drain from the full store.
                        if (Q + AU >= SMMF)
                        {
                            RSD = (Q + S - SMF) * FR;
                            RID = SMF * KIDD * FR;
                            RGD = SMF * KGDD * FR;
                            S = SMF * (1 - KIDD - KGDD);
                        }
                        else
                        {
                            RSD = (S + Q - SMF + SMF * Math.Pow(1 - (Q + AU) / SMMF, 1 + EX)) * FR;
                            RID = (S * FR + Q * FR - RSD) * KIDD;
                            RGD = (S * FR + Q * FR - RSD) * KGDD;
                            // Dividing by FR converts area-weighted runoff back into a store
                            // depth.
                            S = S + Q - (RSD + RID + RGD) / FR;
                        }
                    }
                    RS += RSD;
                    RI += RID;
                    RG += RGD;
                }
            }
        }

        public Source(double sm = 20, double ex = 1.5, double kg = 0.35, double ki = 0.35, double r = 0, double rs = 0, double ri = 0, double rg = 0, double pe = 0, double fr = 0, double s0 = 0, double s = 0, double m = 0, double kid = 0, double kgd = 0, double smm = 0, double smmf = 0, double smf = 0, double au = 0, double rsd = 0, double rid = 0, double rgd = 0, double fr0 = 0, int n = 1, double q = 0, double kidd = 0, double kgdd = 0, double dt_ = 0)
        {
            SM=sm;
            EX=ex;
            KG=kg;
            KI=ki;
            R=r;
            RS=rs;
            RI=ri;
            RG=rg;
            PE=pe;
            FR=fr;
            S0=s0;
            S=s;
            M=m;
            KID=kid;
            KGD=kgd;
            SMM=smm;
            SMMF=smmf;
            SMF=smf;
            AU=au;
            RSD=rsd;
            RID=rid;
            RGD=rgd;
            FR0=fr0;
            N=n;
            Q=q;
            KIDD=kidd;
            KGDD=kgdd;
            dt=dt_;
        }

        ~Source()
        {
        }
    }
}
