using System.Globalization;
using static BackEnd.Answers;

namespace BackEnd;

/// <summary>Api/OpenTicket, Api/EPSNonHarvester, Api/Activity, Api/TicketStatus, Api/Route: tickets and their activities.</summary>
public static class TicketEndpoints
{
    public static readonly long[] ClosedStatuses = { 5, 7, 9 };

    // The fields a create or update sends, stored under the same names.
    private static readonly string[] Fields =
    {
        "Description", "AssignedTo", "ReportedVia", "TicketStatus", "Priority", "CustomerScore", "CreatedBy", "CreationTime", "LastModifiedBy",
        "LastModifiedTime", "BreakdownLocation", "BreakdownLongitude", "BreakdownLattitude", "AssignedToUserId", "AssignedToUserLattitude",
        "AssignedToUserLongitude", "IsDeclined", "EstimatedTimeForJobCompletion", "TotalTicketLifecycleTimeSla", "EstimatedTimeForJobCompletionSubmitTime",
        "VehicleRegisterNumber", "BreakdownLocationLandmark", "RouteId", "CustomerContactNo", "RepairCost", "DefaultSlaTime", "SlaMissedReason",
        "SuggestionComment", "JobCompleteResponseTime", "DefaultCol2", "DefaultCol3", "StateName", "CityName", "ChassisNo", "CallerLanguage",
        "Warranty", "TollFreeeNoSource", "VehicleTagging", "KmCovered", "UtcMinute", "OpportunityLost", "_24HrsReason", "EstimateDistance",
        "OtherRemarks", "positionDateTime", "EPS_prod_type", "OdometerReading", "PreviousOdometerReading", "VehicleType", "TicketClosedReason",
        "EngineNumber",
    };

    public static void Register()
    {
        Routes.Add("POST", "Api/OpenTicket", "Ticket", true, req => Create(req, false));
        Routes.Add("POST", "Api/EPSNonHarvester", "Ticket", true, req => Create(req, true));
        Routes.Add("POST", "Api/OpenTicket", "TicketUpdate&TicketUpdate1", true, Update);
        Routes.Add("POST", "Api/OpenTicket", "Ticket&Ticket1", true, Details);
        Routes.Add("POST", "Api/OpenTicket", "OpenTicket&OpenTicket1", true, req => History(req, false));
        Routes.Add("POST", "Api/OpenTicket", "CloseTicket&CloseTicket1", true, req => History(req, true));
        Routes.Add("POST", "Api/Activity", "", true, req => Db.Query(
            "SELECT a.TicketId, CAST(a.Id AS TEXT) AS Id, a.CreatedBy AS ActivityTicketsOpenCreatedBy, a.CreationTime AS ActivityTicketsOpenCreationTime," +
            " a.Remarks, s.alias AS TicketStatusAlias FROM ticket_activity a JOIN ticket_status s ON s.id = a.TicketStatus WHERE a.TicketId = @p0 ORDER BY a.Id",
            Find(req["TicketId"])));
        Routes.Add("POST", "Api/Activity", "Close", true, req => Db.Query(
            "SELECT a.TicketId, CAST(a.Id AS TEXT) AS TicketsClosedId, a.CreatedBy AS ActivityTicketsCloseCreatedBy, a.CreationTime AS ActivityTicketsCloseCreationTime," +
            " a.Remarks, s.alias AS TicketStatusAlias FROM ticket_activity a JOIN ticket_status s ON s.id = a.TicketStatus WHERE a.TicketId = @p0 ORDER BY a.Id",
            Find(req["TicketId"])));
        Routes.Add("GET", "Api/TicketStatus", "", false, _ => Db.Query(
            "SELECT id AS Id, alias AS Alias, sequence_no AS SequenceNo, status_name AS StatusName FROM ticket_status ORDER BY sequence_no"));
        Routes.Add("GET", "Api/Route", "Token", true, _ => Db.Query(
            "SELECT id AS Id, name AS Name, alias AS Alias, tagging AS Tagging, sla_time AS SlaTime, archieve AS Archieve FROM route ORDER BY name"));
    }

