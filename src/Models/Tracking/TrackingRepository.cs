/*
 * Reads device positions for tracking. Two methods run PostgreSQL stored procedures through
 * NpgSqlHelper and map each row into TrackingModel. A third posts to the configured live-tracking
 * REST endpoint and deserializes the JSON body into LiveTrackingModel. The database methods take
 * their connection string from the caller and close the data reader in a finally block, whether
 * mapping succeeds or throws.
 */
using NORROFEN.Models.Tracking;
using Npgsql;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Configuration;
using DBHelper;
using RestSharp;
using Newtonsoft.Json;

namespace NORROFEN.Models.Tracking
{
    public class TrackingRepository : ITracking
    {
        private string _con = string.Empty;
        /// <summary>
        /// Read once, when the class is first used; a missing RestfulApiUrl setting makes ToString
        /// throw there, so the type fails to initialize.
        /// </summary>
        private static string _RestClientUrl = ConfigurationManager.AppSettings["RestfulApiUrl"].ToString();

        public List<TrackingModel> GetDeviceUpdatedLocation(double offsetInMin, int minutes, string gps_ConnString)
        {
            NpgsqlDataReader reader = null;

            try
            {
                List<TrackingModel> LogHistoryModels = new List<TrackingModel>();
                NpgsqlParameter[] parameter = new NpgsqlParameter[1];
                parameter[0] = new NpgsqlParameter("@minutes", minutes);

                // Only @minutes is passed; the row filter lives inside the procedure, and this
                // method maps whatever it returns.
                reader = NpgSqlHelper.ExecuteReader(gps_ConnString, CommandType.StoredProcedure, "sp_GetFFTUpdatedLocation", parameter);

                // Each row's LogTime is moved by offsetInMin, e.g. 330 turns 10:00 into 15:30 and
                // -60 turns it into 09:00.
                while (reader.Read())
                {
                    // Null text columns become empty strings through DBNull.ToString. A null
                    // LogId, IsConnected or LogTime makes its Convert call throw, which ends the
                    // whole read.
                    LogHistoryModels.Add(new TrackingModel
                    {
                        DeviceAlias = reader["DeviceAlias"].ToString(),
                        Latitude = reader["Latitude"].ToString(),
                        Longitude = reader["Longitude"].ToString(),
                        LogId = Convert.ToInt32(reader["LogId"]),
                        IsConnected = Convert.ToBoolean(reader["IsConnected"]),
                        LogTime = Convert.ToDateTime(reader["LogTime"]).AddMinutes(offsetInMin)
                    });
                }

                return LogHistoryModels;
            }
            catch
            {
                // Rethrows the original exception with its message and stack trace.
                throw;
            }
            finally
            {
                // reader is still null when ExecuteReader itself throws, hence the null check
                // before closing.
                if (reader != null && !reader.IsClosed)
                {
                    reader.Close();
                }
            }
        }

        public LiveTrackingModel GetLiveTrackingReport(string Token, int UtcMinutes, string UserId, string state, string city, string dealer)
        {
            try
            {
                LiveTrackingModel objLiveTrackingModel = new LiveTrackingModel();
                var client = new RestClient(_RestClientUrl);

                // The endpoint path comes from the liveTrackingApi setting and is resolved against
                // the base URL.
                var request = new RestRequest(System.Configuration.ConfigurationManager.AppSettings["liveTrackingApi"].ToString(), Method.POST);
                request.AddParameter("Token", Token);
                // UtcMinutes is sent under the parameter name UtcMinute.
                request.AddParameter("UtcMinute", UtcMinutes);
                request.AddParameter("UserId", UserId);

                // The three filters are sent even when null or empty; how they narrow the result
                // is up to the API.
                request.AddParameter("VanStateParam", state);
                request.AddParameter("VanCityParam", city);
                request.AddParameter("DealerNameParam", dealer);

                request.RequestFormat = RestSharp.DataFormat.Json;
                request.AddHeader("content-type", "application/json");
                IRestResponse response = client.Execute(request);
                // A body that is not valid JSON makes DeserializeObject throw, and that exception
                // reaches the caller.
                objLiveTrackingModel =  JsonConvert.DeserializeObject<LiveTrackingModel>(response.Content);

                return objLiveTrackingModel;
            }
            catch(Exception ex)
            {
                throw ex;
            }
        }

        public List<TrackingModel> GetDeviceHistory(DateTime startDate, DateTime toDate, string[] alias, string gps_ConnString)
        {
            NpgsqlDataReader reader = null;

            try
            {
                List<TrackingModel> LogHistoryModels = new List<TrackingModel>();
                TrackingModel oLogHistoryModels = null;
                // The alias list is sent as one comma-joined string, e.g. {"V1","V2"} gives
                // "V1,V2". An empty array gives an empty string and a null array gives a null
                // parameter.
                string strAlias = alias != null ? string.Join(",", alias) : null;

                NpgsqlParameter[] parameter = new NpgsqlParameter[3];
                parameter[0] = new NpgsqlParameter("@minDate", startDate);
                parameter[1] = new NpgsqlParameter("@maxDate", toDate);
                parameter[2] = new NpgsqlParameter("@DeviceAlias", strAlias);

                reader = NpgSqlHelper.ExecuteReader(gps_ConnString, CommandType.StoredProcedure, "sp_GetVehicleHistory", parameter);

                while (reader.Read())
                {
                    oLogHistoryModels = new TrackingModel();
                    oLogHistoryModels.DeviceAlias = reader["DeviceAlias"].ToString();
                    oLogHistoryModels.Latitude = reader["Latitude"].ToString();
                    oLogHistoryModels.Longitude = reader["Longitude"].ToString();
                    oLogHistoryModels.LogId = Convert.ToInt32(reader["LogId"]);
                    // Unlike GetDeviceUpdatedLocation, no offset is applied to LogTime here.
                    oLogHistoryModels.LogTime = Convert.ToDateTime(reader["LogTime"]);
                    // Skips a row at the same coordinates as the device's previous row, so a parked
                    // van shows once; other devices and later visits to the spot are kept.
                    TrackingModel previous = LogHistoryModels.LastOrDefault(s => s.DeviceAlias == oLogHistoryModels.DeviceAlias);
                    // Worked case: for rows A(1,2), A(1,2), B(1,2), A(3,4), A(1,2), only the
                    // second row is dropped and the other four are kept. Coordinates compare as
                    // text, so "1.50" and "1.5" count as different.
                    if (previous == null || previous.Latitude != oLogHistoryModels.Latitude || previous.Longitude != oLogHistoryModels.Longitude)
                    {
                        LogHistoryModels.Add(oLogHistoryModels);
                    }
                }

                return LogHistoryModels;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (reader != null && !reader.IsClosed)
                {
                    reader.Close();
                }
            }
        }
    }
}
