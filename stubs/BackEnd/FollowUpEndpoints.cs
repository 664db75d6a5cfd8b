/*
 * Registers routes, all working through Db and Routes, that save, list and cancel draft tickets in
 * draft_ticket, record a ticket's van-reached time, list estimate-cost reasons, store call and
 * customer feedback and save pre-closure rows. Register also puts AddFeedback and CustomerHistory
 * into ReportEndpoints.FeedBack under insert and getCustomerFeedbackHistory, so these two are
 * reached there rather than through a route of their own. Tickets are looked up with
 * TicketEndpoints.Find, and a null result gives Status 2. A cancelled draft keeps its row and is
 * only marked by CancelledAt, which the open-draft queries filter out. Each feedback submission
 * inserts a new ticket_feedback row that copies the latest row's values for the fields left empty.
 */
using System.Text.Json;

using static BackEnd.Answers;

namespace BackEnd;

/// <summary>Ticket follow-up: drafts (Api/OpenTicket?dummy..., Api/Ticket?dummy...), the van-reached time,
/// repair-cost ranges, call and customer feedback (Api/FeedBack, added to the report drill-down's) and the pre-closure list (api/save).</summary>
public static class FollowUpEndpoints
{
    // The fields of a draft, stored under the names the save sends (VehicleRegistrationNumber is kept as VehicleRegisterNumber).
    private static readonly string[] DraftFields =
    {
        "Description", "AssignedTo", "ReportedVia", "TicketStatus", "Priority", "CreatedBy", "CreationTime", "LastModifiedBy", "BreakdownLocation",
        "BreakdownLattitude", "BreakdownLongitude", "BreakdownLocationLandmark", "AssignedToUserId", "VehicleRegisterNumber", "RouteId",
        "CustomerContactNo", "DefaultSlaTime", "StateName", "CityName", "CallerLanguage", "Warranty", "TollFreeeNoSource", "VehicleTagging", "OtherRemarks",
    };

    // The chassis number of the draft's vehicle, and the name and KAM flag of the customer with its contact number.
    private const string DraftPeople =
        " (SELECT number_plate FROM vehicle WHERE upper(registration_number) = upper(d.VehicleRegisterNumber) AND is_deleted = 0) AS ChassisNumber," +
        " (SELECT customer_name FROM customer WHERE mobile_number1 = d.CustomerContactNo AND is_deleted = 0 ORDER BY customer_id LIMIT 1) AS DriverName," +
        " (SELECT is_kam_user FROM customer WHERE mobile_number1 = d.CustomerContactNo AND is_deleted = 0 ORDER BY customer_id LIMIT 1) AS KamUser";

    private const string Cancelled =
        "SELECT d.DummyTicketId AS DraftTicketId, d.VehicleRegisterNumber AS VehicleRegistrationNumber, d.Description AS Comments, d.CustomerContactNo AS ContactNumber," +
        " d.TollFreeeNoSource AS TollFreeNoSource, d.CancelReason AS TicketCancelReason, d.CancelRemark AS TicketCancelRemark,";

    // The call feedback fields a submission sends (ticket_feedback).
    private static readonly string[] FeedbackFields =
    {
        "ReasonMoreThan24Hrs", "CallStatus", "Complaint", "SuggestionComplaint", "FeedBackEaseOfGettingCall", "FeedBackResponseOfCallCenter",
        "FeedBackTimelyUpdationByDealer", "FeedBackTotalRepairTime", "FeedBackEosCharges", "FeedBackOverAllExperience", "OtherRemark", "FeedBackagent",
    };

    private static readonly string[] PreClosureFields =
        { "Chassis_No", "Reg_No", "VALRETRA_KAM_Manager", "VALRETRA_KAM_Manager_Contact_No", "Fleet_Manager_Name", "Fleet_Manager_Number", "Status" };

    private static string Now() => DateTime.Now.ToString("dd-MMM-yyyy HH:mm:ss");