    /// <summary>The sortable form of a time sent as text (dd-MMM-yyyy HH:mm:ss and the like), or null when it is not a time.</summary>
    public static string Sortable(string text) =>
        DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out var time) ? time.ToString("yyyy-MM-dd HH:mm:ss") : null;

    /// <summary>The sortable form of a time sent as text, or of now when it is not a time.</summary>
    public static string Iso(string text) => Sortable(text) ?? DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

    public static bool IsClosed(long ticketId) => Db.Scalar("SELECT ClosedAt FROM ticket WHERE TicketId = @p0", ticketId) is string;

    /// <summary>The internal id of a ticket given by id or by its number (alias).</summary>
    public static long? Find(string ticket) => Db.Scalar(
        "SELECT TicketId FROM ticket WHERE CAST(TicketId AS TEXT) = @p0 OR upper(TicketIdAlias) = upper(@p0)", ticket.Trim()) as long?;

    // An empty field is stored as null, so that it reads back as no value rather than as "".
    private static string Value(Req req, string field) =>
        (field == "VehicleRegisterNumber" ? req["VehicleRegistrationNumber"] : req[field]) is var value && value.Trim() != "" ? value : null;

    // The refusal of an assignee that is no van id (AssignedTo van) or dealer S-code (dealer, eps), as the details join them; null when known.
    private static string Unknown(Req req) => Db.Scalar(req["AssignedTo"] == "van" ? "SELECT 1 FROM van WHERE CAST(id AS TEXT) = @p0"
        : "SELECT 1 FROM _dealer WHERE dealer_id = @p0", req["AssignedToUserId"]) == null ? req["AssignedTo"] + " " + req["AssignedToUserId"] + " not found" : null;

    public static void AddActivity(long ticketId, long status, string remarks, string by, string time) => Db.Exec(
        "INSERT INTO ticket_activity (TicketId, TicketStatus, Remarks, CreatedBy, CreationTime, CreatedAt) VALUES (@p0, @p1, @p2, @p3, @p4, @p5)",
        ticketId, status, remarks, by, time, Iso(time));

    private static object Create(Req req, bool eps)
    {
        foreach (var required in new[] { "VehicleRegistrationNumber", "AssignedTo", "AssignedToUserId", "TicketStatus" })
            if (req[required].Trim() == "")
                return Fail(required + " is required");
        if (Unknown(req) is string unknown)
            return Fail(unknown);
        var fields = Fields.Where(f => f != "EngineNumber" || eps).ToArray();
        var values = fields.Select(f => (object)Value(req, f)).Concat(new object[] { Iso(req["CreationTime"]), eps ? 1 : 0 }).ToArray();
        Db.Insert("ticket", fields.Append("CreatedAt").Append("IsEPS"), values);
        var id = Db.LastId();
        // After the P of an EPS ticket, the first and last letters of the state's region (NH for North), which the report's region tag looks for.
        var region = Db.Scalar("SELECT upper(substr(g.region_name, 1, 1) || substr(g.region_name, -1)) FROM state s JOIN region g ON g.region_id = s.region_id" +
            " WHERE lower(s.state_alias) = lower(@p0)", req["StateName"].Trim());
        var alias = "TICKETID-" + (eps ? "P" : "") + region + id.ToString("D6");
        Db.Exec("UPDATE ticket SET TicketIdAlias = @p0 WHERE TicketId = @p1", alias, id);
        AddActivity(id, req.Long("TicketStatus") ?? 1, req["Description"], req["LastModifiedBy"], req["CreationTime"]);
        NotificationEndpoints.Notify(id, true, req["LastModifiedBy"], req["CreationTime"]);
        return new { Status = "1", TicketId = alias, Message = "Ticket " + alias + " created" };
    }

    // A status change, reassignment or closure: stores what is sent and adds an activity.
    private static object Update(Req req)
    {
        var id = Find(req["TicketId"]) ?? Find(req["TicketIdAlias"]);
        if (id == null)
            return Answer("2", "Ticket " + req["TicketId"] + " not found");
        // A closed ticket is refused to the call centre (the caller that sends TicketPrevStatusAliasId); the dealer side moves a Repaired, Not Repaired or Closed ticket on.
        if (req.Has("TicketPrevStatusAliasId") && IsClosed(id.Value))
            return Answer("5", "Ticket " + req["TicketIdAlias"] + " is already closed");
        if (req.Has("TicketPrevStatusAliasId") && req["AssignedToUserId"].Trim() == "")
            return Answer("2", "AssignedToUserId is required");
        if (req["AssignedToUserId"].Trim() != "" && Unknown(req) is string unknown)
            return Answer("2", unknown);
        var assignee = Db.Scalar("SELECT AssignedToUserId FROM ticket WHERE TicketId = @p0", id) as string;
        // The dealer side (the caller that sends no TicketPrevStatusAliasId) sends empty the fields its page has no value for: those keep what the ticket holds.
        // Its Description is the activity's remark, not the ticket's complaint.
        var fields = Fields.Where(f => f != "CreatedBy" && f != "CreationTime" && req.Has(f == "VehicleRegisterNumber" ? "VehicleRegistrationNumber" : f)
            && (req.Has("TicketPrevStatusAliasId") || Value(req, f) != null && f != "Description")).ToArray();
        var values = fields.Select(f => (object)Value(req, f)).Append(id).ToArray();
        Db.Exec("UPDATE ticket SET " + string.Join(", ", fields.Select((f, i) => f + " = @p" + i)) + " WHERE TicketId = @p" + fields.Length, values);
        var status = req.Long("TicketStatus") ?? 0;
        // A status of 5, 7 or 9 keeps the time the ticket first closed; any other status sent clears it, so the ticket is open again.
        if (ClosedStatuses.Contains(status))
            Db.Exec("UPDATE ticket SET ClosedAt = COALESCE(ClosedAt, @p0) WHERE TicketId = @p1", Iso(req["LastModifiedTime"]), id);
        else if (status != 0)
            Db.Exec("UPDATE ticket SET ClosedAt = NULL WHERE TicketId = @p0", id);
        TrackingEndpoints.Record(req, id.Value);
        var remarks = req["OtherRemarks"].Trim() != "" ? req["OtherRemarks"] : req["Description"];
        AddActivity(id.Value, status, remarks, req["LastModifiedBy"], req["LastModifiedTime"]);
        NotificationEndpoints.Notify(id.Value, req["AssignedToUserId"].Trim() is var to && to != "" && to != assignee, req["LastModifiedBy"], req["LastModifiedTime"]);
        return new { Status = "1", TicketId = req["TicketId"], TicketStatus = status, Message = "Ticket updated" };
    }

    /// <summary>The ticket with its status, route, assignee (dealer or van) and vehicle, one row per activity.</summary>
    public const string DetailColumns =
        "SELECT t.*, CAST(t.TicketId AS TEXT) AS TicketId, t.IsDeclined = 'True' AS Isdeclined, s.alias AS TicketStatusAlias," +
        " COALESCE(v.alias, d.dealer_name) AS DealerOrVanName, t.AssignedToUserId AS DealerOrVanId," +
        " COALESCE(v.latitude, d.latitude) AS DealerOrVanDefaultLattitude, COALESCE(v.longitude, d.longitude) AS DealerOrVanDefaultLongitude," +
        " COALESCE(v.city, d.city) AS DealerOrVanCity, COALESCE(v.state, d.state) AS DealerOrVanState," +
        " COALESCE(e.contact_number, d.contact_no) AS DealerOrServiceEnggContactNumber, owner.dealer_name AS Dealerdealer_name, owner.dealer_id AS Dealer_Id," +
        " owner.contact_no AS DealerContactNumber1, owner.city AS DealerCity, owner.state AS DealerState, t.ChassisNo AS ChassisNumber," +
        " t.VehicleTagging AS Vehicle_tagging, t.OdometerReading AS OdoMeter, e.device_alias AS Device_Alias, t.TollFreeeNoSource AS TollFreeNoSource," +
        " t.VanReachedTime AS van_reached_punched_time," +
        " t.Warranty AS vehicle_warranty, (julianday('now', 'localtime') - julianday(t.CreatedAt)) * 24 > 24 AS CreationTimeMorethan24Hrs" +
        " FROM ticket t JOIN ticket_status s ON s.id = t.TicketStatus" +
        " LEFT JOIN van v ON t.AssignedTo = 'van' AND CAST(v.id AS TEXT) = t.AssignedToUserId" +
        " LEFT JOIN service_engineer e ON e.id = v.service_engineer_id" +
        " LEFT JOIN _dealer d ON t.AssignedTo <> 'van' AND d.dealer_id = t.AssignedToUserId" +
        " LEFT JOIN _dealer owner ON owner.id = v.dealer_id OR owner.dealer_id = d.dealer_id";

    private static object Details(Req req)
    {
        var closed = req["OpenCloseStatus"].Equals("close", StringComparison.OrdinalIgnoreCase);
        return Db.Query(
            "SELECT x.*, CAST(a.Id AS TEXT) AS Activity_TicketActivityId FROM (" + DetailColumns + " WHERE t.TicketId = @p0 AND (t.ClosedAt IS NOT NULL) = @p1) x" +
            " LEFT JOIN ticket_activity a ON a.TicketId = x.TicketId ORDER BY a.Id", Find(req["TicketId"]), closed);
    }

    // Open or closed tickets matching the registration number, the mobile number or the ticket number. Selected
    // from a subquery, as Details does, so that IsDeclined and Isdeclined do not both reach the caller, which
    // reads names without regard to case and fails on the pair.
    private static object History(Req req, bool closed) => Db.Query(
        "SELECT * FROM (" + DetailColumns + " WHERE (t.ClosedAt IS NOT NULL) = @p0 AND ((@p1 <> '' AND " + IntakeEndpoints.Reg("t.VehicleRegisterNumber") + " = @p1)" +
        " OR (@p2 <> '' AND t.CustomerContactNo = @p2) OR (@p3 <> '' AND (upper(t.TicketIdAlias) = upper(@p3) OR CAST(t.TicketId AS TEXT) = @p3)))" +
        " ORDER BY t.TicketId DESC)", closed, IntakeEndpoints.Plain(req["VehicleRegisterNumber"]), req["CustomerContactNo"].Trim(), req["TicketId"].Trim());
}
