using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DatabaseLibrary.ModelLibrary.Interfaces;
using ModelLibrary.CalculateDataHandling;
using ModelLibrary.Interfaces;

namespace ModelLibrary.DataClasses
{
    /// <summary>
    /// The calculations behind every CalculatedDataFor*Wrapper: current values, averages, defined
    /// alarm limits, alarm values found in the readings and the setup text of a sensor tag.
    ///
    /// The calculated-data tables of all sensor types follow one naming rule, which this class
    /// relies on instead of one copy per sensor type: a measured quantity Q is stored as Q (the
    /// value), Q1 (a second value where the table has one) and QDate (when it was measured), and
    /// is read from the loggerline property of the same name (TempLogger from Temperature). The
    /// alarm tables hold, per quantity, QAlarmEnabled, QAlarm, QAlarm1 (second limit),
    /// QAlarmIsReset and QAlarmIsResetDate (names compared without case: VCorrAlarm is Vcorr's).
    /// </summary>
    public class CalculatedDataCommon
    {
        private IEFDbContext eFDbContext;
        private IRepository repository;

        /// <summary>
        /// Thickness loss per year: the fitted slope is per tick.
        /// </summary>
        private const double TicksPerYear = TimeSpan.TicksPerDay * 365.0;

        public CalculatedDataCommon(IEFDbContext eFDbContext, IRepository repository)
        {
            this.eFDbContext = eFDbContext;
            this.repository = repository;
        }

        #region Quantities

        /// <summary>
        /// One measured quantity of a calculated-data type.
        /// </summary>
        private class Quantity
        {
            public string Name;
            public PropertyInfo Value;
            public PropertyInfo Value1;
            public PropertyInfo Date;
            /// <summary>
            /// Name of the loggerline property the value is read from.
            /// </summary>
            public string LoggerlineName;
        }

        private static readonly ConcurrentDictionary<Type, List<Quantity>> quantitiesOfType = new ConcurrentDictionary<Type, List<Quantity>>();