    public static void Register()
    {
        Routes.Add("POST", "Api/OpenTicket", "dummy&DummyTicket1&DummyTicket2", true, SaveDraft);
        // Drafts matching a registration number, a mobile number or a draft id.
        Routes.Add("POST", "Api/OpenTicket", "OpenDummyTicket&OpenDummyTicket1&OpenDummyTicket2", true, req => Db.Query(
            "SELECT d.*, d.DummyTicketId AS DummyId, CAST(d.DummyTicketId AS TEXT) AS TicketId, d.TollFreeeNoSource AS TollFreeNoSource," +
            " s.alias AS TicketStatusAlias, c.customer_name AS CustomerName FROM draft_ticket d LEFT JOIN ticket_status s ON s.id = d.TicketStatus" +
            " LEFT JOIN customer c ON c.customer_id = (SELECT customer_id FROM customer WHERE mobile_number1 = d.CustomerContactNo AND is_deleted = 0 LIMIT 1)" +
            " WHERE d.CancelledAt IS NULL AND ((@p0 <> '' AND " + IntakeEndpoints.Reg("d.VehicleRegisterNumber") + " = @p0) OR (@p1 <> '' AND d.CustomerContactNo = @p1)" +
            " OR (@p2 <> '' AND CAST(d.DummyTicketId AS TEXT) = @p2)) ORDER BY d.DummyTicketId DESC",
            IntakeEndpoints.Plain(req["VehicleRegisterNumber"]), req["CustomerContactNo"].Trim(), req["TicketId"].Trim()));
        Routes.Add("POST", "Api/Ticket", "dummy", true, _ => Db.Query(
            "SELECT d.*, CAST(d.DummyTicketId AS TEXT) AS TicketId, d.VehicleRegisterNumber AS VehicleRegistrationNumber, d.Description AS Comments," +
            " (SELECT model_number FROM vehicle WHERE upper(registration_number) = upper(d.VehicleRegisterNumber) AND is_deleted = 0) AS ModelNumber," +
            DraftPeople.Replace("AS ChassisNumber", "AS ChassisNo") + " FROM draft_ticket d WHERE d.CancelledAt IS NULL ORDER BY d.DummyTicketId DESC"));
        Routes.Add("POST", "Api/Ticket", "dummyTicket&dummyTicket1", true, _ => Db.Query(
            "SELECT CAST(r.id AS TEXT) AS DraftTicketCancelReasonID, r.reason_name AS DraftTicketCancelReason FROM reason r JOIN reason_type t ON t.type_id = r.type_id" +
            " WHERE t.type_alias = 'DraftCancel' AND r.is_deleted = 0 ORDER BY r.id"));
        Routes.Add("POST", "Api/Ticket", "updateDraftTicketCancelReason&updateDraftTicketCancelReason1&updateDraftTicketCancelReason2", true, CancelDraft);
        Routes.Add("POST", "Api/Ticket", "cancelDummyTickets&cancelDummyTickets1", true, _ => Db.Query(
            Cancelled + " d.CreationTime, " + DraftPeople + " FROM draft_ticket d WHERE d.CancelledAt IS NOT NULL ORDER BY d.CancelledAt DESC, d.DummyTicketId DESC"));
        // The same list in an envelope, with the creation time as a date.
        Routes.Add("POST", "Api/Ticket", "dummycancelledData&dummycancelledData1&dummycancelledData2", true, _ => new[]
        {
            new { Status = "1", Message = "", CancelledDraftTicketList = Db.Query(Cancelled + " replace(d.CreatedAt, ' ', 'T') AS CreationTime, " + DraftPeople +
                " FROM draft_ticket d WHERE d.CancelledAt IS NOT NULL ORDER BY d.CancelledAt DESC, d.DummyTicketId DESC") },
        });

        Routes.Add("POST", "Api/OpenTicket", "vanReached&vanReached1&vanReached2&vanReached3&vanReached4&vanReached5", true, VanReached);

        Routes.Add("GET", "Api/Global", "EstimateCost&EstimateCost1", false, _ => Db.Query(
            "SELECT r.id AS Id, r.reason_name AS CostRange FROM reason r JOIN reason_type t ON t.type_id = r.type_id WHERE t.type_alias = 'EstimateCost' AND r.is_deleted = 0 ORDER BY r.id"));

        // Api/FeedBack?type=get and gethistory are the report drill-down's (ReportEndpoints).
        ReportEndpoints.FeedBack["insert"] = AddFeedback;
        ReportEndpoints.FeedBack["getCustomerFeedbackHistory"] = CustomerHistory;
        Routes.Add("POST", "Api/FeedBack", "type&type2", true, AddCustomerFeedback);

        Routes.Add("POST", "api/save", "", false, SavePreClosure);
    }

