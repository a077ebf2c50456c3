/*
 * Computes one step's runoff depth from net rainfall using a storage-capacity curve, then updates
 * the three soil-moisture layers. It reads rainfall and the Evapotranspiration shares from State,
 * so that component's UpdateState must run before SetState here. It writes back the layer
 * storages, total runoff R, net rainfall PE and the impervious part RIM, which Source and
 * Confluence read.
 */
using System;

namespace SceuaApp
{
    public class Runoff
    {
        public double WM;
        public double B;
        public double IM;
        public double WUM;
        public double WLM;
        public double WDM;
        public double R;
        public double RIM;
        public double W;
        public double WU;
        public double WL;
        public double WD;
        public double WMM;
        public double A;
        public double EU;
        public double EL;
        public double ED;
        public double EP;
        public double PE;
        public double P;

        public void SetParameter(Parameter parameter)
        {
            WM = parameter.m_WM;
            B = parameter.m_B;
            IM = parameter.m_IM;
            WUM = parameter.m_UM;
            WLM = parameter.m_LM;
        }

        public void SetState(State state)
        {
            WU = state.m_WU;
            WL = state.m_WL;
            WD = state.m_WD;
            W = state.m_W;
            P = state.m_P;
            EU = state.m_EU;
            EL = state.m_EL;
            ED = state.m_ED;
            EP = state.m_EP;
        }

        public void UpdateState(State state)
        {
            state.m_WU = WU;
            state.m_WL = WL;
            state.m_WD = WD;
            state.m_W = W;
            state.m_R = R;
            state.m_PE = PE;
            state.m_RIM = RIM;
        }

        public void Calculate()
        {
            // WMM is the largest point capacity and A is the point capacity reached by the current
            // W. WM = 120, B = 0.2 and IM = 0.01 give WMM ≈ 145.45, and W = 60 then gives A ≈
            // 63.9. A W above WM makes Math.Pow return NaN.
            WMM = (1 + B) / (1 - IM) * WM;
            A = WMM * (1 - Math.Pow(1 - W / WM, 1 / (1 + B)));
            // PE subtracts the full demand EP, not the shares actually removed from the layers.
            PE = P - EP;
            if (PE <= 0.00001)
            {
                R = 0;
                RIM = 0;
            }
            else
            {
                // Once rain fills capacity beyond WMM, every further unit becomes runoff.
                if (A + PE <= WMM)
                {
                    R = PE + W - WM + WM * Math.Pow(1 - (A + PE) / WMM, B + 1);
                }
                else
                {
                    R = PE - (WM - W);
                }
                RIM = PE * IM;
            }
            // The layers absorb what did not run off. Surplus spills from upper to lower to
            // deeper, and the deeper layer is clamped to zero and to WDM, the part of WM left
            // after WUM and WLM (120 - 20 - 80 = 20 by default).
            WU = WU + P - EU - R;
            WL = WL - EL;
            WD = WD - ED;
            if (WD < 0)
            {
                WD = 0;
            }
            if (WU > WUM)
            {
                WL = WL + WU - WUM;
                WU = WUM;
            }
            if (WL > WLM)
            {
                WD = WD + WL - WLM;
                WL = WLM;
            }
            WDM = WM - WUM - WLM;
            if (WD > WDM)
            {
                WD = WDM;
            }
            W = WU + WL + WD;
        }

        public Runoff(double wm = 120, double b = 0.2, double im = 0.01, double wum = 20, double wlm = 80, double wdm = 20, double r = 0, double rim = 0, double w = 0, double wu = 10, double wl = 30, double wd = 20, double wmm = 0, double a = 0, double eu = 0, double el = 0, double ed = 0, double ep = 0, double pe = 0, double p = 0)
        {
            WM=wm;
            B=b;
            IM=im;
            WUM=wum;
            WLM=wlm;
            WDM=wdm;
            R=r;
            RIM=rim;
            W=w;
            WU=wu;
            WL=wl;
            WD=wd;
            WMM=wmm;
            A=a;
            EU=eu;
            EL=el;
            ED=ed;
            EP=ep;
            PE=pe;
            P=p;
        }

        ~Runoff()
        {
        }
    }
}
