/*
 * Computes chart series and summary values from a list of probe log lines handed in through Set,
 * which must run first because every member reads that stored list. The two period methods filter
 * the list to a time window, drop lines with a nonzero Warning or a missing value, and return
 * parallel lists ordered by ReceivedTime. The thickness method also fits a straight line through
 * its points. GetAverageStartingFrom averages each channel over a trailing window of days that
 * ends at the last line, and turns the thickness trend into a yearly rate. The First and Last
 * properties wrap the list's end elements in presenters.
 */
using DatabaseLibrary.ModelLibrary;
using DatabaseLibrary.Repositories;
using ModelLibrary.DataClasses;
using ModelLibrary.Helpers;
using ModelLibrary.Models;
using ModelLibrary.PocoModels;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DatabaseLibrary.DataClasses
{
    public class DataPresenterHelper
    {
        /// <summary>
        /// Holds the reference passed to Set, not a copy, so later changes to the caller's list
        /// show up in every result; it is null until Set runs.
        /// </summary>
        List<ProbeLogLine> probeLogLines;

        public void Set(List<ProbeLogLine> probeLogLines)
        {
            this.probeLogLines = probeLogLines;
        }

        /// <summary>
        /// Returns the thickness points received in [dtStart, dtStop], both ends inclusive, plus a
        /// fitted straight line sampled at the same times. If either bound is DateTime.MinValue,
        /// all four lists come back empty and the data is not read. On any exception the error is
        /// logged through repos and the two thickness lists are replaced with empty ones.
        /// </summary>
        public void GetThicknessDataFromPeriod(Repository repos, DateTime dtStart, DateTime dtStop, out List<DateTime> thicknessTimeList, out List<double> thicknessList, out List<DateTime> xValCorrSpeedList, out List<double> yValCorrSpeedList)
        {
            // The fit lists are created before the guard and the try so that every return path
            // leaves them assigned, as out parameters require.
            xValCorrSpeedList = new List<DateTime>();
            yValCorrSpeedList = new List<double>();

            if (dtStart == DateTime.MinValue || dtStop == DateTime.MinValue)
            {
                thicknessTimeList = new List<DateTime>();
                thicknessList = new List<double>();
                return;
            }
            try
            {
                List<ProbeLogLine> list = probeLogLines.Where(p => p.ReceivedTime >= dtStart &&
                                                                 p.ReceivedTime <= dtStop &&
                                                                 p.Warning == 0 &&
                                                                 p.Thickness != null)
                                                                    .OrderBy(p => p.ReceivedTime)
                                                                      .ToList();
                thicknessTimeList = list.Select(w => w.ReceivedTime).ToList();
                thicknessList = list.Select(w => (double)w.Thickness.Value).ToList();

                // X is the number of ticks elapsed since dtStart rather than absolute ticks, so a
                // point received exactly at dtStart has x = 0.
                List<SimpleLinearRegression.XY> xylist = new List<SimpleLinearRegression.XY>();
                for (int i = 0; i < thicknessTimeList.Count; i++)
                {
                    xylist.Add(new SimpleLinearRegression.XY((thicknessTimeList[i].Ticks - dtStart.Ticks), thicknessList[i]));
                }
                SimpleLinearRegression.Line(xylist, out double m, out double n);
                // As the evaluation below shows, n is the slope and m the intercept; an infinite
                // slope is replaced by 0 so the fitted series stays finite.
                if (Double.IsNegativeInfinity(n) || Double.IsPositiveInfinity(n))
                {
                    n = 0;
                }
                foreach (var item in thicknessTimeList)
                {
                    xValCorrSpeedList.Add(item);
                    // Evaluated from dtStart, the origin the fit used.
                    yValCorrSpeedList.Add(n * (item.Ticks - dtStart.Ticks) + m);
                }
            }
            catch (Exception e)
            {
                MWebLogger.Log(repos, DateTime.UtcNow, LogSeverity.Error, Helper.System, "Error in GetThicknessDataFromPeriod: " + e);
                thicknessTimeList = new List<DateTime>();
                thicknessList = new List<double>();
            }
        }

        /// <summary>
        /// Uses the same window and filters as the thickness query but reads Edc, returns only the
        /// ordered time and value lists, and fits no line. Exceptions, including a null list before
        /// Set, are logged and give empty lists.
        /// </summary>
        public void GetEdconDataFromPeriod(Repository repos, DateTime dtStart, DateTime dtStop, out List<DateTime> xValEdcon, out List<double> yValEdcon)
        {
            try
            {
                List<ProbeLogLine> list = probeLogLines
                                          .Where(p => p.ReceivedTime >= dtStart &&
                                                      p.ReceivedTime <= dtStop &&
                                                      p.Warning == 0 &&
                                                      p.Edc != null)
                                          .OrderBy(p => p.ReceivedTime)
                                          .ToList();
                xValEdcon = list.Select(w => w.ReceivedTime).ToList();
                yValEdcon = list.Select(w => (double)w.Edc.Value).ToList();
            }
            catch (Exception e)
            {
                MWebLogger.Log(repos, DateTime.UtcNow, LogSeverity.Error, Helper.System, "Error in GetEdconDataFromPeriod: " + e);
                xValEdcon = new List<DateTime>();
                yValEdcon = new List<double>();
            }
        }

        /// <summary>
        /// Returns a presenter whose channels are averages over lines received after lastDate minus
        /// period days, where lastDate is the Date of the last line in list order. Returns null
        /// when the list is empty; an unset list throws here because the Count check is outside any
        /// try. Each channel is averaged only over lines whose own validity flag is set. A channel
        /// with no valid lines keeps whatever the parameterless constructor gave it, and its flag
        /// is not set here.
        /// </summary>
        public ProbeLogLinePresenter GetAverageStartingFrom(int period)
        {
            ProbeLogLinePresenter ausg = new ProbeLogLinePresenter();
            DateTime lastDate, firstDateTime;

            if (probeLogLines.Count > 0)
            {
                if (LastDataLineElement != null)
                {
                    lastDate = LastDataLineElement.Date;
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return null;
            }

            // Example: with period = 30 and a last Date at day 100, the cut-off is day 70. The
            // filter below is strict, so a line received exactly at day 70 is left out.
            firstDateTime = lastDate - TimeSpan.FromDays(period);

            //average calculation

            List<SimpleLinearRegression.XY> xylist = new List<SimpleLinearRegression.XY>();
            // ConvertAll already returns a List, so the as cast always succeeds; this window is
            // built once and reused for every channel below.
            var temppresenter = probeLogLines
                                .Where(p => p.ReceivedTime > firstDateTime)
                                .OrderBy(pp => pp.ReceivedTime)
                                .ToList()
                                .ConvertAll(p => new ProbeLogLinePresenter(p)) as List<ProbeLogLinePresenter>;
            List<ProbeLogLinePresenter> selectedFields =
                temppresenter.Where(p => p.ThicknessIsValid)
                .ToList();
            if (selectedFields.Count > 0)
            {
                ausg.Thickness = selectedFields.Average(q => q.Thickness);
                ausg.ThicknessIsValid = true;
            }
            // Collects the thickness points for the trend fit, with x counted in ticks from the
            // cut-off. It must run before selectedFields is reassigned to the next channel.
            foreach (var tempitem in selectedFields)
            {
                xylist.Add(new SimpleLinearRegression.XY((tempitem.Date.Ticks - firstDateTime.Ticks), tempitem.Thickness));
            }
            selectedFields =
            temppresenter.Where(p => p.UacIsValid)
            .ToList();
            if (selectedFields.Count > 0)
            {
                ausg.Uac = selectedFields.Average(q => q.Uac);
                ausg.UacIsValid = true;
            }
            selectedFields =
            temppresenter.Where(p => p.IacIsValid)
            .ToList();
            if (selectedFields.Count > 0)
            {
                ausg.Iac = selectedFields.Average(q => q.Iac);
                ausg.IacIsValid = true;
            }
            selectedFields =
            temppresenter.Where(p => p.JacIsValid)
            .ToList();
            if (selectedFields.Count > 0)
            {
                ausg.Jac = selectedFields.Average(q => q.Jac);
                ausg.JacIsValid = true;
            }
            selectedFields =
            temppresenter.Where(p => p.RsIsValid)
            .ToList();
            if (selectedFields.Count > 0)
            {
                ausg.Rs = selectedFields.Average(q => q.Rs);
                ausg.RsIsValid = true;
            }
            selectedFields =
            temppresenter.Where(p => p.IdcIsValid)
            .ToList();
            if (selectedFields.Count > 0)
            {
                ausg.Idc = selectedFields.Average(q => q.Idc);
                ausg.IdcIsValid = true;
            }
            selectedFields =
            temppresenter.Where(p => p.JdcIsValid)
            .ToList();
            if (selectedFields.Count > 0)
            {
                ausg.Jdc = selectedFields.Average(q => q.Jdc);
                ausg.JdcIsValid = true;
            }
            selectedFields =
            temppresenter.Where(p => p.EdcIsValid)
            .ToList();
            if (selectedFields.Count > 0)
            {
                ausg.Edc = selectedFields.Average(q => q.Edc);
                ausg.EdcIsValid = true;
            }
            selectedFields =
            temppresenter.Where(p => p.RrIsValid)
            .ToList();
            if (selectedFields.Count > 0)
            {
                ausg.Rr = selectedFields.Average(q => q.Rr);
                ausg.RrIsValid = true;
            }
            selectedFields =
            temppresenter.Where(p => p.RcIsValid)
            .ToList();
            if (selectedFields.Count > 0)
            {
                ausg.Rc = selectedFields.Average(q => q.Rc);
                ausg.RcIsValid = true;
            }
            selectedFields =
            temppresenter.Where(p => p.EirFreeValid)
            .ToList();
            if (selectedFields.Count > 0)
            {
                ausg.EirFree = selectedFields.Average(q => q.EirFree);
                ausg.EirFreeValid = true;
            }
            selectedFields =
            temppresenter.Where(p => p.BatteryIsValid)
            .ToList();
            if (selectedFields.Count > 0)
            {
                ausg.Battery = selectedFields.Average(q => q.Battery);
                ausg.BatteryIsValid = true;
            }
            // At least two points are needed before fitting; with fewer, VcorrIsValid is set false
            // and Vcorr is left as it was.
            if (xylist.Count > 1)
            {
                SimpleLinearRegression.Line(xylist, out double m, out double n);

                if (Double.IsNegativeInfinity(n) || Double.IsPositiveInfinity(n))
                {
                    n = 0;
                }

                // The slope n is thickness change per tick. Multiplying by ticks per day
                // (864,000,000,000) and by 365 gives change per year, and the negation makes
                // thinning positive. Example: n = -1e-12 gives Vcorr = 1e-12 × 315,360,000,000,000
                // = 315.36.
                ausg.Vcorr = -n * TimeSpan.TicksPerDay * 365;
                ausg.VcorrIsValid = true;
            }
            else
            {
                ausg.VcorrIsValid = false;
            }
            return ausg;
        }

        /// <summary>
        /// Wraps the final element in list order, which is the latest reading when the caller's
        /// list is sorted by ReceivedTime; returns null when the list is null or empty.
        /// </summary>
        public ProbeLogLinePresenter LastDataLineElement
        {
            get
            {
                if (probeLogLines != null && probeLogLines.Count > 0)
                {
                    // The result of this query is discarded; two lines may share the maximum time.
                    probeLogLines.Where(p => p.ReceivedTime == probeLogLines.Max(q => q.ReceivedTime)).FirstOrDefault();
                    return new ProbeLogLinePresenter(probeLogLines.Last());
                }
                return null;
            }
        }

        /// <summary>
        /// Works like LastDataLineElement but for the first element in list order, and likewise
        /// returns null for a null or empty list.
        /// </summary>
        public ProbeLogLinePresenter FirstDataLineElement
        {
            get
            {
                if (probeLogLines != null && probeLogLines.Count > 0)
                {
                    // The result is discarded here as well; two lines may share the minimum time.
                    probeLogLines.Where(p => p.ReceivedTime == probeLogLines.Min(q => q.ReceivedTime)).FirstOrDefault();
                    return new ProbeLogLinePresenter(probeLogLines.First());
                }
                return null;
            }
        }
    }
}
