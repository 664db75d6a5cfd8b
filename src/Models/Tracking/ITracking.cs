/*
 * Declares two tracking queries that return TrackingModel lists; each takes the connection string
 * as its last argument.
 */
using System;
using System.Collections.Generic;

namespace NORROFEN.Models.Tracking
{
    internal interface ITracking
    {
        List<TrackingModel> GetDeviceUpdatedLocation(double offsetInMin, int minutes, string gps_ConnString);
        List<TrackingModel> GetDeviceHistory(DateTime startDate, DateTime toDate, string[] alias, string gps_ConnString);
    }
}
