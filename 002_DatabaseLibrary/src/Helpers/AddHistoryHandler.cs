/*
 * Stores a History row for a masterlink socket and, for the warning, error, EWI and message types,
 * copies a shortened version of its description onto the socket's latest-event row. That row is
 * looked up by the id stored on the socket. When it is missing, the row is created and then
 * linked, with a save in between, so the database-assigned id exists before the socket points at
 * it. Description and author text are clipped to fixed lengths just before the history row is
 * added and saved.
 */
using System;
using System.Linq;
using DatabaseLibrary.ModelLibrary.Interfaces;
using ModelLibrary.CalculateDataHandling;
using ModelLibrary.Helpers;
using ModelLibrary.Models;
using static ModelLibrary.Helpers.Helper;

namespace DatabaseLibrary.Helpers
{
    public static class AddHistoryHandler
    {
        /// <summary>
        /// Records a history row and, for warning, error, EWI and message types, copies a shortened
        /// description and the received time onto the socket's latest-event row. Info only stores
        /// the history row. Returns the shortened description (null when the history has none).
        /// </summary>
        public static string AddHistoryAndInfoToStatus(StatusInfoType statusInfoType, IEFDbContext eFDbContext, History history, MasterlinkSocket masterlinkSocket)
        {
            HistoryLatestEvent historyLatestEvent = null;
            // Find is skipped when the socket has no id yet; a stored id that matches no row also
            // falls through to the creation branch below.
            if (masterlinkSocket.HistoryLatestEventId != null)
            {
                historyLatestEvent = eFDbContext.HistoryLatestEvents.Find(masterlinkSocket.HistoryLatestEventId);
            }
            if (historyLatestEvent == null)
            {
                // It must be the first time for this masterlink. Create a new one.
                historyLatestEvent = new HistoryLatestEvent() { MasterlinkSocketId = masterlinkSocket.MasterlinkSocketId };
                 eFDbContext.HistoryLatestEvents.Add(historyLatestEvent);
                 // This save makes the database assign HistoryLatestEventId, which the next step
                 // copies onto the socket.
                 eFDbContext.SaveChanges();

                // Set link to local event.
                masterlinkSocket.HistoryLatestEventId = historyLatestEvent.HistoryLatestEventId;
                eFDbContext.Modified(masterlinkSocket);
                eFDbContext.SaveChanges();
            }
            // ".." is appended even when nothing is cut: a 100-character text becomes its first 60
            // characters plus "..", 62 in all, while "Door open" becomes "Door open..".
            string description = null;
            if (history.Description != null && history.Description.Count() > 60)
            {
                description = history.Description.Substring(0, 60) + "..";
            }
            else if(history.Description != null)
            {
                description = history.Description + "..";
            }

            // There is no default case, so any value not listed here leaves the latest-event row
            // untouched, just as Info does.
            switch (statusInfoType)
            {
                case StatusInfoType.Warning:
                    {
                        historyLatestEvent.HistWarningAdded = description;
                        historyLatestEvent.HistWarningAddedTime = history.ReceivedTime;
                    }
                    break;
                case StatusInfoType.Error:
                    {
                        historyLatestEvent.HistErrorAdded = description;
                        historyLatestEvent.HistErrorAddedTime = history.ReceivedTime;
                    }
                    break;
                case StatusInfoType.Ewi:
                    {
                        historyLatestEvent.EWiCodeAdded = description;
                        historyLatestEvent.EWiCodeAddedTime = history.ReceivedTime;
                    }
                    break;
                case StatusInfoType.Msg:
                    {
                        historyLatestEvent.MsgCodeAdded = description;
                        historyLatestEvent.MsgCodeAddedTime = history.ReceivedTime;
                    }
                    break;
                case StatusInfoType.Info:
                    break;
            }

            // This clipping runs after the short description was taken, so the latest-event text
            // always comes from the unclipped value; 10,001 characters become 9995 plus "..", 9997
            // in all.
            if (history.Description != null && history.Description.Count() > 10000)
            {
                history.Description = history.Description.Substring(0, 9995) + "..";
            }
            // For example, 257 characters become 250 plus "..", 252 in all.
            if (history.WhoHasDoneThis != null && history.WhoHasDoneThis.Count() > 256)
            {
                history.WhoHasDoneThis = history.WhoHasDoneThis.Substring(0, 250) + "..";
            }
            // The caller's History object has already been changed in place by the clipping above.
            eFDbContext.Historys.Add(history);
            eFDbContext.SaveChanges();
            return description;
        }
        
    }
}
