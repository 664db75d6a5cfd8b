using static BackEnd.Answers;

namespace BackEnd;

/// <summary>
/// Live van status and GPS trails (Api/Report/LiveTracking, Api/Tracking), the geo analysis, positioning
/// and route-wise breakdown (Api/Report?type=geo|georoutewise|countgeokpi) and the dealer-wise dashboard's
/// dealers (Api/Dealer?dealerDashboard). GPS points come from the devices, which are not rebuilt: the seed
/// rows of gps_point and the van positions that ticket updates send.
/// </summary>
public static class TrackingEndpoints
{
    // A device counts as live while its last point is younger than this.
    private const string LiveWindow = "-10 minutes";

    // The van, its engineer and its dealer; a ticket joins them through its assignee (d), a van alone through "_dealer d ON 0".
    private const string VanJoins =
        " LEFT JOIN service_engineer e ON e.id = v.service_engineer_id LEFT JOIN _dealer owner ON owner.id = v.dealer_id OR owner.dealer_id = d.dealer_id" +
        " LEFT JOIN organization_organization o ON o.id = owner.organization_id";

    // Met when the ticket was closed (or, open, is still) before its creation time plus its SLA hours:
    // those of its route, else its own DefaultSlaTime. A ticket closed with an opportunity-lost reason has the status "Opportunity Lost".
    private const string TicketRows =
        "SELECT t.TicketIdAlias, COALESCE(v.alias, d.dealer_name) AS AssignTo, t.CreationTime, r.name AS Route, v.registration_no AS VanRegistrationNumber," +
        " t.StateName AS State, t.CityName AS City, c.CustomerName, t.CustomerContactNo AS CustomerContactNumber, owner.dealer_name AS DealerName," +
        " owner.contact_no AS DealerContact, t.VehicleTagging AS VehicleModelTagging, CASE WHEN julianday(COALESCE(t.ClosedAt, datetime('now', 'localtime')))" +
        " < julianday(t.CreatedAt) + COALESCE(r.sla_time, NULLIF(t.DefaultSlaTime, 0), 0) / 24.0 THEN 'True' ELSE 'False' END AS SlaMet," +
        " e.name AS ServiceEnggName, CASE WHEN t.ClosedAt IS NOT NULL AND trim(COALESCE(t.OpportunityLost, ''), '- ') <> '' THEN 'Opportunity Lost'" +
        " ELSE s.alias END AS TicketStatusAlias, e.contact_number AS ServiceEnggContactNumber, t.BreakdownLattitude AS DefaultLattitude," +
        " t.BreakdownLongitude AS DefaultLongitude, v.model_name AS VanVanModelNo, o.organization_name AS OrganizationName, CAST(t.TicketId AS TEXT) AS Id" +
        " FROM ticket t JOIN ticket_status s ON s.id = t.TicketStatus LEFT JOIN route r ON r.id = t.RouteId LEFT JOIN ticket_report c ON c.TicketKey = t.TicketId" +
        " LEFT JOIN van v ON t.AssignedTo = 'van' AND CAST(v.id AS TEXT) = t.AssignedToUserId" +
        " LEFT JOIN _dealer d ON t.AssignedTo <> 'van' AND d.dealer_id = t.AssignedToUserId" + VanJoins +
        " WHERE t.CreatedAt BETWEEN @p0 AND @p1 AND (t.ClosedAt IS NOT NULL) = @p2 AND (@p3 = '' OR lower(t.StateName) = lower(@p3))" +
        " AND (@p4 = 0 OR t.RouteId = @p4) ORDER BY t.TicketId";

    public static void Register()
    {
        Routes.Add("POST", "Api/Report/LiveTracking", "", true, LiveTracking);
        Routes.Add("POST", "Api/Tracking", "trackingDeviceWise", true, req => Db.Query(
            "SELECT id AS LogId, CAST(device_alias AS TEXT) AS DeviceAlias, latitude AS Latitude, longitude AS Longitude, log_time AS LogTime," +
            " battery AS BatteryStatus FROM gps_point WHERE CAST(device_alias AS TEXT) = @p0 AND log_time BETWEEN @p1 AND @p2 ORDER BY log_time, id",
            req["DeviceAlias"].Trim(), Time(req["FromDate"], "0000"), Time(req["ToDate"], "9999")));
        Routes.Add("POST", "Api/Report", "type", true, Report);
        // A dealer user's own dealer, a principal dealer's user's dealers; every dealer for the others.
        Routes.Add("POST", "Api/Dealer", "dealerDashboard", true, req => Db.Query(
            "SELECT d.id AS Id, d.dealer_id AS DealerId, d.organization_id AS DealerOrganizationId, d.dealer_name AS DealerDealerName, d.city AS DealerCity," +
            " d.state AS DealerState, d.latitude AS DealerDealerDefaultLattitude, d.longitude AS DealerDealerDefaultLongitude, d.contact_no AS DealerContactNo," +
            " d.contact_no2 AS DealerContactNo2, o.organization_name AS DealerOrgName, o.path AS OrgPath, o.region AS Region, d.id AS dealer_user_id" +
            " FROM _dealer d LEFT JOIN organization_organization o ON o.id = d.organization_id WHERE d.is_deleted = 0 AND (@p0 IS NULL OR d.dealer_id = @p0" +
            " OR d.dealer_id IN (" + UserEndpoints.PrincipalsDealers + "))" +
            " ORDER BY d.dealer_name", DealerTicketEndpoints.User(req["UserId"])?["object_id"]));
    }

    /// <summary>The sortable form of a sent date, or the given bound when there is none.</summary>
    private static string Time(string text, string otherwise) =>
        TicketEndpoints.Sortable(text) ?? otherwise;

