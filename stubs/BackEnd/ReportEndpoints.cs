using static BackEnd.Answers;

namespace BackEnd;

/// <summary>
/// Api/Ticket?TicketType= (open and closed tickets report), Api/Ticket?consolidateddata= and
/// Api/AddOnReport (consolidated report) over the views ticket_report and consolidated_report;
/// Api/FeedBack?type= (a ticket's feedback and its history) and Api/Ticket?operation= (escalation members),
/// as the report drill-down reads them.
/// </summary>
public static class ReportEndpoints
{
    /// <summary>The handlers of POST Api/FeedBack?type={value}, by value.</summary>
    public static readonly Dictionary<string, Func<Req, object>> FeedBack = new(StringComparer.OrdinalIgnoreCase);

    public static void Register()
    {
        Routes.Add("POST", "Api/Ticket", "TicketType", true, Tickets);
        Routes.Add("POST", "Api/Ticket", "consolidateddata&tickettype", true, req => new[] { Consolidated(req) });
        Routes.Add("POST", "Api/AddOnReport", "consolidateddata&tickettype", true, req => new[] { Consolidated(req) });
        Routes.Add("POST", "Api/Ticket", "consolidateddata&isCount&Download&tickettype", true, Consolidated);
        // The escalation members of a dealer (its S-code) for a product variant, from the escalation matrix.
        Routes.Add("POST", "Api/Ticket", "operation", true, req => new
        {
            Status = "1", Message = "", EscalationLevelList = Db.Query(
                "SELECT dealer_name AS DelaerId, manager_name AS ManagerName, manager_level AS ManagerLevel, phones AS ManagerPhoneNo, van_type AS VehicleType" +
                " FROM alarm_escalation_escalationlevel WHERE dealer_name = @p0 AND ',' || van_type || ',' LIKE '%,' || @p1 || ',%' ORDER BY manager_level, id",
                req["DelerId"], req["VehicleType"]),
        });
        Routes.Add("POST", "Api/FeedBack", "type", true, req => FeedBack.TryGetValue(req["type"], out var handler)
            ? handler(req) : Fail("No feedback action " + req["type"]));
        FeedBack["get"] = req => (object)Db.Query(
            "SELECT @p1 AS TicketId, '1' AS Status, COALESCE(f.CallStatus, '') AS CallStatus, COALESCE(f.Complaint, '') AS Complaint," +
            " COALESCE(f.SuggestionComplaint, '') AS SuggestionComplaint, f.ReasonMoreThan24Hrs, f.FeedBackEaseOfGettingCall, f.FeedBackResponseOfCallCenter," +
            " f.FeedBackTimelyUpdationByDealer, f.FeedBackTotalRepairTime, f.FeedBackEosCharges, f.FeedBackOverAllExperience, f.OtherRemark, f.FeedBackagent," +
            " COALESCE(f.CreationTime, @p2) AS CreationTime FROM (SELECT 1) LEFT JOIN ticket_feedback f ON f.Id = (SELECT MAX(Id) FROM ticket_feedback WHERE TicketId = @p0)",
            TicketEndpoints.Find(req["TicketId"]), req["TicketId"], req["CreationTime"]).Single();
        FeedBack["gethistory"] = req => new
        {
            Status = "1", TicketId = req["TicketId"], feedbackHistoryList = Db.Query(
                "SELECT @p1 AS TicketId, FeedBackagent AS CreatedBy, CreationTime, CallStatus, COALESCE(OtherRemark, Complaint) AS Remarks, FeedBackagent AS FeedbackAgent," +
                " IsCustomerSatisfied AS IsSatisfied, SelectedOption, SelectedReason FROM ticket_feedback WHERE TicketId = @p0 ORDER BY Id",
                TicketEndpoints.Find(req["TicketId"]), req["TicketId"]),
        };
    }

    // Tickets created between FromDate and ToDate, open or closed ones when asked, and the grid
    // filter's Condition applied as given, as the service the application was written against did.
    public static (string where, List<object> args) Where(Req req, string openOrClose)
    {
        var where = " WHERE CreatedAt BETWEEN @p0 AND @p1";
        if (openOrClose == "open")
            where += " AND ClosedAt IS NULL";
        else if (openOrClose == "close")
            where += " AND ClosedAt IS NOT NULL";
        if (req["Condition"].Trim() != "")
            where += " AND (" + req["Condition"] + ")";
        return (where, new List<object> { TicketEndpoints.Iso(req["FromDate"]), TicketEndpoints.Iso(req["ToDate"]) });
    }

    public static List<Dictionary<string, object>> Rows(string view, Req req, string where, List<object> args)
    {
        args.Add(req.Long("Limit") is long limit && limit > 0 ? limit : -1);
        args.Add(req.Long("Offset") ?? 0);
        return Db.Query("SELECT * FROM " + view + where + " ORDER BY CreatedAt, TicketKey LIMIT @p" + (args.Count - 2) + " OFFSET @p" + (args.Count - 1), args.ToArray());
    }

    // TicketType in the query is open, close or count; a count counts the kind the form's TicketType names, else all.
    private static object Tickets(Req req)
    {
        var type = req.QueryFields["TicketType"].ToLowerInvariant();
        var (where, args) = Where(req, type == "count" ? req["TicketType"].ToLowerInvariant() : type);
        var count = (long)Db.Scalar("SELECT COUNT(*) FROM ticket_report" + where, args.ToArray());
        var rows = type == "count" ? new() : Rows("ticket_report", req, where, args);
        return new[] { new { TicketType = type, Status = "1", Message = "", TicketCount = count, TicketList = rows } };
    }

    // tickettype in the query is data or count; the form's TicketType (open, close, else all),
    // Organization (its dealers and those of the organisations under it) and VehicleType narrow the tickets.
    private static object Consolidated(Req req)
    {
        var (where, args) = Where(req, req["TicketType"].ToLowerInvariant());
        if (req["Organization"].Trim() != "")
        {
            where += " AND '.' || OrgPath || '.' LIKE '%.' || @p" + args.Count + " || '.%'";
            args.Add(req["Organization"].Trim());
        }
        if (req["VehicleType"].Trim() != "")
        {
            where += " AND upper(VehicleTagging) = upper(@p" + args.Count + ")";
            args.Add(req["VehicleType"].Trim());
        }
        var count = (long)Db.Scalar("SELECT COUNT(*) FROM consolidated_report" + where, args.ToArray());
        var rows = req.QueryFields["tickettype"].Equals("count", StringComparison.OrdinalIgnoreCase) ? new() : Rows("consolidated_report", req, where, args);
        return new { Status = "1", Message = "", TicketCount = count, ConsolidatedReportModelList = rows };
    }
}
