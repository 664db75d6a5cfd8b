namespace BackEnd;

/// <summary>Api/Dealer (a dealer's open and closed tickets, its own vans) and Api/EPS (whether a user may raise EPS tickets).</summary>
public static class DealerTicketEndpoints
{
    /// <summary>The profile of the signed-in user sent as UserId or AuthEngineId (the sign-in id made from the user name), or null.</summary>
    public static Dictionary<string, object> User(string id) => Db.Query(
        "SELECT user_name, object_id, eps_allowed FROM app_user WHERE is_deleted = 0 AND name_guid(user_name) = @p0", id.Trim()).FirstOrDefault();

    public static void Register()
    {
        Routes.Add("POST", "Api/Dealer", "", true, req => Tickets(req, false));
        Routes.Add("POST", "Api/Dealer", "dealer", true, req => Tickets(req, true));
        Routes.Add("POST", "Api/Dealer", "ticket&ticket1&ticket2&ticket3", true, req => Db.Query(
            "SELECT CAST(v.id AS TEXT) AS DealerVanId, v.alias AS DealerVanName, v.latitude AS DealerVanLattitude, v.longitude AS DealerVanLongitude," +
            " v.city AS DealerVanCity, v.state AS DealerVanState, CAST(e.device_alias AS TEXT) AS DeviceAlias, 'van' AS Type, d.dealer_id AS DealerSCode," +
            " e.contact_number AS DealerOrVanContactNo, (SELECT COUNT(*) FROM ticket t WHERE t.AssignedTo = 'van' AND t.AssignedToUserId = CAST(v.id AS TEXT)" +
            " AND t.ClosedAt IS NULL) AS NoOfAssignedTicket FROM van v JOIN _dealer d ON d.id = v.dealer_id LEFT JOIN service_engineer e ON e.id = v.service_engineer_id" +
            " WHERE d.dealer_id = @p0 AND v.is_deleted = 0 AND (@p1 = '' OR lower(v.state) = lower(@p1)) ORDER BY v.id LIMIT @p2",
            req["DealerId"].Trim(), req["StateName"].Trim(), req.Long("Limit") ?? -1));
        // Sent without a token; the answer is handed to the browser as it is.
        Routes.Add("POST", "Api/EPS", "role&geteps&seteps&iseps", false, req => User(req["AuthEngineId"]) is { } user
            ? new { Status = "1", IsEPS = Convert.ToInt64(user["eps_allowed"]) != 0, UserName = user["user_name"], Message = "" }
            : new { Status = "0", IsEPS = false, UserName = (object)null, Message = "No user " + req["AuthEngineId"] });
    }

    // The open or closed tickets of the signed-in dealer user's dealer: assigned to the dealer itself
    // (as dealer or eps) or to one of its vans; none for a user who is not a dealer's.
    private static object Tickets(Req req, bool closed) => Db.Query(
        "SELECT x.*, x.BreakdownLongitude AS DreakdownLongitude, x.DefaultSlaTime AS DefaultSlTtime FROM (" + TicketEndpoints.DetailColumns +
        " WHERE (t.ClosedAt IS NOT NULL) = @p0 AND owner.dealer_id = @p1) x ORDER BY x.CreatedAt DESC, x.TicketIdAlias DESC",
        closed, User(req["UserId"])?["object_id"]);
}
