/*
 * Holds the seventeen model parameters, filled from defaults, SetValues or parameter.txt, and
 * hands them to the components through their SetParameter methods. Each component copies only its
 * own subset: Evapotranspiration takes KC, LM and C; Runoff takes WM, B, IM, UM and LM; Source
 * takes SM, EX, KG and KI; Confluence takes CS, CI, CG, CR and IM; Muskingum takes KE and XE. LM
 * and IM are therefore each shared by two components.
 */
using System.IO;

namespace SceuaApp
{
    public class Parameter
    {
        public double m_KC;
        public double m_UM;
        public double m_LM;
        public double m_C;
        public double m_WM;
        public double m_B;
        public double m_IM;
        public double m_SM;
        public double m_EX;
        public double m_KG;
        public double m_KI;
        public double m_CS;
        public double m_CI;
        public double m_CG;
        public double m_CR;
        public double m_KE;
        public double m_XE;

        public void ReadFromFile(string StrPath)
        {
            string path = System.IO.Path.Combine(StrPath, "parameter.txt");
            // Without the file, every field keeps its current value: the constructor defaults,
            // unless SetValues has run.
            if (File.Exists(path))
            {
                using (StreamReader sr = new StreamReader(path))
                {
                    // The file holds one value per line in a fixed order. An unparsed line
                    // separates the groups after C, after IM and after KI, so each separator must
                    // stay in place or every later value shifts. A short file makes ReadLine
                    // return null, and double.Parse then throws.
                    m_KC = double.Parse(sr.ReadLine());
                    m_UM = double.Parse(sr.ReadLine());
                    m_LM = double.Parse(sr.ReadLine());
                    m_C = double.Parse(sr.ReadLine());
                    sr.ReadLine();
                    m_WM = double.Parse(sr.ReadLine());
                    m_B = double.Parse(sr.ReadLine());
                    m_IM = double.Parse(sr.ReadLine());
                    sr.ReadLine();
                    m_SM = double.Parse(sr.ReadLine());
                    m_EX = double.Parse(sr.ReadLine());
                    m_KG = double.Parse(sr.ReadLine());
                    m_KI = double.Parse(sr.ReadLine());
                    sr.ReadLine();
                    m_CS = double.Parse(sr.ReadLine());
                    m_CI = double.Parse(sr.ReadLine());
                    m_CG = double.Parse(sr.ReadLine());
                    m_CR = double.Parse(sr.ReadLine());
                    m_KE = double.Parse(sr.ReadLine());
                    m_XE = double.Parse(sr.ReadLine());
                }
            }
        }

        public void SetValues(double KC, double UM, double LM, double C, double WM, double B, double IM, double SM, double EX, double KG, double KI, double CS, double CI, double CG, double CR, double KE, double XE)
        {
            m_KC = KC;
            m_UM = UM;
            m_LM = LM;
            m_C = C;
            m_WM = WM;
            m_B = B;
            m_IM = IM;
            m_SM = SM;
            m_EX = EX;
            m_KG = KG;
            m_KI = KI;
            m_CS = CS;
            m_CI = CI;
            m_CG = CG;
            m_CR = CR;
            m_KE = KE;
            m_XE = XE;
        }

        public Parameter(double KC = 0.8, double UM = 20, double LM = 80, double C = 0.15, double WM = 120, double B = 0.2, double IM = 0.01, double SM = 20, double EX = 1.5, double KG = 0.35, double KI = 0.35, double CS = 0.1, double CI = 0.6, double CG = 0.95, double CR = 0.2, double KE = 24, double XE = 0.4)
        {
            SetValues(KC, UM, LM, C, WM, B, IM, SM, EX, KG, KI, CS, CI, CG, CR, KE, XE);
        }
    }
}
