/*
 * Wraps the native SHC9003.dll sensor functions through P/Invoke and initialises the device in
 * every constructor. With autoDir true, it starts a background thread that polls the heading and
 * raises OnDirectionChange on that thread whenever the value changes. StartCompassAdj and StopAdj
 * stop and restart that thread around the device's adjust mode. Dispose, which the finalizer also
 * reaches, stops the thread.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
namespace Compass
{
    public class CShc9003 : ICompassIn, IDisposable
    {
        /// <summary>
        /// Raised on the polling thread, not the UI thread, so subscribers that touch controls must
        /// marshal the call.
        /// </summary>
        public event DirectionChange OnDirectionChange;
        //注意类的公有过程

        public int Direction
        {
            // Reads the device directly, whether or not polling runs, and overwrites the field the
            // poller compares against. A change read here is therefore not reported again by the
            // event.
            get
            {
                direction = GetShcCompassDirection();
                String d = Convert.ToString(direction, 10);
                direction = int.Parse(d);
                return direction;
            }
        }
        //定义函数调用
        [DllImport("SHC9003.dll")]
        public static extern bool Ini9003();//结构体的初始化函数调用

        [DllImport("SHC9003.dll")]
        public static extern int GetShcCompassDirection();

        [DllImport("SHC9003.dll")]
        public static extern bool ShcCompassAdjMode();

        [DllImport("SHC9003.dll")]
        public static extern bool ShcQuitAdjMode();

        [DllImport("SHC9003.dll")]
        public static extern int GetShcHeight();

        [DllImport("SHC9003.dll")]
        public static extern int GetShcTemperature();

        [DllImport("SHC9003.dll")]
        public static extern int SetShcReferenceAirPressure();

        [DllImport("SHC9003.dll")]
        public static extern int GetShcAirPressure();

        [DllImport("SHC9003.dll")]
        public static extern int SetShcExcursionAirPressure();

        [DllImport("SHC9003.dll")]
        public static extern int SetShcDeclinatin();

        [DllImport("SHC9003.dll")]
        public static extern int GetShcDeclination();


        public CShc9003()
        {
            Ini9003();
        }
        public CShc9003(bool autoDir)
        {
            Ini9003();
            if (autoDir)
            {
                StartGetDirection();
            }
        }
        bool isExit = false;
        bool isThreadRunning = false;
        /// <summary>
        /// Readings below 0 or above 360 are skipped and retried after 200 ms. A valid reading that
        /// differs from the last one raises the event, and then the loop waits 500 ms. A first
        /// reading of 0 raises nothing, because the field starts at 0.
        /// </summary>
        private void GetDirection()
        {
            isThreadRunning = true;

            while (!isExit)
            {
                int x = GetCompassDirection();
                String d = Convert.ToString(x, 10);
                x = int.Parse(d);
                if (x < 0 || x > 360)
                {
                    System.Threading.Thread.Sleep(200);
                    continue;
                }
                if (direction != x)
                {
                    direction = x;
                    if (OnDirectionChange != null)
                    {
                        OnDirectionChange(direction);
                    }
                }
                System.Threading.Thread.Sleep(500);
            }
            isThreadRunning = false;
        }
        Thread th;
        private void StartGetDirection()
        {
            isExit = false;
            th = new Thread(GetDirection);
            th.IsBackground = true;
            th.Start();
        }
        /// <summary>
        /// Sets the exit flag and spins until the thread clears isThreadRunning, which can take up
        /// to one 500 ms sleep plus a device call. Application.DoEvents keeps the calling UI thread
        /// pumping, so a subscriber's pending Control.Invoke can finish and let the thread exit.
        /// After about 2000 ms the flag is forced clear.
        /// </summary>
        private void StopGetDirection()
        {
            isExit = true;
            int startTicks = Environment.TickCount;
            while (isThreadRunning)
            {
                if (Environment.TickCount - startTicks > 2000)
                {
                    isThreadRunning = false;
                }
                Application.DoEvents();
            }
        }
        ~CShc9003()
        {
            this.Dispose();
        }
        #region IDisposable 成员
        int direction;
        public delegate void DirectionChange(int direction);
        public void Dispose()
        {
            StopGetDirection();
        }
        #endregion
        #region ICom700Out 成员

        /// <summary>
        /// 方位
        /// </summary>
        public int GetCompassDirection()
        {
            return CShc9003.GetShcCompassDirection();
        }
        /// <summary>
        /// Returns the device's result; polling stays stopped even when entering adjust mode fails.
        /// </summary>
        public bool StartCompassAdj()
        {
            StopGetDirection();
            Thread.Sleep(200);
            return ShcCompassAdjMode();
        }

        /// <summary>
        /// Polling restarts even when quitting adjust mode fails. This method always starts a new
        /// thread, so call it only after StartCompassAdj has stopped the previous one.
        /// </summary>
        public bool StopAdj()
        {
            bool quitOk = ShcQuitAdjMode();
            Thread.Sleep(200);
            StartGetDirection();
            return quitOk;
        }

        #endregion

        #region ICompassIn 成员


        public int GetHeight()
        {
            Thread.Sleep(100);
            return GetShcHeight();
        }

        public int GetTemperature()
        {
            return GetShcTemperature();
        }

        public int GetAirPressure()
        {
            return GetShcAirPressure();
        }

        #endregion
    }
}
