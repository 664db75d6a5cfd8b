/*
 * Holds the ticket rows returned inside a geo analysis report. GeoAnalysisModelReport groups rows
 * of one shared row type into four lists, so that single type carries ticket, van, dealer and
 * key/value fields, and a row in any one list fills only some of them. Both classes are plain data
 * holders populated by deserializing the API response; nothing here computes values.
 */
using System.Collections.Generic;

namespace NORROFEN.Models.Report
{

    /// <summary>
    /// One row type serves all four lists. Fields that a given row does not use stay null, 0 or
    /// false after deserialization.
    /// </summary>
    public class GeoAnalysisTicketModel
    {
        public string TicketIdAlias { get; set; }
        public string AssignTo { get; set; }
        public string CreationTime { get; set; }
        public string Route { get; set; }
        public string VanRegistrationNumber { get; set; }
        public string State { get; set; }
        public string City { get; set; }
        public string CustomerName { get; set; }
        public string CustomerContactNumber { get; set; }
        public string DealerName { get; set; }
        public string DealerContact { get; set; }
        public string VehicleModelTagging { get; set; }
        public string SlaMet { get; set; }
        public string ServiceEnggName { get; set; }
        public string TicketStatusAlias { get; set; }
        public string ServiceEnggContactNumber { get; set; }
        /// <summary>
        /// Coordinates are kept as the strings received; no numeric parsing or range check happens
        /// in this type.
        /// </summary>
        public string DefaultLattitude { get; set; }
        public string DefaultLongitude { get; set; }

        public string VanVanModelNo { get; set; }
        public string VanVanRegisteredAs { get; set; }
        public string OrganizationName { get; set; }
        public int lstType { get; set; }

        public bool oppurLost { get; set; }

        public string Id { get; set; }
        public string Key { get; set; }
        public string KeyName { get; set; }
        public string KeyValue { get; set; }

    }

    /// <summary>
    /// A list is null when the response omits it, so readers must check for null before iterating.
    /// </summary>
    public class GeoAnalysisModelReport
    {
        public List<GeoAnalysisTicketModel> lsEOSVAN { get; set; }
        public List<GeoAnalysisTicketModel> lsDealerDetl { get; set; }
        public List<GeoAnalysisTicketModel> lsOpenTicket { get; set; }
        public List<GeoAnalysisTicketModel> lsCloseTicket { get; set; }
    }
}
