/*
 * Serves as the shared record that every component reads in SetState and writes in UpdateState, so
 * values computed by one component reach the next only through these fields. SetInput loads one
 * subwatershed's rainfall, evaporation demand and area for a time row from Watershed. ReadFromFile
 * sets the step length dt. The remaining fields carry storages and flows from one step to the
 * next.
 */
using System.IO;

namespace SceuaApp
{
    public class State
    {
        public double m_P;
        public double m_EM;
        public double m_F;
        public double m_dt;
        public double m_S0;
        public double m_FR;
        public double m_EU;
        public double m_EL;
        public double m_ED;
        public double m_E;
        public double m_EP;
        public double m_WU;
        public double m_WL;
        public double m_WD;
        public double m_W;
        public double m_RIM;
        public double m_R;
        public double m_RS;
        public double m_RI;
        public double m_RG;
        public double m_PE;
        public double m_QS;
        public double m_QI;
        public double m_QG;
        public double m_QU;
        public double m_QU0;
        /// <summary>
        /// This array is shared by reference with Muskingum, whose in-place writes update it
        /// directly.
        /// </summary>
        public double[] m_O;
        public double m_O2;
        public double m_Q;

        /// <summary>
        /// nt indexes the time row and nw the subwatershed. Both index Watershed's lists and array
        /// directly, so they must be in range.
        /// </summary>
        public void SetInput(int nt, int nw, Watershed watershed)
        {
            m_P = watershed.GetP(nt, nw);
            m_EM = watershed.GetEM(nt, nw);
            m_F = watershed.GetF(nw);
        }

        public void ReadFromFile(string StrPath)
        {
            string path = System.IO.Path.Combine(StrPath, "time.txt");
            // Only the first line is read. A missing file leaves m_dt at its prior value, 24 by
            // default.
            if (File.Exists(path))
            {
                using (StreamReader sr = new StreamReader(path))
                {
                    m_dt = double.Parse(sr.ReadLine());
                }
            }
        }

        /// <summary>
        /// The parameter order differs from the field order: EP and Q come last, after O2, so
        /// positional calls must follow this list.
        /// </summary>
        public void SetValues(double P, double EM, double F, double dt, double S0, double FR, double EU, double EL, double ED, double E, double WU, double WL, double WD, double W, double RIM, double R, double RS, double RI, double RG, double PE, double QS, double QI, double QG, double QU, double QU0, double[] O, double O2, double EP, double Q)
        {
            m_P = P;
            m_EM = EM;
            m_F = F;
            m_dt = dt;
            m_S0 = S0;
            m_FR = FR;
            m_EU = EU;
            m_EL = EL;
            m_ED = ED;
            m_E = E;
            m_WU = WU;
            m_WL = WL;
            m_WD = WD;
            m_W = W;
            m_RIM = RIM;
            m_R = R;
            m_RS = RS;
            m_RI = RI;
            m_RG = RG;
            m_PE = PE;
            m_QS = QS;
            m_QI = QI;
            m_QG = QG;
            m_QU = QU;
            m_QU0 = QU0;
            m_O = O;
            m_O2 = O2;
            m_EP = EP;
            m_Q = Q;
        }

        /// <summary>
        /// The default storages WU = 10, WL = 30 and WD = 20 add up to the default W = 60. Runoff
        /// recomputes W as their sum after each step.
        /// </summary>
        public State(double P = 0, double EM = 0, double F = 0, double dt = 24, double S0 = 0, double FR = 0, double EU = 0, double EL = 0, double ED = 0, double E = 0, double WU = 10, double WL = 30, double WD = 20, double W = 60, double RIM = 0, double R = 0, double RS = 0, double RI = 0, double RG = 0, double PE = 0, double QS = 0, double QI = 0, double QG = 0, double QU = 0, double QU0 = 0, double[] O = null, double O2 = 0, double EP = 0, double Q = 0)
        {
            SetValues(P, EM, F, dt, S0, FR, EU, EL, ED, E, WU, WL, WD, W, RIM, R, RS, RI, RG, PE, QS, QI, QG, QU, QU0, O, O2, EP, Q);
        }

        ~State()
        {
            m_O = null;
        }
    }
}