        /// <summary>
        /// Loggerline properties whose calculated-data column has another name.
        /// </summary>
        private static readonly Dictionary<string, string> loggerlineNameOf = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "TempLogger", "Temperature" },
        };

        private static List<Quantity> QuantitiesOf(ICalculatedData calculatedData)
        {
            return quantitiesOfType.GetOrAdd(calculatedData.GetType(), type =>
            {
                var props = type.GetProperties(BindingFlags.Public | BindingFlags.Instance);
                var result = new List<Quantity>();
                foreach (var p in props)
                {
                    if (p.PropertyType != typeof(double?) || !p.CanWrite)
                        continue;
                    var date = props.FirstOrDefault(d => d.Name == p.Name + "Date" && d.PropertyType == typeof(DateTime?) && d.CanWrite);
                    if (date == null)
                        continue;
                    var value1 = props.FirstOrDefault(d => d.Name == p.Name + "1" && d.PropertyType == typeof(double?) && d.CanWrite);
                    result.Add(new Quantity
                    {
                        Name = p.Name,
                        Value = p,
                        Value1 = value1,
                        Date = date,
                        LoggerlineName = loggerlineNameOf.TryGetValue(p.Name, out string n) ? n : p.Name
                    });
                }
                return result;
            });
        }

        /// <summary>
        /// The public property of that name; an exact match wins over one that differs in case.
        /// </summary>
        private static PropertyInfo FindProperty(Type type, string name)
        {
            var props = type.GetProperties(BindingFlags.Public | BindingFlags.Instance);
            return props.FirstOrDefault(p => p.Name == name && p.GetIndexParameters().Length == 0)
                ?? props.FirstOrDefault(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase) && p.GetIndexParameters().Length == 0);
        }

        /// <summary>
        /// The loggerline's value of the quantity, or null when the line has no such value or
        /// does not carry the quantity at all.
        /// </summary>
        private static double? ReadFromLoggerline(ILoggerline pll, string name)
        {
            var p = FindProperty(pll.GetType(), name);
            if (p == null)
                return null;
            object v = p.GetValue(pll);
            if (v is double d)
                return d;
            if (v is float f)
                return f;
            if (v is int i)
                return i;
            return null;
        }

        private static double? GetDouble(object o, string name)
        {
            var p = FindProperty(o.GetType(), name);
            if (p == null)
                return null;
            object v = p.GetValue(o);
            if (v is double d)
                return d;
            return null;
        }

        private static bool GetBool(object o, string name)
        {
            var p = FindProperty(o.GetType(), name);
            if (p == null)
                return false;
            object v = p.GetValue(o);
            return v is bool b && b;
        }

        private static DateTime? GetDate(object o, string name)
        {
            var p = FindProperty(o.GetType(), name);
            if (p == null)
                return null;
            object v = p.GetValue(o);
            if (v is DateTime d)
                return d;
            return null;
        }

        private static void SetQuantity(ICalculatedData calculatedData, Quantity q, double? value, double? value1, DateTime? date)
        {
            q.Value.SetValue(calculatedData, value);
            q.Value1?.SetValue(calculatedData, value1);
            q.Date.SetValue(calculatedData, date);
        }

        /// <summary>
        /// Eir free (IR-free potential) is not measured: it is Edc - Jdc * Rs of one line, and
        /// only exists when the line has all three.
        /// </summary>
        private static double? EirFreeOf(ILoggerline pll)
        {
            double? edc = ReadFromLoggerline(pll, "Edc");
            double? jdc = ReadFromLoggerline(pll, "Jdc");
            double? rs = ReadFromLoggerline(pll, "Rs");
            if (edc.HasValue && jdc.HasValue && rs.HasValue)
                return edc.Value - jdc.Value * rs.Value;
            return null;
        }

        /// <summary>
        /// The value of a quantity in one line, derived quantities included; Vcorr has no
        /// single-line value.
        /// </summary>
        private static double? ValueInLine(Quantity q, ILoggerline pll)
        {
            if (string.Equals(q.Name, "Vcorr", StringComparison.OrdinalIgnoreCase))
                return null;
            double? v = ReadFromLoggerline(pll, q.LoggerlineName);
            if (v == null && string.Equals(q.Name, "EirFree", StringComparison.OrdinalIgnoreCase))
                v = EirFreeOf(pll);
            return v;
        }

        /// <summary>
        /// Corrosion rate from the thickness readings: the straight line fitted through
        /// (time, thickness), with the loss per year as a positive number. Null with fewer than
        /// two readings.
        /// </summary>
        private static double? CorrosionRate(List<ILoggerline> plls, out DateTime? lastThicknessTime)
        {
            lastThicknessTime = null;
            var points = plls.Where(p => p.Thickness != null).OrderBy(p => p.ReceivedTime).ToList();
            if (points.Count < 2)
                return null;
            long origin = points[0].ReceivedTime.Ticks;
            var xy = points.Select(p => new PocoModels.SimpleLinearRegression.XY(p.ReceivedTime.Ticks - origin, (double)p.Thickness.Value)).ToList();
            PocoModels.SimpleLinearRegression.Line(xy, out double m, out double n);
            lastThicknessTime = points[points.Count - 1].ReceivedTime;
            return -n * TicksPerYear;
        }

        #endregion

        /// <summary>
        /// Current values: each quantity gets the value of the given line and the line's time. A
        /// quantity the line does not have is cleared, so the data never mixes two readings.
        /// </summary>
        public void Set(ICalculatedData calculatedData, ILoggerline pll)
        {
            if (calculatedData == null || pll == null)
                return;

            foreach (var q in QuantitiesOf(calculatedData))
            {
                if (string.Equals(q.Name, "Vcorr", StringComparison.OrdinalIgnoreCase))
                    continue;
                double? v = ValueInLine(q, pll);
                SetQuantity(calculatedData, q, v, null, v.HasValue ? pll.ReceivedTime : (DateTime?)null);
            }
        }

        /// <summary>
        /// Mean of each quantity over the lines that have it; the date is that of the newest such
        /// line. Vcorr is the corrosion rate fitted through the thickness readings.
        /// </summary>
        public void SetAverage(ICalculatedData calculatedData, List<ILoggerline> plls)
        {
            if (calculatedData == null || plls == null)
                return;

            foreach (var q in QuantitiesOf(calculatedData))
            {
                if (string.Equals(q.Name, "Vcorr", StringComparison.OrdinalIgnoreCase))
                {
                    double? rate = CorrosionRate(plls, out DateTime? last);
                    SetQuantity(calculatedData, q, rate, null, rate.HasValue ? last : null);
                    continue;
                }

                double sum = 0;
                int count = 0;
                DateTime? newest = null;
                foreach (var pll in plls)
                {
                    double? v = ValueInLine(q, pll);
                    if (v.HasValue)
                    {
                        sum += v.Value;
                        count++;
                        if (!newest.HasValue || pll.ReceivedTime > newest.Value)
                            newest = pll.ReceivedTime;
                    }
                }
                if (count > 0)
                    SetQuantity(calculatedData, q, sum / count, null, newest);
                else
                    SetQuantity(calculatedData, q, null, null, null);
            }
        }

        /// <summary>
        /// Copies the alarm limits the user defined for the sensor tag: QAlarm into Q and QAlarm1
        /// into Q1 for every enabled alarm. Quantities without an enabled alarm are cleared.
        /// </summary>
        public void SetDefinedAlarms(ICalculatedData calculatedData, ISensorTagWrapper sensorTagWrapper, ISensorAlarm sensorAlarm)
        {
            if (calculatedData == null)
                return;

            foreach (var q in QuantitiesOf(calculatedData))
            {
                if (sensorAlarm != null && GetBool(sensorAlarm, q.Name + "AlarmEnabled"))
                {
                    SetQuantity(calculatedData, q, GetDouble(sensorAlarm, q.Name + "Alarm"), GetDouble(sensorAlarm, q.Name + "Alarm1"), null);
                }
                else
                {
                    SetQuantity(calculatedData, q, null, null, null);
                }
            }
        }

        /// <summary>
        /// Finds, for every enabled alarm, the readings outside the alarm limits and stores the
        /// worst of them with its time (of two equal worst values, the newer).
        ///
        /// Limits: with both QAlarm and QAlarm1 set, the allowed range lies between them; the
        /// lowest value under the range goes to Q and the highest above it to Q1. With QAlarm
        /// alone it is an upper limit (AC voltage, current densities), except for Thickness where
        /// it is the least allowed wall thickness. A reset alarm only counts readings after the
        /// reset time. Thickness is judged on the given current thickness, not on the readings,
        /// and Vcorr on the corrosion rate fitted through the readings. Quantities without an
        /// enabled alarm, or with nothing outside the limits, are cleared.
        /// </summary>
        public void CheckAndSetFoundAlarmValues(ICalculatedData calculatedData, List<ILoggerline> plls, ISensorTagWrapper sensorTagWrapper,
            AlarmsToCheckEnum alarmsToCheck, ThicknessAndCorrosionModel thicknessAndCorrosionModel, ISensorAlarm sensorAlarm)
        {
            if (calculatedData == null)
                return;

            foreach (var q in QuantitiesOf(calculatedData))
            {
                SetQuantity(calculatedData, q, null, null, null);

                if (sensorAlarm == null || !GetBool(sensorAlarm, q.Name + "AlarmEnabled"))
                    continue;

                double? limit = GetDouble(sensorAlarm, q.Name + "Alarm");
                double? limit1 = GetDouble(sensorAlarm, q.Name + "Alarm1");
                if (!limit.HasValue && !limit1.HasValue)
                    continue;

                double? low = null, high = null;
                if (limit.HasValue && limit1.HasValue)
                {
                    low = Math.Min(limit.Value, limit1.Value);
                    high = Math.Max(limit.Value, limit1.Value);
                }
                else if (string.Equals(q.Name, "Thickness", StringComparison.OrdinalIgnoreCase))
                {
                    low = limit ?? limit1;
                }
                else
                {
                    high = limit ?? limit1;
                }

                DateTime? resetTime = null;
                if (GetBool(sensorAlarm, q.Name + "AlarmIsReset"))
                    resetTime = GetDate(sensorAlarm, q.Name + "AlarmIsResetDate");

                // The values to judge, each with its time.
                var values = new List<KeyValuePair<DateTime, double>>();
                if (string.Equals(q.Name, "Thickness", StringComparison.OrdinalIgnoreCase))
                {
                    if (thicknessAndCorrosionModel != null && thicknessAndCorrosionModel.Thickness.HasValue)
                    {
                        DateTime t = thicknessAndCorrosionModel.ThicknessDate ?? DateTime.UtcNow;
                        values.Add(new KeyValuePair<DateTime, double>(t, thicknessAndCorrosionModel.Thickness.Value));
                    }
                }
                else if (string.Equals(q.Name, "Vcorr", StringComparison.OrdinalIgnoreCase))
                {
                    if (plls != null)
                    {
                        var lines = resetTime.HasValue ? plls.Where(p => p.ReceivedTime > resetTime.Value).ToList() : plls;
                        double? rate = CorrosionRate(lines, out DateTime? last);
                        if (rate.HasValue)
                            values.Add(new KeyValuePair<DateTime, double>(last.Value, rate.Value));
                    }
                }
                else if (plls != null)
                {
                    foreach (var pll in plls)
                    {
                        double? v = ValueInLine(q, pll);
                        if (v.HasValue)
                            values.Add(new KeyValuePair<DateTime, double>(pll.ReceivedTime, v.Value));
                    }
                }

                if (resetTime.HasValue)
                    values = values.Where(v => v.Key > resetTime.Value).ToList();

                double? under = null, over = null;
                DateTime underTime = DateTime.MinValue, overTime = DateTime.MinValue;
                foreach (var v in values)
                {
                    if (low.HasValue && v.Value < low.Value && (!under.HasValue || v.Value < under.Value || (v.Value == under.Value && v.Key > underTime)))
                    {
                        under = v.Value;
                        underTime = v.Key;
                    }
                    if (high.HasValue && v.Value > high.Value && (!over.HasValue || v.Value > over.Value || (v.Value == over.Value && v.Key > overTime)))
                    {
                        over = v.Value;
                        overTime = v.Key;
                    }
                }

                if (!under.HasValue && !over.HasValue)
                    continue;

                if (low.HasValue && high.HasValue && q.Value1 != null)
                {
                    // Both columns used: the date is that of the later of the two.
                    DateTime date = !under.HasValue ? overTime : !over.HasValue ? underTime : (underTime > overTime ? underTime : overTime);
                    SetQuantity(calculatedData, q, under, over, date);
                }
                else if (under.HasValue && over.HasValue)
                {
                    // One column only: the value farthest outside the range is kept.
                    bool underIsFarther = (low.Value - under.Value) >= (over.Value - high.Value);
                    SetQuantity(calculatedData, q, underIsFarther ? under : over, null, underIsFarther ? underTime : overTime);
                }
                else
                {
                    SetQuantity(calculatedData, q, under ?? over, null, under.HasValue ? underTime : overTime);
                }
            }
        }

        /// <summary>
        /// True when none of the alarms enabled in the alarm settings has a value in the
        /// calculated data, that is nothing was found or defined for them. With no alarm settings
        /// it is true as well.
        /// </summary>
        public bool AllParametersNotSet(ICalculatedData calculatedData, ISensorAlarm pa)
        {
            if (calculatedData == null || pa == null)
                return true;

            foreach (var q in QuantitiesOf(calculatedData))
            {
                if (!GetBool(pa, q.Name + "AlarmEnabled"))
                    continue;
                if (q.Value.GetValue(calculatedData) != null)
                    return false;
                if (q.Value1 != null && q.Value1.GetValue(calculatedData) != null)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Fills the setup part of the calculated data from the newest loggerline: where the
        /// reading came from, when, and which logger the sensor is connected to. With a connected
        /// logger the page shows a link to it (ShowLinkToRmu). Without a loggerline only the error
        /// text is set.
        /// </summary>
        public void GetSetupData(ILoggerline latestLoggerline, ISensorTagWrapper sensorTagWrapper, ICalculatedData calculatedData)
        {
            if (calculatedData == null)
                return;

            if (latestLoggerline == null)
            {
                calculatedData.SetupText = null;
                calculatedData.SetUpTime = null;
                calculatedData.ShowLinkToRmu = false;
                calculatedData.SetupTextError = "No loggerline received for the sensor";
                return;
            }

            calculatedData.dataSource = latestLoggerline.dataSource;
            calculatedData.DataSourceId = latestLoggerline.DataSourceId;
            calculatedData.UserId = latestLoggerline.UserId;
            calculatedData.SetUpTime = latestLoggerline.ReceivedTime;

            if (sensorTagWrapper is ISensorTagLoggerlineAccess access
                && ConnectedLogger(access, out int loggerId, out Models.ConnectedModuletype connectedModuletype))
            {
                calculatedData.SetupText = $"Connected to {connectedModuletype}, id {loggerId}; latest data from {latestLoggerline.dataSource}";
                calculatedData.ShowLinkToRmu = true;
            }
            else
            {
                calculatedData.SetupText = $"Latest data from {latestLoggerline.dataSource}";
                calculatedData.ShowLinkToRmu = false;
            }
            calculatedData.SetupTextError = null;
        }

        /// <summary>
        /// The wrapper's DetailsForConnectedLogger; the wrappers of sensor types that have no
        /// connected logger (Ga, Re, Earth) throw NotImplementedException there, which counts as none.
        /// </summary>
        private static bool ConnectedLogger(ISensorTagLoggerlineAccess access, out int loggerId, out Models.ConnectedModuletype connectedModuletype)
        {
            try
            {
                return access.DetailsForConnectedLogger(out loggerId, out connectedModuletype);
            }
            catch (NotImplementedException)
            {
                loggerId = 0;
                connectedModuletype = Models.ConnectedModuletype.NotSet;
                return false;
            }
        }
    }
}