    /// <summary>Called by a ticket update: the van position it sends becomes a point of the van's device.</summary>
    public static void Record(Req req, long ticketId) => Db.Exec(
        "INSERT INTO gps_point (device_alias, latitude, longitude, log_time) SELECT e.device_alias, @p1, @p2, @p3 FROM ticket t" +
        " JOIN van v ON t.AssignedTo = 'van' AND CAST(v.id AS TEXT) = t.AssignedToUserId JOIN service_engineer e ON e.id = v.service_engineer_id" +
        " WHERE t.TicketId = @p0 AND @p1 <> '' AND @p2 <> ''", ticketId, req["AssignedToUserLattitude"].Trim(), req["AssignedToUserLongitude"].Trim(),
        TicketEndpoints.Iso(req["LastModifiedTime"]));

    // Each van with its engineer's device; Message tells whether it works an open ticket. ListTracking
    // holds the last point of each device that is live.
    private static object LiveTracking(Req req) => new
    {
        status = "1",
        Message = "",
        ListUsers = Db.Query(
            "SELECT CAST(e.device_alias AS TEXT) AS ServiceEngineerDeviceAlias, o.organization_name AS OrganizationName, e.contact_number AS ServiceEngineerContactNumber," +
            " v.registration_no AS VanRegistrationNumber, owner.dealer_name AS DealerDealerName, e.name AS ServiceEngineerName, v.state AS DealerState," +
            " v.city AS DealerCity, COALESCE((SELECT 'Busy: ' || group_concat(t.TicketIdAlias, ', ') FROM ticket t WHERE t.AssignedTo = 'van'" +
            " AND t.AssignedToUserId = CAST(v.id AS TEXT) AND t.ClosedAt IS NULL), 'Free') AS Message, 'False' AS IsConnected" +
            " FROM van v LEFT JOIN _dealer d ON 0" + VanJoins + " WHERE v.is_deleted = 0 AND e.id IS NOT NULL AND (@p0 = '' OR lower(v.state) = lower(@p0))" +
            " AND (@p1 = '' OR lower(v.city) = lower(@p1)) AND (@p2 = '' OR lower(owner.dealer_name) = lower(@p2)) ORDER BY v.alias",
            req["VanStateParam"].Trim(), req["VanCityParam"].Trim(), req["DealerNameParam"].Trim()),
        ListTracking = Db.Query(
            "SELECT p.id AS LogId, CAST(p.device_alias AS TEXT) AS DeviceAlias, p.latitude AS Latitude, p.longitude AS Longitude, p.log_time AS LogTime," +
            " 'True' AS IsConnected, p.battery AS BatteryStatus FROM gps_point p WHERE p.log_time >= datetime('now', 'localtime', '" + LiveWindow + "')" +
            " AND p.id = (SELECT q.id FROM gps_point q WHERE q.device_alias = p.device_alias ORDER BY q.log_time DESC, q.id DESC LIMIT 1)"),
    };

    private static List<Dictionary<string, object>> Tickets(Req req, bool closed, string state, long route) => Db.Query(TicketRows,
        Time(req["FromDate"], "0000"), Time(req["ToDate"], "9999"), closed, state, route);

    private static object Report(Req req)
    {
        var none = new List<Dictionary<string, object>>();
        var state = req["State"].Trim();
        switch (req["type"].ToLowerInvariant())
        {
            case "geo":
                return new
                {
                    GeoAnalysisModelReport = new
                    {
                        lsEOSVAN = req.Bool("IsVan") ? Db.Query(
                            "SELECT CAST(v.id AS TEXT) AS Id, v.registration_no AS VanRegistrationNumber, v.state AS State, v.city AS City, owner.dealer_name AS DealerName," +
                            " owner.contact_no AS DealerContact, e.name AS ServiceEnggName, e.contact_number AS ServiceEnggContactNumber, v.latitude AS DefaultLattitude," +
                            " v.longitude AS DefaultLongitude, v.model_name AS VanVanModelNo, o.organization_name AS OrganizationName FROM van v LEFT JOIN _dealer d ON 0" +
                            VanJoins + " WHERE v.is_deleted = 0 AND (@p0 = '' OR lower(v.state) = lower(@p0)) ORDER BY v.id", state) : none,
                        lsDealerDetl = req.Bool("IsDealer") ? Db.Query(
                            "SELECT d.dealer_id AS Id, d.dealer_name AS DealerName, d.contact_no AS DealerContact, d.state AS State, d.city AS City, d.latitude AS DefaultLattitude," +
                            " d.longitude AS DefaultLongitude, o.organization_name AS OrganizationName FROM _dealer d LEFT JOIN organization_organization o" +
                            " ON o.id = d.organization_id WHERE d.is_deleted = 0 AND (@p0 = '' OR lower(d.state) = lower(@p0)) ORDER BY d.id", state) : none,
                        lsOpenTicket = req.Bool("IsOpenTicket") ? Tickets(req, false, state, 0) : none,
                        lsCloseTicket = req.Bool("IsClosedTickets") ? Tickets(req, true, state, 0) : none,
                    },
                };
            case "georoutewise":
                return new { GeoAnalysisModelReport = new { lsEOSVAN = none, lsDealerDetl = none, lsOpenTicket = none, lsCloseTicket = Tickets(req, true, "", req.Long("RouteId") ?? 0) } };
            case "countgeokpi":
                var rows = Tickets(req, true, "", req.Long("RouteId") ?? 0);
                var met = rows.Count(r => (string)r["SlaMet"] == "True");
                return new { SLAMetCount = met, SLANotMetCount = rows.Count - met };
            default:
                return Fail("Unknown report type " + req["type"]);
        }
    }
}
