/*
 * Turns one step's three runoff depths into discharge for a subwatershed: each depth feeds its own
 * linear store, and the sum may be lagged once more. Parameter supplies coefficients through
 * SetParameter and State supplies inputs through SetState; Calculate then runs, and UpdateState
 * writes QS, QI, QG, QU and QU0 back. SetState copies the stored QU into QU0, so inside Calculate
 * QU0 is the previous step's outflow. Muskingum reads both QU0 and QU.
 */
using System;

namespace SceuaApp
{
    public class Confluence
    {
        public double CS;
        public double CI;
        public double CG;
        public double CR;
        public double IM;
        public double QS;
        public double QI;
        public double QG;
        public double QT;
        public double QU;
        public double RS;
        public double RI;
        public double RG;
        public double RIM;
        public double QI0;
        public double QG0;
        public double QU0;
        public double F;
        public double U;
        public double M;
        public double CSD;
        public double CID;
        public double CGD;
        public double CRD;
        public double dt;

        public void SetParameter(Parameter parameter)
        {
            CS = parameter.m_CS;
            CI = parameter.m_CI;
            CG = parameter.m_CG;
            CR = parameter.m_CR;
            IM = parameter.m_IM;
        }

        public void SetState(State state)
        {
            RIM = state.m_RIM;
            RS = state.m_RS;
            RI = state.m_RI;
            RG = state.m_RG;
            QS = state.m_QS;
            QI = state.m_QI;
            QG = state.m_QG;
            QU0 = state.m_QU;
            F = state.m_F;
            dt = state.m_dt;
        }

        public void UpdateState(State state)
        {
            state.m_QS = QS;
            state.m_QI = QI;
            state.m_QG = QG;
            state.m_QU = QU;
            state.m_QU0 = QU0;
        }

        public void Calculate()
        {
            // The three depths are scaled by the pervious fraction 1 - IM before routing, while
            // RIM is added to the surface term unscaled. With IM = 0.01, RS = 10 becomes 9.9.
            RS *= 1 - IM;
            RI *= 1 - IM;
            RG *= 1 - IM;
            // The coefficients are turned into per-step values by taking the M-th root, where M =
            // 24 / dt. At dt = 24 they are unchanged; at dt = 6, CS = 0.1 becomes 0.1^0.25 ≈
            // 0.562.
            M = 24 / dt;
            CSD = Math.Pow(CS, 1 / M);
            CID = Math.Pow(CI, 1 / M);
            CGD = Math.Pow(CG, 1 / M);
            CRD = Math.Pow(CR, 1 / M);
            // U converts a depth (mm) a step over an area (km2) into discharge (m3/s) for a step of
            // dt hours.
            U = F / 3.6 / dt;
            // Each store moves toward its input by the fraction 1 - CSD per step. With QS = 0, CSD
            // = 0.1, RS + RIM = 10, F = 100 and dt = 24, U ≈ 1.157 and QS ≈ 10.42.
            QS = CSD * QS + (1 - CSD) * (RS + RIM) * U;
            QI = CID * QI + (1 - CID) * RI * U;
            QG = CGD * QG + (1 - CGD) * RG * U;
            QT = QS + QI + QG;
            // Areas below 200 pass QT straight through, and larger ones lag it again. With CRD =
            // 0.2, QU0 = 50 and QT = 100, QU = 10 + 80 = 90.
            if (F < 200)
            {
                QU = QT;
            }
            else
            {
                QU = CRD * QU0 + (1 - CRD) * QT;
            }
        }

        public Confluence(double cs = 0.1, double ci = 0.6, double cg = 0.95, double cr = 0.2, double im = 0.01, double qs = 0, double qi = 0, double qg = 0, double qt = 0, double qu = 0, double rs = 0, double ri = 0, double rg = 0, double rim = 0, double qi0 = 0, double qg0 = 0, double qu0 = 0, double f = 0, double u = 0, double m = 0, double csd = 0, double cid = 0, double cgd = 0, double crd = 0, double dt_ = 24)
        {
            CS=cs;
            CI=ci;
            CG=cg;
            CR=cr;
            IM=im;
            QS=qs;
            QI=qi;
            QG=qg;
            QT=qt;
            QU=qu;
            RS=rs;
            RI=ri;
            RG=rg;
            RIM=rim;
            QI0=qi0;
            QG0=qg0;
            QU0=qu0;
            F=f;
            U=u;
            M=m;
            CSD=csd;
            CID=cid;
            CGD=cgd;
            CRD=crd;
            dt=dt_;
        }

        ~Confluence()
        {
        }
    }
}
