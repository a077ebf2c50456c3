/*
 * Routes the subwatershed outflow through a chain of N reaches using Muskingum coefficients. Each
 * reach's last outflow is kept in the array O, which persists in State between steps. SetState
 * takes the previous and current inflow from State.m_QU0 and m_QU, which Confluence writes.
 * UpdateState returns the array and the final outflow O2.
 */
namespace SceuaApp
{
    public class Muskingum
    {
        public double KE;
        public double XE;
        public double KL;
        public double XL;
        public int N;
        public double C0;
        public double C1;
        public double C2;
        public double I1;
        public double I2;
        public double O1;
        public double O2;
        public double[] O;
        public double dt;

        public void SetParameter(Parameter parameter)
        {
            KE = parameter.m_KE;
            XE = parameter.m_XE;
        }

        public void SetState(State state)
        {
            I1 = state.m_QU0;
            I2 = state.m_QU;
            O = state.m_O;
            dt = state.m_dt;
        }

        public void UpdateState(State state)
        {
            state.m_O = O;
            state.m_O2 = O2;
        }

        public void Calculate()
        {
            KL = dt;
            // The reach count is truncated, so KE below dt gives N = 0 and no routing: O2 is then
            // this step's inflow, set before the reach loop.
            N = (int)(KE / KL);
            XL = 0.5 - N * (1 - 2 * XE) / 2;
            double c = 0.5 * dt + KL - KL * XL;
            // C0 + C1 + C2 always equals 1, because their numerators add up to c. With KE = 24, XE
            // = 0.4 and dt = 24: N = 1, XL = 0.4, c = 26.4, C0 ≈ 0.091, C1 ≈ 0.818 and C2 ≈ 0.091.
            C0 = (0.5 * dt - KL * XL) / c;
            C1 = (0.5 * dt + KL * XL) / c;
            C2 = (-0.5 * dt + KL - KL * XL) / c;
            // Only a null array is created here, filled with zeros; an array already in State is
            // reused as stored.
            if (O == null)
            {
                O = new double[N];
                for (int i = 0; i < N; i++)
                {
                    O[i] = 0;
                }
            }
            O2 = I2;
            for (int i = 0; i < N; i++)
            {
                // Each reach's new outflow becomes the next reach's current inflow, and its
                // previous outflow becomes the next reach's previous inflow. Writing O[i] also
                // updates the array State holds, because both refer to the same array.
                O1 = O[i];
                O2 = C0 * I2 + C1 * I1 + C2 * O1;
                O[i] = O2;
                I1 = O1;
                I2 = O2;
            }
        }

        public Muskingum(double ke = 0, double xe = 0, double kl = 0, double xl = 0, int n = 1, double c0 = 0, double c1 = 0, double c2 = 0, double i1 = 0, double i2 = 0, double o1 = 0, double o2 = 0, double[] o = null, double dt_ = 24)
        {
            KE=ke;
            XE=xe;
            KL=kl;
            XL=xl;
            N=n;
            C0=c0;
            C1=c1;
            C2=c2;
            I1=i1;
            I2=i2;
            O1=o1;
            O2=o2;
            O=o;
            dt=dt_;
        }

        ~Muskingum()
        {
        }
    }
}
