/*
 * Shapes for device tracking data. TrackingModel is filled from database rows by the tracking
 * repository. LiveTrackingModel, with its ListUser and ListTracking entries, is what the
 * live-tracking API's JSON body is deserialized into. Most live-tracking members are dynamic, so
 * each takes whatever value the JSON deserializer gives an untyped member instead of failing on an
 * unexpected type.
 */
namespace NORROFEN.Models.Tracking
{
    #region TrackingModel

    public class TrackingModel
    {
        public int  LogId { get; set; }
        public string DeviceAlias { get; set; }
        /// <summary>
        /// Coordinates stay as text, so GetDeviceHistory compares them as strings when it skips
        /// repeated positions.
        /// </summary>
        public string Latitude { get; set; }
        public string Longitude { get; set; }
        /// <summary>
        /// Set from the database row; GetDeviceUpdatedLocation shifts it by the caller's offset in
        /// minutes, while GetDeviceHistory leaves it as stored.
        /// </summary>
        public System.DateTime LogTime { get; set; }
        public bool IsConnected { get; set; }
    }

    public class ListTracking
    {
        public dynamic LogId { get; set; }

        public dynamic DeviceAlias { get; set; }

        public dynamic Latitude { get; set; }

        public dynamic Longitude { get; set; }

        public dynamic LogTime { get; set; }

        public dynamic Token { get; set; }

        public dynamic IsConnected { get; set; }

        public dynamic Xcordinate { get; set; }

        public dynamic Ycordinate { get; set; }

        public dynamic Zcordinate { get; set; }

        public dynamic CreationTime { get; set; }

        public dynamic BatteryStatus { get; set; }

        public dynamic GpsStatus { get; set; }

        public dynamic IsCharging { get; set; }

        public dynamic status { get; set; }

        public dynamic Message { get; set; }

        public dynamic BulkTrackngDetail { get; set; }

        public dynamic DeviceStatus { get; set; }

    }

    public class LiveTrackingModel
    {
        public dynamic status { get; set; }

        public dynamic Message { get; set; }
        public System.Collections.Generic.List<ListUser> ListUsers { get; set; }

        public System.Collections.Generic.List<ListTracking> ListTracking { get; set; }

    }


    public class ListUser
    {
        public dynamic ServiceEngineerDeviceAlias { get; set; }

        public dynamic EOSteam { get; set; }

        public dynamic OrganizationName { get; set; }

        public dynamic ServiceEngineerContactNumber { get; set; }

        public dynamic VanRegistrationNumber { get; set; }

        public dynamic DealerDealerName { get; set; }

        public dynamic ServiceEngineerName { get; set; }

        public dynamic DealerState { get; set; }

        public dynamic DealerCity { get; set; }

        public dynamic Message { get; set; }

        public dynamic BatteryStatus { get; set; }

        /// <summary>
        /// Both working-hour fields start as empty strings, so an unset pair makes
        /// van_working_hours read " to ".
        /// </summary>
        private string _van_start_working_hours = "";
        public string van_start_working_hours
        {
            get
            {
                return _van_start_working_hours;
            }
            set
            {
                _van_start_working_hours = value;
            }
        }

        private string _van_end_working_hours = "";
        public string van_end_working_hours
        {
            get
            {
                return _van_end_working_hours;
            }
            set
            {
                _van_end_working_hours = value;
            }
        }

        /// <summary>
        /// Read-only join of the two backing fields, e.g. "09:00" and "18:00" give "09:00 to
        /// 18:00"; a null assigned to either side is joined as empty text.
        /// </summary>
        public string van_working_hours
        {
            get
            {
                return _van_start_working_hours + " to " + _van_end_working_hours;
            }
        }
        public dynamic IsConnected { get; set; }

    }


    #endregion TrackingModel
}
