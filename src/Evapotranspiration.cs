/*
 * Splits one step's evaporation demand, KC times EM, into shares drawn from the upper, lower and
 * deeper layers, without changing any storage itself. Runoff reads EU, EL, ED and EP from State
 * and applies the withdrawals. WU and WL therefore arrive as Runoff last wrote them, and P is this
 * step's rainfall.
 */
namespace SceuaApp
{
    public class Evapotranspiration
    {
        public double KC;
        public double LM;
        public double C;
        public double WU;
        public double WL;
        public double EP;
        public double E;
        public double EU;
        public double EL;
        public double ED;
        public double P;
        public double EM;

        public void SetParameter(Parameter parameter)
        {
            KC = parameter.m_KC;
            LM = parameter.m_LM;
            C = parameter.m_C;
        }

        public void SetState(State state)
        {
            WU = state.m_WU;
            WL = state.m_WL;
            P = state.m_P;
            EM = state.m_EM;
        }

        public void UpdateState(State state)
        {
            state.m_EP = EP;
            state.m_E = E;
            state.m_EU = EU;
            state.m_EL = EL;
            state.m_ED = ED;
        }

        public void Calculate()
        {
            EP = KC * EM;
            // When rainfall plus upper storage covers the demand, all of it is taken from the
            // upper layer.
            if (P + WU >= EP)
            {
                EU = EP;
                EL = 0;
                ED = 0;
            }
            else
            {
                EU = P + WU;
                // When the upper layer falls short, the lower layer supplies the remainder in
                // proportion to WL / LM, as long as WL is at least C * LM. For example, KC = 0.8,
                // EM = 5, P = 0 and WU = 1 give EP = 4 and EU = 1. With WL = 30, LM = 80 and C =
                // 0.15, EL = 3 * 30 / 80 = 1.125.
                if (WL >= C * LM)
                {
                    EL = (EP - EU) * WL / LM;
                    ED = 0;
                }
                else
                {
                    if (WL >= C * (EP - EU))
                    {
                        EL = C * (EP - EU);
                        ED = 0;
                    }
                    else
                    {
                        // If WL cannot cover C times the shortfall, it is emptied and the deeper
                        // layer supplies the rest of that amount.
                        EL = WL;
                        ED = C * (EP - EU) - EL;
                    }
                }
            }
            E = EU + EL + ED;
        }

        public Evapotranspiration(double kc = 0.8, double lm = 80, double c = 0.15, double wu = 10, double wl = 30, double ep = 0, double e = 0, double eu = 0, double el = 0, double ed = 0, double p = 0, double em = 0)
        {
            KC = kc;
            LM = lm;
            C = c;
            WU = wu;
            WL = wl;
            EP = ep;
            E = e;
            EU = eu;
            EL = el;
            ED = ed;
            P = p;
            EM = em;
        }

        ~Evapotranspiration()
        {
        }
    }
}
