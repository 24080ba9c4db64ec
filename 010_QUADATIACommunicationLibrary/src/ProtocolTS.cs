/*
 * Drives a total station over two serial ports, one for angles and one for distances, and
 * publishes its readings through two events. A thread-pool timer is started by Open on a live
 * instrument or by RunDemo, and calls Timer1Callback on each period. Each tick takes the latest
 * angle, corrects it in AdjustAngle using Errs, CompensationMode, the horizontal offset and
 * VAType, and then fetches or averages a distance according to the distance mode. Results are
 * copied into tsSD; GetAngleData fires on every tick and GetDistData only when a new distance
 * arrived. In demo mode random values replace instrument replies. GetSD, SetHorAngle and
 * SetDistMode share mode, counter and offset fields with the timer callback.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;
using System.IO.Ports;
using BrabeRo.Data;
using BrabeRo.Param;
using System.Timers;

namespace QUADATIA.CommunicationLibrary
{
    /// <summary>
    /// 全站仪精化误差参数。<br/>
    /// 全站仪精化误差处理参数。<br/>
    /// 大部分也是计算机内校准参数。
    /// </summary>
    public class ErrorsVale
    {
        /// <summary>
        /// 度盘偏心差5立方x。单位 秒度。
        /// </summary>
        public double H;
        /// <summary>
        /// 竖盘倾角。单位 秒度。
        /// </summary>
        public double Vx;
        /// <summary>
        /// 竖盘指标差。单位 秒度。
        /// </summary>
        public double Vy;
        /// <summary>
        /// 视准差。单位 秒度。
        /// </summary>
        public double C;
        /// <summary>
        /// （横/竖）轴倾斜差。单位 秒度。
        /// </summary>
        public double i;


        /// <summary>
        /// 根据参数，构造全站仪精化误差值。
        /// </summary>
        /// <param name="h">度盘偏心差。单位为秒度。</param>
        /// <param name="vx">竖盘倾角。单位为秒度。</param>
        /// <param name="vy">竖盘指标差。单位为秒度。</param>
        /// <param name="c">视准差。单位为秒度。</param>
        /// <param name="ii">（横/竖）轴倾斜差。单位为秒度。</param>
        public ErrorsVale(double h, double vx, double vy, double c, double ii)
        {
            this.H = h;
            this.Vx = vx;
            this.Vy = vy;
            this.C = c;
            this.i = ii;
        }

        /// <summary>
        /// 使用0值，构造全站仪精化误差值。
        /// </summary>
        public ErrorsVale()
        {
        }
    }

    /// <summary>
    /// 测量全站仪基类。提供高层每个功能，串口。
    /// </summary>
    public class ProtocolTS
    {
        /// <summary>
        /// Set by RunDemo and cleared by StopDemo. It only takes effect while IsRunInTS is false;
        /// see IsDemoMode.
        /// </summary>
        private bool isDemo;
        /// <summary>
        /// Angle channel, built in the constructor on the first serial port and queried on every
        /// live timer tick.
        /// </summary>
        private ProtocolTSAngle tsAngle;
        /// <summary>
        /// Distance channel on the second serial port, used by GetSD, the timer tick, the prism and
        /// stop settings, and GetVersion.
        /// </summary>
        private ProtocolTSDistance tsDist;
        /// <summary>
        /// Created stopped. Open, RunDemo, Close and StopDemo switch it on and off through Change.
        /// </summary>
        private System.Threading.Timer timer1;
        /// <summary>
        /// Count and running sum for PR_TIMES averaging. GetSD resets both to zero to start a
        /// series, and each tick adds one reading while timeCount is below backDistTimes.
        /// </summary>
        private int timeCount;
        private double sumSlope;


        /// <summary>
        /// 精化误差
        /// </summary>
        public ErrorsVale Errs = new ErrorsVale();

        /// <summary>
        /// 补偿模式。0,不补偿；1，单轴补偿；2，双轴补偿。
        /// </summary>
        public int CompensationMode
        {
            // Read in AdjustAngle. Any value other than 1 or 2 applies only the common
            // corrections.
            get;

            set;
        }


        /// <summary>
        /// 测量控制器仪器号。64hex代表的32字符。。
        /// </summary>
        public string INST = string.Empty;

        /// <summary>
        /// 徕卡TS15才有的仪器密钥。
        /// </summary>
        public string SerialNum = string.Empty;
        /// <summary>
        /// Combined result returned by TSData. HR and V are refreshed on every tick whose angle is
        /// not Invalid, and SlopeDist whenever a distance arrives; the demo PR_ONCE path in GetSD
        /// replaces the whole object.
        /// </summary>
        private BrabeRo.Data.HR_V_SD tsSD = new BrabeRo.Data.HR_V_SD();

        /// <summary>
        /// Period in milliseconds passed to every timer1.Change call; set once by the constructor.
        /// </summary>
        private int msTimeDelay = 200; //计时器时间

        /// <summary>
        /// Horizontal offset in radians that AdjustAngle subtracts from each corrected reading;
        /// maintained by SetHorAngle.
        /// </summary>
        private double radABSAngle = 0;


        /// <summary>
        /// Distance mode chosen by SetDistMode, PR_ONCE by default. GetSD and the timer tick both
        /// branch on it.
        /// </summary>
        private DistSurveyMode disObersMode = DistSurveyMode.PR_ONCE;

        /// <summary>
        /// 使用默认的200毫秒时间间隔构造。
        /// </summary>
        public ProtocolTS()
            : this(200)
        {
        }

        /// <summary>
        /// 使用指定的时间间隔构造。
        /// </summary>
        /// <param name="timeInterval">计时器时间间隔，毫秒。</param>
        public ProtocolTS(int timeInterval)
        {

            // Stored before the timer is created, because the timer's period is taken from it.
            this.msTimeDelay = timeInterval;
            // Port names and baud rates are fixed here: angles at 115200 baud and distances at
            // 9600. The ports are only constructed here and are opened in Open. Any exception
            // while building them is swallowed.
            try
            {
                SerialPort angleSP = new SerialPort("COM2", 115200);
                SerialPort distSP = new SerialPort("COM3", 9600);
                this.tsAngle = new ProtocolTSAngle(new TSAngleData(), angleSP);
                this.tsDist = new ProtocolTSDistance(new TSDistData(), distSP);
            }
            catch { }

            // A due time of Infinite creates the timer stopped, so no tick runs until Open
            // succeeds or RunDemo starts it.
            this.timer1 = new System.Threading.Timer(Timer1Callback, null, System.Threading.Timeout.Infinite, this.msTimeDelay);

        }

        /// <summary>
        /// 连接全站仪。非演示模式时的连接。
        /// </summary>
        public bool Open()
        {
            // Cleared first so that a failed reconnect does not leave the object reporting a live
            // instrument.
            this.IsRunInTS = false;
            try
            {
                // Makes up to three attempts to open both ports and stops as soon as IsOpen
                // reports that both are open.
                for (int i = 0; !this.IsOpen && i < 3; i++)
                {
                    this.tsAngle.Comm.Open();
                    this.tsDist.Comm.Open();
                }
                if (this.IsOpen)
                {
                    //获取当前角度，以检查全站仪的连接是否正确。
                    int t0 = Environment.TickCount;
                    // Polls every 10 ms for up to 2000 ms until a query returns a parseable angle
                    // frame. Only then is the instrument treated as live, and the timer starts at
                    // once with due time 0.
                    while (Environment.TickCount - t0 < 2000)
                    {
                        if (this.tsAngle.GetLastAngle())
                        {
                            this.IsRunInTS = true;
                            this.timer1.Change(0, this.msTimeDelay);
                            break;
                        }
                        System.Threading.Thread.Sleep(10);
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception from a port is shown to the user and then handled below as a failed
                // connection.
                MessageBox.Show(ex.Message);
            }
            if (!this.IsRunInTS)
            {
                // The message tells apart ports that opened but got no angle reply from ports that
                // did not open. Both ports are then closed so that a later Open starts from closed
                // ports.
                MessageBox.Show("连接全站仪失败。请检查连接后，重连。\r\n" + (this.IsOpen ? "全站仪未开机。" : "串口已断开。"));
                this.tsAngle.Comm.Close();
                this.tsDist.Comm.Close();
            }


            return this.IsRunInTS;
        }

        /// <summary>
        /// 关闭连接
        /// </summary>
        public bool Close()
        {

            try
            {
                // Stops further ticks before the ports close. An exception at any step makes the
                // method return false.
                this.timer1.Change(System.Threading.Timeout.Infinite, this.msTimeDelay);
                this.tsAngle.Comm.Close();
                this.tsDist.Comm.Close();
            }
            catch
            {
                return false;
            }
            return true;
        }


        /// <summary>
        /// 获取的数据。
        /// </summary>
        public BrabeRo.Data.HR_V_SD TSData
        {
            get
            {
                return tsSD;
            }
        }

        /// <summary>
        /// 是否使用全站仪。false，就是演示模式；true，使用全站仪。
        /// </summary>
        public bool IsRunInTS
        {
            // Set only by Open: true after a valid angle reply, false otherwise. Demo mode depends
            // on it being false.
            get;
            private set;
        }

        /// <summary>
        /// 是否是演示模式。
        /// </summary>
        public bool IsDemoMode
        {
            get
            {
                // Demo mode needs both RunDemo and no live instrument. A successful Open therefore
                // overrides demo mode even while isDemo stays set.
                return !IsRunInTS && isDemo;
            }
        }

        /// <summary>
        /// 运行演示方式
        /// </summary>
        public void RunDemo()
        {
            isDemo = true;
            // Starts ticks at once. With IsRunInTS false, each tick produces random angles.
            timer1.Change(0, msTimeDelay);

        }

        /// <summary>
        /// 停止演示方式
        /// </summary>
        public void StopDemo()
        {
            isDemo = false;
            // Stops the timer whether Open or RunDemo started it, so this also halts live updates.
            timer1.Change(System.Threading.Timeout.Infinite, msTimeDelay);

        }

        /// <summary>
        /// Corrects tsData.AngleValue in place. Common corrections are applied first, then one- or
        /// two-axis compensation depending on CompensationMode, then the horizontal offset, range
        /// checks and the vertical-angle convention. The timer tick calls it right after copying
        /// the raw reading. It always returns true.
        /// </summary>
        private bool AdjustAngle()
        {
            #region 进行测量精化。
            // The common corrections are computed from originalHV, the raw reading, and written
            // into tsData.AngleValue; the compensation then starts from them.
            TSErrorAdjust.CommonAdjust(this.originalHV, Errs.C, Errs.H, Errs.i, ref tsData.AngleValue);

            if (this.CompensationMode == 1)
            {
                // Mode 1 uses only Vy and mode 2 uses Vx and Vy. Both read and write the same
                // AngleValue, so each step builds on the result of the one before.
                TSErrorAdjust.SingleAdjust(tsData.AngleValue, Errs.Vy, ref tsData.AngleValue);
            }
            else if (this.CompensationMode == 2)
            {
                TSErrorAdjust.DoubleAdjust(tsData.AngleValue, Errs.Vx, Errs.Vy, ref tsData.AngleValue);
            }

            //计算真实水平角度   
            tsData.AngleValue.HorAngle -= this.radABSAngle;
            //角度检查
            TSErrorAdjust.CheckAngle(ref tsData.AngleValue.VertAngle);
            TSErrorAdjust.CheckAngle(ref tsData.AngleValue.HorAngle);
            //天顶距角度变换
            //角度变换  
            switch (this.VAType)
            {
                // Any VAType not listed in this switch leaves the vertical angle as CheckAngle
                // left it.
                case VertAngleMode.Upright:
                    tsData.AngleValue.VertAngle = TSErrorAdjust.VToU(tsData.AngleValue.VertAngle);
                    break;
                case VertAngleMode.Zenith:
                    tsData.AngleValue.VertAngle = TSErrorAdjust.VToZ(tsData.AngleValue.VertAngle);
                    break;
                case VertAngleMode.Gradient:
                    tsData.AngleValue.VertAngle = TSErrorAdjust.VToG(tsData.AngleValue.VertAngle);
                    break;
            }

            #endregion

            return true;
        }

        /// <summary>
        /// 设置是否使用棱镜测距。
        /// </summary>
        /// <param name="usePrism">true，使用棱镜。</param>
        public bool SetPrismMode(bool usePrism)
        {
            // Forwarded directly to the distance channel; there is no demo-mode branch.
            return this.tsDist.SetPrismMode(usePrism);

        }


        /// <summary>
        /// 停止测量距离
        /// </summary>
        public bool StopDistanceObserve()
        {

            // In demo mode, stopping only clears isBackDist, which ends random distance generation
            // on later ticks.
            if (this.IsDemoMode)
            {
                isBackDist = false;
                return true;
            }
            if (this.IsRunInTS)
            {
                return this.tsDist.StopDistanceObserve();
            }
            // Neither demo nor live, so there is nothing to stop; this is reported as success.
            return true;
        }




        /// <summary>
        /// 设置十字丝亮度
        /// </summary>
        /// <param name="lum">十字丝亮度[0-1]</param>
        public bool SetCrossLuminance(double lum)
        {
            // Returns true without changing anything.
            return true;
        }

        /// <summary>
        /// 设置水平度盘角
        /// </summary>
        /// <param name="angle">目标角度，弧度。</param>
        /// <param name="curAngle">当前设置的水平角。弧度</param>
        public bool SetHorAngle(double angle, double curAngle)
        {
            // Rejects targets outside 0 to 2π radians; both end values are accepted.
            if (angle < 0 || angle > 2 * Math.PI)
            {
                return false;
            }
            // t1 is the displayed angle plus the old offset. The new offset makes that same
            // reading display as the target. Example: curAngle 1.0, offset 0.5 and target 0.2 give
            // t1 = 1.5 and offset = 1.3, so a later reading of 1.5 shows 1.5 − 1.3 = 0.2.
            double t1 = curAngle + radABSAngle;

            radABSAngle = t1 - angle;
            // Adds or subtracts one full turn when the offset falls outside 0 to 2π; a value of
            // exactly 2π is kept.
            if (radABSAngle > 2 * Math.PI)
            {
                radABSAngle -= 2 * Math.PI;
            }
            if (radABSAngle < 0)
            {
                radABSAngle += 2 * Math.PI;
            }
            return true;
        }

        /// <summary>
        /// 设置水平度盘角
        /// </summary>
        /// <param name="angle">目标角度，弧度。</param>
        public bool SetHorAngle(double angle)
        {
            // Uses the last corrected horizontal angle as the current value, so the offset is
            // relative to what subscribers were last sent. The inner result is discarded and true
            // is returned.
            this.SetHorAngle(angle, this.tsData.AngleValue.HorAngle);
            return true;
        }

        /// <summary>
        /// 获取距离。
        /// </summary>
        /// <param name="dist">接收测距结果。</param>
        public bool GetSD(TSDistData dist)
        {
            // In demo mode, isBackDist is set so that ticks generate distances in the tracking,
            // continuous and repeated modes. PR_ONCE instead fills dist and a new tsSD at once
            // with random values: distance 0–100, HR 0–2π and V 0–π.
            if (this.IsDemoMode)
            {
                this.isBackDist = true;
                if (this.disObersMode == DistSurveyMode.PR_ONCE)
                {
                    dist.DistValue = ranA.NextDouble() * 100;
                    dist.ObsType = TSObsdataType.Demo;
                    this.Distance = dist;
                    tsSD = new BrabeRo.Data.HR_V_SD();
                    tsSD.SlopeDist = dist.DistValue;
                    tsSD.HR = ranA.NextDouble() * Math.PI * 2;
                    tsSD.V = ranA.NextDouble() * Math.PI;
                    // Makes the next tick raise GetDistData with this value.
                    this.isNewBsDt = true;
                }
                return true;
            }


            if (this.IsRunInTS)
            {
                // The instrument's distance mode is set again before every request.
                this.tsDist.SetObserveMode(this.disObersMode);
                if (this.disObersMode == DistSurveyMode.PR_ONCE)
                {
                    // Retries without pause for up to backDistTimeOutmS (1000 ms by default) until
                    // the channel reports a distance reply.
                    int t0 = Environment.TickCount;
                    while (Environment.TickCount - t0 < this.backDistTimeOutmS)
                    {
                        if (this.tsDist.GetLastDistance())
                        {
                            break;
                        }
                    }
                    // Only a Valid reply is copied into dist, Distance and tsSD. Otherwise control
                    // falls through and the method returns false.
                    if (this.tsDist.Msg.ObsType == TSObsdataType.Valid)
                    {
                        this.Distance = this.tsDist.Msg;
                        dist.DistValue = this.Distance.DistValue;
                        dist.ObsType = this.Distance.ObsType;
                        this.tsSD.SlopeDist = dist.DistValue;
                        // The next tick then raises GetDistData.
                        this.isNewBsDt = true;
                        return true;
                    }
                }
                else if (this.disObersMode == DistSurveyMode.PR_TIMES)
                {
                    // Starts a repeated series. Clearing the sum and count lets the following
                    // ticks take backDistTimes readings and publish their running average. This
                    // path still returns false.
                    this.sumSlope = 0;
                    this.timeCount = 0;
                }
                else
                {
                    // Tracking and continuous modes need no request here, because ticks call
                    // GetLastDistance themselves.
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Number of readings averaged in PR_TIMES; set by SetDistMode.
        /// </summary>
        private int backDistTimes = 1;
        /// <summary>
        /// Upper limit in milliseconds for the PR_ONCE wait in GetSD.
        /// </summary>
        private int backDistTimeOutmS = 1000;

        /// <summary>
        /// 设置测距方式为几种测距。
        /// </summary>
        /// <param name="om">测距方式。</param>
        /// <param name="times">多次测距时的次数。</param>
        public void SetDistMode(DistSurveyMode om, int times)
        {
            // Takes effect on the next GetSD or tick. times is stored as given; with zero or less,
            // no PR_TIMES reading is ever added.
            this.disObersMode = om;
            this.backDistTimes = times;
        }
        /// <summary>
        /// 设置测距方式为几种测距。默认次数，默认次数为多次时的测距方式。
        /// </summary>
        /// <param name="om">DistSurveyMode。</param>
        public void SetDistMode(DistSurveyMode om)
        {
            this.disObersMode = om;
            if (om == DistSurveyMode.PR_TIMES)
            {
                // Only PR_TIMES changes the count, setting it to 3. Other modes keep the previous
                // count.
                this.backDistTimes = 3;
            }
        }

        /// <summary>
        /// 获取双轴倾角计数据
        /// </summary>
        /// <param name="x">横轴倾角，正值为外倾。</param>
        /// <param name="y">纵轴倾角，正值为前倾。</param>
        public bool GetHorSlant(out double x, out double y)
        {
            // Always reports zero tilt on both axes.
            x = 0;
            y = 0;
            return true;
        }

        /// <summary>
        /// 获取十字丝亮度
        /// </summary>
        /// <param name="lum">十字丝亮度[0-1]</param>
        public bool GetCrossLuminance(out double lum)
        {
            // Always reports zero brightness.
            lum = 0;
            return true;
        }

        /// <summary>
        /// 获取分站仪数据信号强度。
        /// </summary>
        public bool GetSignalStrength()
        {
            // Returns true without querying the instrument.
            return true;
        }

        /// <summary>
        /// 获取电池电量。
        /// </summary>
        public int GetElectricQuantity()
        {
            // Constant value; no query is made.
            return 5;
        }

        /// <summary>
        /// 获取仪器版本号。
        /// </summary>
        public bool GetVersion( )
        {

            // Asks only the distance channel; the angle channel is not queried.
            return this.tsDist.GetVersion();
        }

        /// <summary>
        /// 接收到角度结束后，要执行的函数。
        /// </summary>
        /// <param name="angleData"></param>
        public delegate void GetAngleDataHandler(TSAngleData angleData);

        /// <summary>
        /// 接收到角度结束后，要执行的函数。
        /// </summary>
        public event GetAngleDataHandler GetAngleData;

        /// <summary>
        /// 接收到距离结束后，要执行的函数。
        /// </summary>
        /// <param name="distData"></param>
        public delegate void GetDistDataHandler(TSDistData distData);

        /// <summary>
        /// 接收到距离结束后，要执行的函数。
        /// </summary>
        public event GetDistDataHandler GetDistData;

        /// <summary>
        /// Used in demo mode only. GetSD sets it and StopDistanceObserve clears it; while it is
        /// set, ticks produce distances.
        /// </summary>
        private bool isBackDist;
        /// <summary>
        /// Corrected angle reading, rebuilt on each tick. GetAngleData handlers receive this same
        /// instance every time, so its contents change after they return.
        /// </summary>
        private TSAngleData tsData = new TSAngleData();
        /// <summary>
        /// Distance most recently passed to GetDistData; in live mode it is replaced by the
        /// distance channel's Msg.
        /// </summary>
        private TSDistData Distance = new TSDistData();
        /// <summary>
        /// Source of every demo value.
        /// </summary>
        private System.Random ranA = new System.Random();


        /// <summary>
        /// 定时更新角度和距离数据，并通知订阅者。
        /// </summary>
        private void Timer1Callback(object state)
        {
            // Runs on a thread-pool thread, so event handlers are invoked off the UI thread.
            if (IsDemoMode)
            {
                tsData.ObsType = TSObsdataType.Demo;
                // Horizontal 0 to 2π and vertical 0 to π. Demo angles bypass AdjustAngle.
                tsData.AngleValue = new BrabeRo.Data.HR_V(ranA.NextDouble() * Math.PI * 2, ranA.NextDouble() * Math.PI);
                if (this.isBackDist)
                {
                    // Tracking and continuous modes get a new random distance on each tick.
                    if (disObersMode == DistSurveyMode.PR_TRACKING || disObersMode == DistSurveyMode.PR_CONTINUE)
                    {
                        this.isNewBsDt = true;
                        this.Distance.ObsType = TSObsdataType.Demo;

                        this.tsSD.SlopeDist = this.Distance.DistValue = ranA.NextDouble() * 100;
                    }
                    else if (this.disObersMode == DistSurveyMode.PR_TIMES && this.backDistTimes > this.timeCount)
                    {
                        // Example with backDistTimes = 3: readings 10, 20 and 60 publish averages
                        // 10, 15 and 30. The series then stops until GetSD resets the counter.
                        this.isNewBsDt = true;
                        this.sumSlope += ranA.NextDouble() * 100;
                        this.timeCount++;
                        this.Distance.ObsType = TSObsdataType.Demo;
                        this.Distance.DistValue = this.sumSlope / this.timeCount;
                        this.tsSD.SlopeDist = this.Distance.DistValue;
                    }

                }
            }
            else if (IsRunInTS)//这里更新全站仪数据。
            {
                // The return value is ignored. Msg keeps its previous angles when no new reply
                // is parsed, but is then marked Invalid.
                this.tsAngle.GetLastAngle();


                // The raw reading stays in the protocol's Msg; AdjustAngle corrects a copy of it
                // in tsData.
                this.tsData.ObsType = this.tsAngle.Msg.ObsType;
                // originalHV is the input CommonAdjust reads, while tsData.AngleValue receives the
                // corrected result.
                this.originalHV = this.tsData.AngleValue = this.tsAngle.Msg.AngleValue;

                this.AdjustAngle();
                // Uses the same distance modes as the demo branch, but readings come from the
                // distance channel. A tick with no new reply leaves the distance unchanged.
                if (this.disObersMode == DistSurveyMode.PR_TRACKING || this.disObersMode == DistSurveyMode.PR_CONTINUE)
                {
                    if (this.tsDist.GetLastDistance())
                    {
                        this.isNewBsDt = true;
                        this.Distance = tsDist.Msg;
                        this.tsSD.SlopeDist = this.Distance.DistValue;
                    }
                }
                else if (this.disObersMode == DistSurveyMode.PR_TIMES && this.backDistTimes > this.timeCount)
                {
                    if (this.tsDist.GetLastDistance())
                    {
                        this.isNewBsDt = true;
                        this.Distance = tsDist.Msg;
                        // Averages as in the demo branch: Distance takes the channel's reading,
                        // and its DistValue is replaced by the running mean.
                        this.sumSlope += this.tsDist.Msg.DistValue;
                        this.timeCount++;
                        this.Distance.DistValue = this.sumSlope / this.timeCount;
                        this.tsSD.SlopeDist = this.Distance.DistValue;
                    }

                }


            }
            // An Invalid angle keeps the previous HR and V in tsSD, but GetAngleData still fires
            // with it below.
            if (this.tsData.ObsType != TSObsdataType.Invalid)
            {
                //获取方位角
                this.tsSD.HR = this.tsData.AngleValue.HorAngle;
                this.tsSD.V = this.tsData.AngleValue.VertAngle;
            }
            // Angles are sent on every tick. A distance is sent only when a path has set isNewBsDt
            // since the last send, and the flag is cleared before sending.
            this.SendAngleData();
            if (isNewBsDt)
            {
                isNewBsDt = false;
                this.SendDistData();
            }
        }

        /// <summary>
        /// 发送角度数据。
        /// </summary>
        private void SendAngleData()
        {
            if (GetAngleData != null)
            {
                // Each handler is called on its own, so one failing subscriber does not stop the
                // others. A handler that throws ObjectDisposedException is collected and
                // unsubscribed after the loop. Any other exception is ignored, and that handler
                // stays subscribed.
                List<GetAngleDataHandler> invalidHandlers = new List<GetAngleDataHandler>();
                foreach (GetAngleDataHandler handler in GetAngleData.GetInvocationList())
                {
                    try
                    {

                        handler(this.tsData);
                    }
                    catch (ObjectDisposedException)
                    {
                        invalidHandlers.Add(handler);
                    }
                    catch (Exception)
                    {
                    }
                }
                if (invalidHandlers.Count > 0)
                {
                    foreach (GetAngleDataHandler handler in invalidHandlers)
                    {
                        this.GetAngleData -= handler;
                    }
                }
            }
        }


        /// <summary>
        /// 发送距离数据。
        /// </summary>
        private void SendDistData()
        {
            if (GetDistData != null)
            {
                // Applies the same per-handler isolation and pruning as SendAngleData, but for
                // distance subscribers.
                List<GetDistDataHandler> invalidHandlers = new List<GetDistDataHandler>();
                foreach (GetDistDataHandler handler in GetDistData.GetInvocationList())
                {
                    try
                    {
                        handler(this.Distance);
                    }
                    catch (ObjectDisposedException)
                    {
                        invalidHandlers.Add(handler);
                    }
                    catch (Exception)
                    {
                    }
                }

                if (invalidHandlers.Count > 0)
                {
                    foreach (GetDistDataHandler handler in invalidHandlers)
                    {
                        this.GetDistData -= handler;
                    }
                }
            }
        }

        /// <summary>
        /// Raw angle of the current live tick, used as input to the common corrections.
        /// </summary>
        private BrabeRo.Data.HR_V originalHV = new HR_V();
        /// <summary>
        /// Set wherever a new distance is produced and cleared by the tick just before it raises
        /// GetDistData.
        /// </summary>
        private bool isNewBsDt;
        /// <summary>
        /// 全站仪是否是打开状态。
        /// </summary>
        public bool IsOpen
        {
            get
            {
                // True only when both ports are open.
                return this.tsAngle.Comm.IsOpen && this.tsDist.Comm.IsOpen;
            }
        }

        /// <summary>
        /// 竖盘指标差定义。
        /// </summary>
        public VertAngleMode VAType; //竖盘指标差定义
    }
}
