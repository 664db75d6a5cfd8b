/*
 * Fetches the lookup lists that fill drop-downs (languages, toll-free sources, warranty types,
 * lost-opportunity and closed-ticket reasons, delayed reasons, dealer reasons and repair cost
 * ranges) from a REST service configured in app settings. Each public method follows one pattern:
 * it creates a RestSharp client on the base URL, calls Api/Global with a query string that picks
 * the list, deserializes the JSON body into a typed list and returns it. On an exception the
 * message goes to the error log file under a method label, and the exception is thrown again to
 * the caller. Service settings are read once into static fields, while log settings are read for
 * each instance.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Web;
using LoggingHelper;
using RestSharp;

namespace NORROFEN.Models.DropDownData
{
    /// <summary>
    /// Language entry as returned by the service; its properties are filled by name from the
    /// response.
    /// </summary>
    public class LanguageModel
    {
        public int Id { get; set; }
        public string LanguageName { get; set; }
        public string LanguageAlias { get; set; }
    }

    /// <summary>
    /// Source For Toll Free No Type 
    /// </summary>
    public class TollFreeSourceModel
    {
        /// <summary>
        /// This class has the same five fields as the warranty, lost-reason and closed-ticket
        /// models, and GetReasonForDealerTicket also reads its list into this type.
        /// </summary>
        public int Id { get; set; }
        public string ReasonName { get; set; }
        public string ReasonAlias { get; set; }
        public string TypeId { get; set; }
        public string TypeAlias { get; set; }
    }
    /// <summary>
    /// Warrenty and AMC Type
    /// </summary>
    public class WarrentyModel
    {
        public int Id { get; set; }
        public string ReasonName { get; set; }
        public string ReasonAlias { get; set; }
        public string TypeId { get; set; }
        public string TypeAlias { get; set; }
    }
    /// <summary>
    /// Opps Lost Reason Model
    /// </summary>
    public class OpportunityLostReasonsModel
    {
        /// <summary>
        /// GetAllDelayedReasonMorethan24Hrs also reads into this type, because its response has the
        /// same fields.
        /// </summary>
        public int Id { get; set; }
        public string ReasonName { get; set; }
        public string ReasonAlias { get; set; }
        public string TypeId { get; set; }
        public string TypeAlias { get; set; }
    }

    /// <summary>
    /// Closed-ticket reason entry filled by GetTicketClosedReason, with the same fields as the
    /// other reason lists.
    /// </summary>
    public class TicketClosedReason
    {
        public int Id { get; set; }
        public string ReasonName { get; set; }
        public string ReasonAlias { get; set; }
        public string TypeId { get; set; }
        public string TypeAlias { get; set; }
    }

    /// <summary>
    /// Cost-range entry for GetEstimatedRepairCostList. Id is nullable, so a missing id
    /// deserializes as null instead of zero.
    /// </summary>
    public class EstimateCostModel
    {
        public int? Id { get; set; }
        public string CostRange { get; set; }
        public string Token { get; set; }
        public string Message { get; set; }
    }


    /// <summary>
    /// DropDownDataRepository
    /// </summary>
    public class DropDownDataRepository
    {
        #region Log
        /// <summary>
        /// Logging helper used by every catch block below. path is the physical log folder mapped
        /// from the PathLog setting, and errorlogtf is passed along with each error.
        /// </summary>
        LoggingUtility objLog = new LoggingUtility();
        /// <summary>
        /// This is evaluated at construction through HttpContext.Current, so the repository can
        /// only be created while a web request is in progress; outside one, Current is null and
        /// construction throws.
        /// </summary>
        private string path = (HttpContext.Current.Server.MapPath(ConfigurationManager.AppSettings["PathLog"]));
        private string logtf = ConfigurationManager.AppSettings["Log"];
        private string errorlogtf = ConfigurationManager.AppSettings["ErrorLog"];
        #endregion

        #region Web API Configurations
        /// <summary>
        /// Static fields are read once, when the type is first used. ToString on a missing key
        /// throws NullReferenceException, which surfaces as a TypeInitializationException and
        /// leaves the type unusable for the rest of the application domain.
        /// </summary>
        private static string _appName = ConfigurationManager.AppSettings["ApplicationName"].ToString();
        private static string _securityToken = ConfigurationManager.AppSettings["RESTfulSecurityToken"].ToString();
        private string _timeOffSetMinutes = null;
        private string _LoginUserId = null;
        private string _LoginUserName = null;
        private static string _TimeZoneId = ConfigurationManager.AppSettings["TimeZoneId"].ToString();
        /// <summary>
        /// Base address for every RestClient built below; the resource path in each request is
        /// appended to it.
        /// </summary>
        private static string _RestClientUrl = ConfigurationManager.AppSettings["RestfulApiUrl"].ToString();
        #endregion

        #region Get Language List
        /// <summary>
        /// Get list of Language
        /// </summary>
        /// <returns></returns>
        public List<LanguageModel> GetLanguagesList()
        {
            try
            {
                // A new client is built for each call, and nothing is kept between calls.
                var client = new RestClient(_RestClientUrl);

                // Unlike the other list calls, this one selects its list by the Language query key
                // and also sends an Id parameter.
                var request = new RestRequest("Api/Global?Language=dssd", Method.POST);

                request.AddParameter("Id", "");
                // Only Data is returned; the status code and error fields of the response are not
                // read here.
                var data = client.Execute<List<LanguageModel>>(request).Data;
                return data;
            }
            catch (Exception ex)
            {
                // Only the exception message is logged, under a method label; the exception is
                // then thrown again so callers still see the failure.
                objLog.ErrorLogFile("DropDownDataRepository_GetLanguagesList", ex.Message, path, errorlogtf);
                throw ex;
            }
        }
        #endregion

        #region Get Source List Of Toll Free No.
        /// <summary>
        /// Get Source List Of Toll Free No.
        /// </summary>
        /// <returns></returns>
        public List<TollFreeSourceModel> GetSourceListOfTollFreeNo()
        {
            try
            {
                var client = new RestClient(_RestClientUrl);

                // The Type query value picks which list Api/Global returns; the methods below
                // differ mainly in that value and in the model type they read into.
                var request = new RestRequest("Api/Global?Type=TollFree", Method.POST);
                var data = client.Execute<List<TollFreeSourceModel>>(request).Data;
                return data;
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("DropDownDataRepository_GetSourceListOfTollFreeNo", ex.Message, path, errorlogtf);
                throw ex;
            }
        }
        #endregion

        #region Warrenty and AMC Type list
        /// <summary>
        /// Get Warrenty and AMC Type list
        /// </summary>
        /// <returns></returns>
        public List<WarrentyModel> GetWarrentyAmcList()
        {
            try
            {
                var client = new RestClient(_RestClientUrl);

                var request = new RestRequest("Api/Global?Type=warranty", Method.POST);
                var data = client.Execute<List<WarrentyModel>>(request).Data;
                return data;
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("DropDownDataRepository_GetWarrentyAmcList", ex.Message, path, errorlogtf);
                throw ex;
            }
        }
        #endregion

        #region Opps Lost Reason List
        /// <summary>
        /// Get Opps Lost Reason List
        /// </summary>
        /// <returns></returns>
        public List<OpportunityLostReasonsModel> GetOpprtunityLostReasonsList()
        {
            try
            {
                var client = new RestClient(_RestClientUrl);

                var request = new RestRequest("Api/Global?Type=OpportunityLost", Method.POST);
                var data = client.Execute<List<OpportunityLostReasonsModel>>(request).Data;
                return data;
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("DropDownDataRepository_GetOpprtunityLostReasonsList", ex.Message, path, errorlogtf);
                throw ex;
            }
        }
        #endregion

        public List<TicketClosedReason> GetTicketClosedReason()
        {
            try
            {
                var client = new RestClient(_RestClientUrl);

                var request = new RestRequest("Api/Global?Type=ClosedTicketReason", Method.POST);
                var data = client.Execute<List<TicketClosedReason>>(request).Data;
                return data;
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("DropDownDataRepository_GetOpprtunityLostReasonsList", ex.Message, path, errorlogtf);
                throw ex;
            }
        }

        public List<OpportunityLostReasonsModel> GetAllDelayedReasonMorethan24Hrs()
        {
            try
            {
                var client = new RestClient(_RestClientUrl);

                // The delayed-reason list is read into the lost-reason model type because both
                // responses carry the same fields.
                var request = new RestRequest("Api/Global?Type=delayedreasonmorethan24hrs", Method.POST);
                var data = client.Execute<List<OpportunityLostReasonsModel>>(request).Data;
                return data;
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("DropDownDataRepository_GetAllDelayedReasonMorethan24Hrs", ex.Message, path, errorlogtf);
                throw ex;
            }
        }

        public List<TollFreeSourceModel> GetReasonForDealerTicket()
        {
            try
            {
                var client = new RestClient(_RestClientUrl);

                var request = new RestRequest("Api/Global?Type=Reasonfordealer", Method.POST);
                // Dealer-ticket reasons are read into the toll-free source type, which has the
                // same fields.
                var data = client.Execute<List<TollFreeSourceModel>>(request).Data;
                return data;
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("DropDownDataRepository_GetSourceListOfTollFreeNo", ex.Message, path, errorlogtf);
                throw ex;
            }
        }

        public List<EstimateCostModel> GetEstimatedRepairCostList()
        {
            try
            {
                var client = new RestClient(_RestClientUrl);
                // Only this call uses GET, and it sends two query values instead of a Type key;
                // the cost ranges are read into EstimateCostModel.
                var request = new RestRequest("Api/Global?EstimateCost=e&EstimateCost1=e1", Method.GET);
                var data = client.Execute<List<EstimateCostModel>>(request).Data;
                return data;
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("DropDownDataRepository_GetEstimatedRepairCostList", ex.Message, path, errorlogtf);
                throw ex;
            }
        }
    }
}
