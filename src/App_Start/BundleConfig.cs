/*
 * Registers every script and style bundle the views ask for by virtual path. Each entry maps a
 * path such as ~/bundles/jsManageOwner to a list of files under ~/Scripts or ~/Content.
 * RegisterBundles only adds to the collection it is handed, so it has to run before any view
 * renders these paths. A view's render call must use a path exactly as written here. The last
 * statement turns optimization off, so each bundle is sent as its separate, unminified files
 * rather than one combined response.
 */
using System.Web;
using System.Web.Optimization;

namespace NORROFEN.App_Start
{
    public class BundleConfig
    {
        // For more information on Bundling, visit http://go.microsoft.com/fwlink/?LinkId=254725
        public static void RegisterBundles(BundleCollection bundles)
        {
            // jsLayout is the only bundle here that includes the jQuery core file. jquery-migrate,
            // kendo.all.js and the jQuery plugins listed in the other bundles all expect jQuery to
            // exist already, so a page using them needs this bundle rendered first.
            // kendo.aspnetmvc.js comes after kendo.all.js for the same reason. With optimizations
            // off, its twelve files render as twelve separate script tags.
            bundles.Add(new ScriptBundle("~/bundles/jsLayout").Include(
                      "~/Scripts/kendo/2013.3.1324/jquery.js",//jQuery JS should remain at top of Pulishing order.
                       "~/Scripts/jquery-migrate-1.0.0.js",
                      "~/Scripts/kendo/2013.3.1324/kendo.all.js",
                      "~/Scripts/Shared/masterMenu.js",
                      "~/Scripts/Shared/MESSAGE.js",
                      "~/Scripts/Shared/WCFRESTURL.js",
                      "~/Scripts/Shared/vehicleProductVariantList.js",
                      "~/Scripts/Shared/managerLevelListForEscalation.js",
                       //kendo
                      "~/Scripts/kendo/2013.3.1324/kendo.aspnetmvc.js",
                      "~/Scripts/kendo/kendo.modernizr.custom.js",
                      "~/Scripts/jquery.alerts.js",
                      "~/Scripts/Shared/common.js"
                ));

            // notifications.js also makes up the jsNotifications bundle, so any change to it
            // reaches both bundles.
            bundles.Add(new ScriptBundle("~/bundles/jsMenubar").Include(
                      "~/Scripts/master_menu.js","~/Scripts/Notifications/notifications.js"
                ));

            // jsDashboard, jsDealerDashboard and jsStateDashboard share the same three plugin
            // files and differ only in the page script at the end. Keep the plugins ahead of it.
            bundles.Add(new ScriptBundle("~/bundles/jsDashboard").Include(
                    "~/Scripts/jquery.easing.1.3.js",
                    "~/Scripts/jquery.cycle.all.js",
                    "~/Scripts/gradientTransition.js",
                    "~/Scripts/Home/Dashboard.js"));

            // jquery.mask.js is shared with jsManageOwner and jsTicketAdminstration, so a change
            // to the mask plugin reaches all three bundles.
            bundles.Add(new ScriptBundle("~/bundles/jsManageFleet").Include(
                "~/Scripts/Inventory/ManageFleet.js", 
                "~/Scripts/Inventory/ManageFleet_Detail.js",
                "~/Scripts/Shared/jquery.mask.js"
                ));


            // The jqueryval bundle further down matches these same validation and unobtrusive-ajax
            // files by wildcard.
            bundles.Add(new ScriptBundle("~/bundles/jsManageOwner").Include(
                   "~/Scripts/jquery.validate.js",
                    "~/Scripts/jquery.unobtrusive-ajax.js",
                    "~/Scripts/Inventory/ManageOwner.js",
                    "~/Scripts/Shared/jquery.mask.js"
                ));


            // jsManageReason and jsManageVechile list the same four plugin files and differ only
            // in the page script at the end.
            bundles.Add(new ScriptBundle("~/bundles/jsManageReason").Include(
               "~/Scripts/jquery.validate.js",
               "~/Scripts/jquery.unobtrusive-ajax.js",
              "~/Scripts/jquery.ui.draggable.js",
               "~/Scripts/jquery.alerts.js",
                    "~/Scripts/Inventory/manageReason.js"
                ));

            bundles.Add(new ScriptBundle("~/bundles/jsManageVechile").Include(
               "~/Scripts/jquery.validate.js",
               "~/Scripts/jquery.unobtrusive-ajax.js",
              "~/Scripts/jquery.ui.draggable.js",
               "~/Scripts/jquery.alerts.js",
                    "~/Scripts/Inventory/manageVechile.js"
                ));

            // dropDownData.js is listed before the ticket scripts here, and in the same position
            // in the dealer bundle below.
            bundles.Add(new ScriptBundle("~/bundles/jsTicketAdminstration").Include(
                 "~/Scripts/jquery.validate.js",
                    "~/Scripts/jquery.unobtrusive-ajax.js",
                     "~/Scripts/jquery.alerts.js",
                      "~/Scripts/DropDownData/dropDownData.js",
                    "~/Scripts/Ticket/TicketAdministration.js",
                      "~/Scripts/Ticket/TicketAdministrationReassign.js",
                      "~/Scripts/Ticket/TicketFeedback.js",
                      "~/Scripts/Shared/jquery.mask.js"
                ));

            // This bundle uses the same plugins and dropDownData.js as jsTicketAdminstration. It
            // takes its scripts from the TicketAdministration_Dealer folder and leaves out the
            // mask plugin.
            bundles.Add(new ScriptBundle("~/bundles/jsTicketAdminstrationDealer").Include(
       "~/Scripts/jquery.validate.js",
          "~/Scripts/jquery.unobtrusive-ajax.js",
           "~/Scripts/jquery.alerts.js",
            "~/Scripts/DropDownData/dropDownData.js",
           "~/Scripts/TicketAdministration_Dealer/ticketAdministrationDealer.js",
            "~/Scripts/TicketAdministration_Dealer/DealerTicketAdministration.js",
             "~/Scripts/TicketAdministration_Dealer/TicketAdministrationDealerReassign.js"));

            // ticketAdministrationDealer.js is also in jsTicketAdminstrationDealer, so edits to it
            // reach both bundles. The two map_api files are listed first.
            bundles.Add(new ScriptBundle("~/bundles/jsanalysisReport").Include(
                "~/Scripts/map_api/markerclusterer.js",
                "~/Scripts/map_api/oms.js",
                "~/Scripts/jquery.alerts.js",
                "~/Scripts/TicketAdministration_Dealer/ticketAdministrationDealer.js"));


            // A bundle with one file still has to be registered, because views request it by the
            // bundle path rather than the file path.
            bundles.Add(new ScriptBundle("~/bundles/TicketAdministartion_FullDetails").Include(
                      "~/Scripts/Ticket/TicketAdministartion_FullDetails.js"));


            bundles.Add(new ScriptBundle("~/bundles/TicketAdministartionDealer_FullDetails").Include(
                     "~/Scripts/TicketAdministration_Dealer/TicketAdministartionDealer_FullDetails.js"));

            bundles.Add(new ScriptBundle("~/bundles/jspositioningTool").Include(
            "~/Scripts/Geo/positioningTool.js"));

            bundles.Add(new ScriptBundle("~/bundles/jspositioning").Include(
       "~/Scripts/Geo/positioning.js"));

            // Shares the two map_api files with jsanalysisReport. It also reuses
            // ManageFleet_Detail.js from jsManageFleet, placed after the report script.
            bundles.Add(new ScriptBundle("~/bundles/jsGeoAnalysisReport").Include(
              "~/Scripts/map_api/markerclusterer.js",
                "~/Scripts/map_api/oms.js",
                "~/Scripts/Report/AnlysisReport.js",
                "~/Scripts/Inventory/ManageFleet_Detail.js"
                ));

            // This path starts with ~/closeticket rather than ~/bundles, so views must request it
            // under that prefix.
            bundles.Add(new ScriptBundle("~/closeticket/jsTicketCloseReport").Include(
                "~/Scripts/Report/reportTicketClose.js"));

            // Uses the same ~/closeticket prefix as the close report above.
            bundles.Add(new ScriptBundle("~/closeticket/jsTicketOpenReport").Include(
               "~/Scripts/Report/reportTicketOpen.js"));

            bundles.Add(new ScriptBundle("~/bundles/jsTicketReportFullDetail").Include(
                     "~/Scripts/Report/reportTicketDetails.js"));

            // Lists unobtrusive-ajax before validate, the reverse of the order in jsManageOwner
            // and jsManageReason.
            bundles.Add(new ScriptBundle("~/bundles/jsManageEscalation").Include(
                    "~/Scripts/jquery.unobtrusive-ajax.js",
                    "~/Scripts/jquery.validate.js",
                     "~/Scripts/jquery.ui.draggable.js",
                    "~/Scripts/jquery.alerts.js",
                    "~/Scripts/Ticket/manageEscalation.js" 
                ));

            bundles.Add(new ScriptBundle("~/bundles/jsTagsInput").Include(
          "~/Scripts/jquery.tagsinput.js"));

            // jsManageUserInventory and jsManageDealerInventory carry the same four plugin files
            // and differ only in the inventory script at the end.
            bundles.Add(new ScriptBundle("~/bundles/jsManageUserInventory").Include(
                "~/Scripts/jquery.unobtrusive-ajax.js",
             "~/Scripts/jquery.validate.js",
              "~/Scripts/jquery.ui.draggable.js",
              "~/Scripts/jquery.alerts.js",
              "~/Scripts/Inventory/valretraUserInventory.js"));

            bundles.Add(new ScriptBundle("~/bundles/jsManageDealerInventory").Include(
               "~/Scripts/jquery.unobtrusive-ajax.js",
             "~/Scripts/jquery.validate.js",
              "~/Scripts/jquery.ui.draggable.js",
              "~/Scripts/jquery.alerts.js",
              "~/Scripts/Inventory/dealerUserInventory.js"));

             //Notifications js
                 bundles.Add(new ScriptBundle("~/bundles/jsNotifications").Include(
                "~/Scripts/Notifications/notifications.js"));             

            // Each report bundle from here through jsCustomerReport holds exactly one script from
            // ~/Scripts/Report.
            bundles.Add(new ScriptBundle("~/bundles/jscallFeedbackRating").Include(
                    "~/Scripts/Report/callFeedbackRating.js"));
            bundles.Add(new ScriptBundle("~/bundles/jsdealerWiseCallDetails").Include(
                      "~/Scripts/Report/dealerWiseCallDetails.js"));
            bundles.Add(new ScriptBundle("~/bundles/jseosCallCount").Include(
                     "~/Scripts/Report/eosCallCount.js"));
            bundles.Add(new ScriptBundle("~/bundles/jshdBusLmdContribution").Include(
                     "~/Scripts/Report/hdBusLmdContribution.js"));
            bundles.Add(new ScriptBundle("~/bundles/jstimeslotClosure").Include(
                     "~/Scripts/Report/timeslotClosure.js"));
            bundles.Add(new ScriptBundle("~/bundles/jstollFreeAndOpportunityLoss").Include(
                     "~/Scripts/Report/tollFreeAndOpportunityLoss.js"));
            bundles.Add(new ScriptBundle("~/bundles/jsreasonForClosure").Include(
                     "~/Scripts/Report/reasonForClosure.js"));

            bundles.Add(new ScriptBundle("~/bundles/jsLanbetiaPromise").Include(
                "~/Scripts/Report/lanbetiaPromise.js"));
             bundles.Add(new ScriptBundle("~/bundles/jsCustomerReport").Include(
                "~/Scripts/Report/customerReport.js"));
             

            // The wildcards match every file in ~/Scripts whose name starts with these prefixes.
            // Adding another jquery.validate or jquery.unobtrusive file there pulls it into this
            // bundle without a code change.
            bundles.Add(new ScriptBundle("~/bundles/jqueryval").Include(
                        "~/Scripts/jquery.unobtrusive*",
                        "~/Scripts/jquery.validate*"));
            

            // Use the development version of Modernizr to develop with and learn from. Then, when you're
            // ready for production, use the build tool at http://modernizr.com to pick only the tests you need.
            bundles.Add(new ScriptBundle("~/bundles/modernizr").Include(
                        "~/Scripts/modernizr-*"));

            // Same three plugin files as jsDashboard, followed by the dealer-wise dashboard
            // script.
            bundles.Add(new ScriptBundle("~/bundles/jsDealerDashboard").Include(
                    "~/Scripts/jquery.easing.1.3.js",
                    "~/Scripts/jquery.cycle.all.js",
                    "~/Scripts/gradientTransition.js",
                    "~/Scripts/Home/DealerWiseDashboard.js"));

            bundles.Add(new ScriptBundle("~/bundles/jsStateDashboard").Include(
                    "~/Scripts/jquery.easing.1.3.js",
                    "~/Scripts/jquery.cycle.all.js",
                    "~/Scripts/gradientTransition.js",
                    "~/Scripts/Home/StateDashboard.js"));

            // This is the only style bundle. If optimizations are switched on, the stylesheet is
            // served from ~/bundles/css, and relative url() paths in site.css then resolve against
            // ~/bundles instead of ~/Content.
            bundles.Add(new StyleBundle("~/bundles/css").Include("~/Content/site.css"));

            // Set EnableOptimizations to false for debugging. For more information,
            // visit http://go.microsoft.com/fwlink/?LinkId=301862
            BundleTable.EnableOptimizations = false;
        }
    }
}
