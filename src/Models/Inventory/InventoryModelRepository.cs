/*
 * Wraps calls to the REST API set as RestfulApiUrl. Each public method builds a new RestClient and
 * a POST request whose query string picks the server action, adds the security token and its
 * values as named parameters, and returns the response deserialised into the model type. List
 * members are flattened into indexed keys such as VanList[0].VanId. Any exception is written to
 * the error log under a method tag and thrown again, so callers still see it. The instance fields
 * read the log path through HttpContext.Current, so an instance can only be created while a
 * request is current.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using RestSharp;
using System.Configuration;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using System.Data;
using System.ServiceModel;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using NORROFEN.Models.TicketAdministration_Dealer;

namespace NORROFEN.Models.Inventory
{
	public class InventoryModelRepository
	{
		private LoggingHelper.LoggingUtility objLog = new LoggingHelper.LoggingUtility();
		/// <summary>
		/// This is resolved when the instance is built. With no current request,
		/// HttpContext.Current is null and construction throws NullReferenceException.
		/// </summary>
		string path = HttpContext.Current.Server.MapPath(ConfigurationManager.AppSettings["PathLog"]);
		/// <summary>
		/// The static settings are read once, when the type is first used. A missing key makes
		/// ToString() throw, and the type then fails to initialise for every later use.
		/// </summary>
		private static string _TimeZoneId = ConfigurationManager.AppSettings["TimeZoneId"].ToString();
		private static string _RestClientUrl = ConfigurationManager.AppSettings["RestfulApiUrl"].ToString();
		private static string _securityToken = ConfigurationManager.AppSettings["RESTfulSecurityToken"].ToString();
		string logtf = ConfigurationManager.AppSettings["Log"];
		string errorlogtf = ConfigurationManager.AppSettings["ErrorLog"];

		public List<InventoryModel> GetReasonList()
		{
			try
			{
				var client = new RestClient(_RestClientUrl);
				var request = new RestRequest("Api/global?Type=all", Method.POST);
				request.AddParameter("Token", _securityToken);
				return client.Execute<List<InventoryModel>>(request).Data;
			}
			catch (Exception ex)
			{
				objLog.ErrorLogFile("InventorRepository_GetReasonList", ex.Message, path, errorlogtf);
				throw ex;
			}
		}

		/// <summary>
		/// Sends one reason to be added or updated. An Id of 0 is sent as the text null, and any
		/// other Id as its decimal string, for example 42 as "42".
		/// </summary>
		public InventoryModel AddOrUpdateReason(InventoryModel objInventoryModel)
		{
			try
			{
				var client = new RestClient(_RestClientUrl);
				var request = new RestRequest("Api/Global?UpdateReason=wellenix", Method.POST);
				request.AddParameter("Token", _securityToken);
				request.AddParameter("Id", (objInventoryModel.Id == 0 ? "null" : Convert.ToString(objInventoryModel.Id))); 
				request.AddParameter("ReasonName", objInventoryModel.ReasonName);
				request.AddParameter("ReasonAlias", objInventoryModel.ReasonAlias);
				request.AddParameter("TypeId", objInventoryModel.TypeId);
				request.AddParameter("IsDeleted", objInventoryModel.IsDeleted);
				return client.Execute<InventoryModel>(request).Data;
			}
			catch (Exception ex)
			{
				objLog.ErrorLogFile("InventorRepository_AddOrUpdateReason", ex.Message, path, errorlogtf);
				throw ex;
			}
		}

		/// <summary>
		/// Unlike most calls here, no Token parameter is added.
		/// </summary>
		public List<InventoryModel> GetTypeIdsList()
		{
			try
			{
				var client = new RestClient(_RestClientUrl);
				var request = new RestRequest("Api/Global?Type=dropdown", Method.POST);
				return client.Execute<List<InventoryModel>>(request).Data;
			}
			catch (Exception ex)
			{
				objLog.ErrorLogFile("InventorRepository_GetTypeIdsList", ex.Message, path, errorlogtf);
				throw ex;
			}
		}

		public List<OrganizationChart> OrganizationChart()
		{
			try
			{
				var client = new RestClient(_RestClientUrl);
				// This call also adds no Token parameter.
				var request = new RestRequest("Api/Global?Global=sd&Organization=sds", Method.POST);
				return client.Execute<List<OrganizationChart>>(request).Data;
			}
			catch (Exception ex)
			{
				// Failures are logged with the tag InventorRepository_AddOrUpdateReason, the same
				// tag AddOrUpdateReason uses, so log entries from the two share it.
				objLog.ErrorLogFile("InventorRepository_AddOrUpdateReason", ex.Message, path, errorlogtf);
				throw ex;
			}
		}

		/// <summary>
		/// Sends the user name, state and city exactly as given, null included, and returns the
		/// deserialised dealer list.
		/// </summary>
		public List<ManageFleet> GetDealerList(string sUserName, string sStateName, string sCityName)
		{
			try
			{
				var client = new RestClient(_RestClientUrl);
				var request = new RestRequest("Api/Global?dealer=&dealer1=&dealer2=&dealer3=", Method.POST);
				request.AddParameter("Token", _securityToken);
				request.AddParameter("UserId", sUserName);
				request.AddParameter("DealerStateParam", sStateName);
				request.AddParameter("DealerCityParam", sCityName);
				return client.Execute<List<ManageFleet>>(request).Data;
			}
			catch (Exception ex)
			{
				objLog.ErrorLogFile("InventorRepository_GetDealerList", ex.Message, path, errorlogtf);
				throw ex;
			}
		}

		public ManageFleet GetDealerCompleteDetail(string sDealerId)
		{
			try
			{
				var client = new RestClient(_RestClientUrl);
				var request = new RestRequest("Api/dealer?DealerDetail=get", Method.POST);
				request.AddParameter("Token", _securityToken);
				request.AddParameter("DealerId", sDealerId);
				return client.Execute<ManageFleet>(request).Data;
			}
			catch (Exception ex)
			{
				objLog.ErrorLogFile("InventorRepository_GetDealerCompleteDetail", ex.Message, path, errorlogtf);
				throw ex;
			}
		}

		public ManageFleet ReleaseIMEI(string IMEI)
		{
			try
			{
				var client = new RestClient(_RestClientUrl);
				// The IMEI goes into the query string, concatenated as given, and also into the
				// IMEI parameter below. The other query pairs are fixed text.
				var request = new RestRequest("Api/Global?IMEI="+ IMEI + "&ReleaseIMEI1=I1&ReleaseIMEI2=I2&ReleaseIMEI3=4&ReleaseIMEI4=5&ReleaseIMEI5=65&ReleaseIMEI6=78&ReleaseIMEI7=kk", Method.POST);
				request.AddParameter("Token", _securityToken);
				request.AddParameter("IMEI", IMEI);
				return client.Execute<ManageFleet>(request).Data;
			}
			catch (Exception ex)
			{
				objLog.ErrorLogFile("ReleaseIMEI", ex.Message, path, errorlogtf);
				throw ex;
			}
		}

		/// <summary>
		/// One call handles both cases: a non-null DealerId selects the update action and Operation
		/// Update, and null selects insert. The dealer id parameter itself is taken from
		/// NewDealerId, not DealerId.
		/// </summary>
		public ManageFleet SaveDealerDetail(ManageFleet objManageFleet)
		{
			try
			{
				// Index for the flattened VanList[i] keys, counted from 0; two vans give
				// VanList[0].* and VanList[1].*.
				int i = 0;
				var client = new RestClient(_RestClientUrl);
				var request = new RestRequest((objManageFleet.DealerId != null) ? "Api/dealer?DealerDetail=update" : "Api/dealer?DealerDetail=insert", Method.POST);
				request.AddParameter("Token", _securityToken);
				request.AddParameter("DealerId", objManageFleet.NewDealerId);
				request.AddParameter("Operation", objManageFleet.DealerId != null ? "Update" : "Insert");
				request.AddParameter("DealerOrganizationId", objManageFleet.DealerOrganizationId);
				request.AddParameter("DealerState", objManageFleet.DealerState);
				request.AddParameter("DealerCity", objManageFleet.DealerCity);
				request.AddParameter("DealerDealerName", objManageFleet.DealerDealerName);
				request.AddParameter("DealerContactNo", objManageFleet.DealerContactNo);
				request.AddParameter("DealerDealerDefaultLattitude", objManageFleet.DealerDealerDefaultLattitude);
				request.AddParameter("DealerDealerDefaultLongitude", objManageFleet.DealerDealerDefaultLongitude);
				request.AddParameter("IsDeleted", objManageFleet.IsDeleted);
				// With no van list, the dealer is sent without any VanList keys.
				if (objManageFleet.VanList != null)
				{
					foreach (VanList objVan in objManageFleet.VanList)
					{
						// Every van carries the parent's DealerId, which is null on insert.
						request.AddParameter("VanList[" + i + "].DealerId", objManageFleet.DealerId);
						request.AddParameter("VanList[" + i + "].VanId", objVan.VanId);
						request.AddParameter("VanList[" + i + "].VanAlias", objVan.VanAlias);
						request.AddParameter("VanList[" + i + "].VanDefaultLatitude", objVan.VanDefaultLatitude);
						request.AddParameter("VanList[" + i + "].VanDefaultLongitude", objVan.VanDefaultLongitude);
						request.AddParameter("VanList[" + i + "].VanModelName", objVan.VanModelName);
						request.AddParameter("VanList[" + i + "].VanRegistrationNo", objVan.VanRegistrationNo);
						request.AddParameter("VanList[" + i + "].VanCity", objVan.VanCity);
						request.AddParameter("VanList[" + i + "].VanState", objVan.VanState);
						request.AddParameter("VanList[" + i + "].ServiceEngineerAlias", objVan.ServiceEngineerAlias);
						request.AddParameter("VanList[" + i + "].ServiceEngineerName", objVan.ServiceEngineerName);
						request.AddParameter("VanList[" + i + "].ServiceEngineerContactNumber", objVan.ServiceEngineerContactNumber);
						request.AddParameter("VanList[" + i + "].IsDeletedVan", objVan.IsDeletedVan);
						request.AddParameter("VanList[" + i + "].IsVanRelease", objVan.IsVanRelease);
						// IsDeletedServiceEngg is filled from the van's IsDeletedVan value.
						request.AddParameter("VanList[" + i + "].IsDeletedServiceEngg", objVan.IsDeletedVan);
						request.AddParameter("VanList[" + i + "].ServiceEngineerId", objVan.ServiceEngineerId);
						request.AddParameter("VanList[" + i + "].VanIsVisitedInterState", objVan.VanIsVisitedInterState);
						request.AddParameter("VanList[" + i + "].ServiceEngineerApplicationLicenseKey", objVan.ServiceEngineerApplicationLicenseKey);
						// Each van gets the same configured value here, read from app settings
						// rather than from the van.
						request.AddParameter("VanList[" + i + "].ServiceEngineerMobileApplicationBlocked", Convert.ToString(ConfigurationManager.AppSettings["ServiceEngineerMobileApplicationBlocked"]));
						i++;
					}
				}
				return client.Execute<ManageFleet>(request).Data;
			}
			catch (Exception ex)
			{
				objLog.ErrorLogFile("InventorRepository_SaveDealerDetail", ex.Message, path, errorlogtf);
				throw ex;
			}
		}


		public ManageFleet CheckDealerContactNoAndVanRegistrationNo(string sDealerDetail, string sDealerContactNo)
		{
			try
			{
				var client = new RestClient(_RestClientUrl);
				// sDealerDetail becomes the DealerDetail query value, choosing the action just as
				// get, update and insert do above. Only the token and contact number go with it.
				var request = new RestRequest("Api/dealer?DealerDetail=" + sDealerDetail, Method.POST);
				request.AddParameter("Token", _securityToken);
				request.AddParameter("DealerContactNo", sDealerContactNo);
				return client.Execute<ManageFleet>(request).Data;
			}
			catch (Exception ex)
			{
				objLog.ErrorLogFile("InventorRepository_CheckDealerContactNoAndVanRegistrationNo", ex.Message, path, errorlogtf);
				throw ex;
			}
		}

		public DealerOutputModel CheckDealerScode(string sDealerCode) 
		{
			try
			{
				var client = new RestClient(_RestClientUrl);
				var request = new RestRequest("/Api/Dealer?Dealer=abc&DealerExistOrNot=asa", Method.POST);
				request.AddParameter("Token", _securityToken);
				request.AddParameter("DealerCode", sDealerCode);
				return client.Execute<DealerOutputModel>(request).Data;
			}
			catch (Exception ex)
			{
				objLog.ErrorLogFile("InventorRepository_CheckDealerScode", ex.Message, path, errorlogtf);
				throw ex;
			}
		}

		/// <summary>
		/// Limit and Offset are sent as given, the offset under the key OffeSet. Renaming that key
		/// changes what the request carries.
		/// </summary>
		public List<ManageOwner> GetOwnerList(string state, string FilterVal, int limit, int Offset)
		{
			try
			{
				var client = new RestClient(_RestClientUrl);
				var request = new RestRequest("Api/Customer?owner=hh", Method.POST);
				request.AddParameter("Token", _securityToken);
				request.AddParameter("CustomerState", state);
				request.AddParameter("Value", FilterVal);
				request.AddParameter("Limit", limit);
				request.AddParameter("OffeSet", Offset);
				return client.Execute<List<ManageOwner>>(request).Data;
			}
			catch (Exception ex)
			{
				objLog.ErrorLogFile("GetOwnerList", ex.Message, path, errorlogtf);
				throw ex;
			}
		}

		public List<ManageOwner> GetOwnerDetails(string sCustId)
		{
			try
			{
				// Session["UtcMinute"] must have been set earlier in the session. Without it
				// ToString() throws NullReferenceException, which is logged and rethrown.
				string UtcMinute = HttpContext.Current.Session["UtcMinute"].ToString();
				var client = new RestClient(_RestClientUrl);
				var request = new RestRequest("Api/Customer?owner=", Method.POST);
				request.AddParameter("Token", _securityToken);
				request.AddParameter("CustomerId", sCustId);
				request.AddParameter("UtcMinute", UtcMinute);
				return client.Execute<List<ManageOwner>>(request).Data;
			}
			catch (Exception ex)
			{
				objLog.ErrorLogFile("GetOwnerDetails", ex.Message, path, errorlogtf);
				throw ex;
			}
		}

		/// <summary>
		/// Sends only the id and a type value; the result comes back as a single ManageOwner.
		/// </summary>
		public ManageOwner CheckDupOwnerContactNoVechRegNoAndVechChasisNo(string CustomerId, string type)
		{
			try
			{
				var client = new RestClient(_RestClientUrl);
				var request = new RestRequest("Api/Customer?owner=&type=", Method.POST);
				request.AddParameter("Token", _securityToken);
				request.AddParameter("CustomerId", CustomerId);
				request.AddParameter("Type", type);
				return client.Execute<ManageOwner>(request).Data;
			}
			catch (Exception ex)
			{
				objLog.ErrorLogFile("InventorRepository_CheckDupOwnerContactNoVechRegNoAndVechChasisNo", ex.Message, path, errorlogtf);
				throw ex;
			}
		}

		/// <summary>
		/// Owner fields go under OwnerModel.* with InIsOwner true. Each entry of plsVechileList
		/// goes under CustomerList[i].* with InIsOwner false, indexed from 0. A null CustomerId is
		/// sent as an empty string at both levels.
		/// </summary>
		public ManageOwner SaveOwnerDetail(ManageOwner objManageOwner)
		{
			int i = 0;
			try
			{
				var client = new RestClient(_RestClientUrl);
				var request = new RestRequest("Api/Customer?customer=sds&owner=&vehicle=", Method.POST);
				request.AddParameter("Token", _securityToken);
				request.AddParameter("OwnerModel.CustomerCustomerName", objManageOwner.CustomerCustomerName);
				request.AddParameter("OwnerModel.CustomerMobileNumber1", objManageOwner.CustomerMobileNumber1);
				request.AddParameter("OwnerModel.CustomerAddress", objManageOwner.CustomerAddress);
				request.AddParameter("OwnerModel.CustomerEmailId", objManageOwner.CustomerEmailId);
				request.AddParameter("OwnerModel.CustomerCity", objManageOwner.CustomerCity);
				request.AddParameter("OwnerModel.CustomerState", objManageOwner.CustomerState);
				request.AddParameter("OwnerModel.InIsOwner", true);
				request.AddParameter("OwnerModel.CustomerId", objManageOwner.CustomerId == null ? "" : objManageOwner.CustomerId);
				request.AddParameter("OwnerModel.IsDeleted", objManageOwner.IsDeleted);
				request.AddParameter("OwnerModel.InstallationDate", objManageOwner.VehicleInstallationDate);
				request.AddParameter("OwnerModel.IsKamUser", objManageOwner.IsKamUser);

				// Unlike SaveDealerDetail, the list is not checked first: a null plsVechileList
				// throws NullReferenceException, which is logged and rethrown.
				foreach (ManageOwner objVehicle in objManageOwner.plsVechileList)
				{
					request.AddParameter("CustomerList[" + i + "].CustomerId", objVehicle.CustomerId == null ? "" : objVehicle.CustomerId);
					request.AddParameter("CustomerList[" + i + "].CustomerCustomerName", objVehicle.CustomerCustomerName);
					request.AddParameter("CustomerList[" + i + "].CustomerMobileNumber1", objVehicle.CustomerMobileNumber1);
					request.AddParameter("CustomerList[" + i + "].CustomerEmailId", objVehicle.CustomerEmailId);
					request.AddParameter("CustomerList[" + i + "].CustomerCity", objVehicle.CustomerCity);
					request.AddParameter("CustomerList[" + i + "].CustomerState", objVehicle.CustomerState);
					request.AddParameter("CustomerList[" + i + "].CustomerAddress", objVehicle.CustomerAddress);
					request.AddParameter("CustomerList[" + i + "].VehicleRegistrationNumber", objVehicle.VehicleRegistrationNumber);
					request.AddParameter("CustomerList[" + i + "].VehicleNumberPlate", objVehicle.VehicleNumberPlate);
					request.AddParameter("CustomerList[" + i + "].VehicleModelNumber", objVehicle.VehicleModelNumber);
					request.AddParameter("CustomerList[" + i + "].InIsOwner", false);
					request.AddParameter("CustomerList[" + i + "].VehicleType", objVehicle.VehicleType);
					request.AddParameter("CustomerList[" + i + "].VehicleId", objVehicle.VehicleId);
					request.AddParameter("CustomerList[" + i + "].CustomerVehicleModelTagging", objVehicle.CustomerVehicleModelTagging);
					request.AddParameter("CustomerList[" + i + "].IsDeleted", objVehicle.IsDeleted);
					request.AddParameter("CustomerList[" + i + "].IsDealetedVehicle", objVehicle.IsDealetedVehicle);
					request.AddParameter("CustomerList[" + i + "].InstallationDate", objVehicle.VehicleInstallationDate);
					request.AddParameter("CustomerList[" + i + "].IsKamUser", objVehicle.IsKamUser);
					i++;
				}
				return client.Execute<ManageOwner>(request).Data;
			}
			catch (Exception ex)
			{
				// This is logged under the tag InventorRepository_SaveDealerDetail, which
				// SaveDealerDetail also uses.
				objLog.ErrorLogFile("InventorRepository_SaveDealerDetail", ex.Message, path, errorlogtf);
				throw ex;
			}
		}

		/// <summary>
		/// Makes no REST call of its own: it delegates to TicketAdministration_DealerRepository and
		/// only adds logging under GetVehicleModelList.
		/// </summary>
		public List<VehicleModelModel> GetVehicleModelList()
		{
			try
			{
				TicketAdministration_Dealer.TicketAdministration_DealerRepository ObjTktRepository = new TicketAdministration_Dealer.TicketAdministration_DealerRepository();
				return ObjTktRepository.GetVehicleModelList();
			}
			catch (Exception ex)
			{
				objLog.ErrorLogFile("GetVehicleModelList", ex.Message, path, errorlogtf);
				throw ex;
			}
		}

		public VehicleModelModel AddOrUpdateVechicleModel(VehicleModelModel objVehicleModel)
		{
			try
			{
				var client = new RestClient(_RestClientUrl);
				var request = new RestRequest("Api/Global/?Global=tt&VehicleType=", Method.POST);
				request.AddParameter("Token", _securityToken);
				// When VehicleTypeId is null, the type name is sent in its place, so that
				// parameter is null only when both values are.
				request.AddParameter("VehicleTypeId", (objVehicleModel.VehicleTypeId == null) ? objVehicleModel.VehicleTypeName : objVehicleModel.VehicleTypeId);
				request.AddParameter("VehicleTypeName", objVehicleModel.VehicleTypeName);
				request.AddParameter("VehicleTypeTagging", objVehicleModel.VehicleTypeTagging);
				request.AddParameter("IsDeleted", objVehicleModel.IsDeleted);
				// Operation comes from the caller's model, whereas SaveDealerDetail derives it
				// from DealerId.
				request.AddParameter("Operation", objVehicleModel.Operation);
				request.AddParameter("udanVehicleProductId", objVehicleModel.udanVehicleProductId);
				request.AddParameter("udanVehicleProductName", objVehicleModel.udanVehicleProductName);
				return client.Execute<VehicleModelModel>(request).Data;
			}
			catch (Exception ex)
			{
				objLog.ErrorLogFile("AddOrUpdateVechicleModel", ex.Message, path, errorlogtf);
				throw ex;
			}
		}

		/// <summary>
		/// Sends only the token and the van contact number, and returns the reply as a ManageFleet.
		/// </summary>
		public ManageFleet CheckVanContactNo(string sVanContactNo)
		{
			try
			{
				var client = new RestClient(_RestClientUrl);
				var request = new RestRequest("Api/dealer?UserType=van&UserType2=", Method.POST);
				request.AddParameter("Token", _securityToken);
				request.AddParameter("VanContactNo", sVanContactNo);
				return client.Execute<ManageFleet>(request).Data;
			}
			catch (Exception ex)
			{
				objLog.ErrorLogFile("InventorRepository_CheckVanContactNo", ex.Message, path, errorlogtf);
				throw ex;
			}
		}

	}
}