    private static object SaveDraft(Req req)
    {
        if (req["VehicleRegistrationNumber"].Trim() == "" && req["CustomerContactNo"].Trim() == "")
            return Answer("0", "A registration number or a contact number is required");
        var values = DraftFields.Select(f => (object)(req[f == "VehicleRegisterNumber" ? "VehicleRegistrationNumber" : f] is var v && v.Trim() != "" ? v : null))
            .Append(TicketEndpoints.Iso(req["CreationTime"])).ToArray();
        Db.Insert("draft_ticket", DraftFields.Append("CreatedAt"), values);
        var id = Db.LastId();
        return new { Status = "1", TicketId = id.ToString(), Message = "Draft " + id + " saved" };
    }

    // Cancels a draft with a reason from the list; the reason Others needs its text.
    private static object CancelDraft(Req req)
    {
        string reason = req["DraftTicketCancelReason"].Trim(), other = req["OthersReason"].Trim();
        var cancelledAt = Db.Query("SELECT CancelledAt FROM draft_ticket WHERE DummyTicketId = @p0", req.Long("DraftTicketId")).FirstOrDefault();
        object Result(string status, string message) => new
        {
            Status = status, Message = message, DraftTicketId = req.Long("DraftTicketId") ?? 0, DraftTicketCancelReason = reason, OthersReason = other,
            RegistrationNumber = req["RegistrationNumber"], ChassisNumber = req["ChassisNumber"],
        };
        if (cancelledAt == null)
            return Result("2", "Draft " + req["DraftTicketId"] + " not found");
        if (cancelledAt["CancelledAt"] != null)
            return Result("5", "Draft " + req["DraftTicketId"] + " is already cancelled");
        if (reason == "" || (reason.Equals("Others", StringComparison.OrdinalIgnoreCase) && other == ""))
            return Result("0", "A cancel reason is required");
        Db.Exec("UPDATE draft_ticket SET CancelReason = @p0, CancelRemark = @p1, CancelledAt = @p2 WHERE DummyTicketId = @p3",
            reason, other == "" ? null : other, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), req.Long("DraftTicketId"));
        return Result("1", "Draft " + req["DraftTicketId"] + " cancelled");
    }

    private static object VanReached(Req req)
    {
        var id = TicketEndpoints.Find(req["TicketIdAlias"]);
        object Result(string status, string message) => new { Status = status, Message = message, TicketIdAlias = req["TicketIdAlias"], VanReachedTime = req["VanReachedTime"] };
        if (id == null)
            return Result("2", "Ticket " + req["TicketIdAlias"] + " not found");
        if (TicketEndpoints.IsClosed(id.Value))
            return Result("5", "Ticket " + req["TicketIdAlias"] + " is already closed");
        if (TicketEndpoints.Sortable(req["VanReachedTime"]) == null)
            return Result("0", "The van-reached time '" + req["VanReachedTime"] + "' is not a time");
        Db.Exec("UPDATE ticket SET VanReachedTime = @p0 WHERE TicketId = @p1", req["VanReachedTime"].Trim(), id);
        return Result("1", "Van reached " + req["TicketIdAlias"] + " at " + req["VanReachedTime"].Trim());
    }

    // Call feedback, or (sent with no agent) only the reason for a closure beyond 24 hours, which is then required. Each submission
    // is a new row holding the ticket's feedback as it now stands: the fields left empty keep their latest values, but the agent is the sender's.
    private static object AddFeedback(Req req)
    {
        var id = TicketEndpoints.Find(req["TicketId"]);
        if (id == null)
            return Answer("2", "Ticket " + req["TicketId"] + " not found");
        if (req["FeedBackagent"].Trim() == "" && req["ReasonMoreThan24Hrs"].Trim() == "")
            return Answer("0", "A reason is required");
        var values = FeedbackFields.Select(f => (object)(req[f].Trim() == "" ? null : req[f].Trim())).Concat(new object[] { id, Now(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") }).ToArray();
        string ticket = "@p" + FeedbackFields.Length;
        Db.Exec("INSERT INTO ticket_feedback (" + string.Join(", ", FeedbackFields) + ", TicketId, CreationTime, CreatedAt) SELECT "
            + string.Join(", ", FeedbackFields.Select((f, i) => f == "FeedBackagent" ? "@p" + i : "COALESCE(@p" + i + ", f." + f + ")")) + ", " + ticket + ", @p" + (FeedbackFields.Length + 1) + ", @p" + (FeedbackFields.Length + 2)
            + " FROM (SELECT 1) LEFT JOIN ticket_feedback f ON f.Id = (SELECT MAX(Id) FROM ticket_feedback WHERE TicketId = " + ticket + ")", values);
        return new { Status = "1", Message = "Feedback saved", TicketId = req["TicketId"] };
    }

    private static object AddCustomerFeedback(Req req)
    {
        var id = TicketEndpoints.Find(req["TicketId"]);
        if (id == null)
            return Answer("2", "Ticket " + req["TicketId"] + " not found");
        Db.Exec("INSERT INTO customer_feedback (TicketId, IsCustomerSatisfied, SelectedOption, SelectedReason, FeedBackagent, CreationTime) VALUES (@p0, @p1, @p2, @p3, @p4, @p5)",
            id, req["IsCustomerSatisfied"], req["SelectedOption"], req["SelectedReason"], req["FeedBackagent"], Now());
        return new { Status = "1", Message = "Customer feedback saved", TicketId = req["TicketId"] };
    }

    // The ticket's customer feedback, oldest first; SelectedOption is the latest answer.
    private static object CustomerHistory(Req req)
    {
        var list = Db.Query(
            "SELECT @p1 AS TicketId, FeedBackagent AS CreatedBy, FeedBackagent AS FeedbackAgent, CreationTime, IsCustomerSatisfied AS IsSatisfied, SelectedOption, SelectedReason" +
            " FROM customer_feedback WHERE TicketId = @p0 ORDER BY Id", TicketEndpoints.Find(req["TicketId"]), req["TicketId"]);
        return new { Status = "1", Message = "", TicketId = req["TicketId"], SelectedOption = list.Select(r => r["SelectedOption"]).LastOrDefault(), feedbackHistoryList = list };
    }

    // The pre-closure list (a JSON array): each row replaces the one of its chassis number.
    private static object SavePreClosure(Req req)
    {
        var rows = req.Body.TrimStart().StartsWith('[') ? JsonDocument.Parse(req.Body).RootElement.EnumerateArray().ToList() : new List<JsonElement>();
        foreach (var row in rows)
        {
            var values = PreClosureFields.Select(f => row.TryGetProperty(f, out var v) && v.ValueKind != JsonValueKind.Null ? (object)v.ToString().Trim() : null).ToArray();
            if (values[0] is string chassis && chassis != "")
                Db.Insert("pre_closure", PreClosureFields, values, "INSERT OR REPLACE");
        }
        return Answer("1", rows.Count + " pre-closure rows received");
    }
}
