namespace BackEnd;

/// <summary>Api/TicketStatus?Notification..., Api/Dealer?notification: notifications of ticket changes.</summary>
public static class NotificationEndpoints
{
    private const string Columns =
        "SELECT n.NotificationId, CAST(t.TicketId AS TEXT) AS TicketId, t.TicketIdAlias, n.TicketStatus, s.alias AS TickeStatusAlias, s.alias AS TicketStatusAlias," +
        " n.CreationTime AS NotificationTime, t.CreationTime, n.CreatedBy, t.AssignedTo, COALESCE(od.dealer_name, d.dealer_name) AS DealerDealerName," +
        " CAST(v.id AS TEXT) AS VanId, v.registration_no AS VanRegistrationNumber, e.name AS ServiceEngineerName" +
        " FROM notification n JOIN ticket t ON t.TicketId = n.TicketId JOIN ticket_status s ON s.id = n.TicketStatus" +
        " LEFT JOIN van v ON t.AssignedTo = 'van' AND CAST(v.id AS TEXT) = t.AssignedToUserId LEFT JOIN service_engineer e ON e.id = v.service_engineer_id" +
        " LEFT JOIN _dealer od ON od.id = v.dealer_id LEFT JOIN _dealer d ON t.AssignedTo <> 'van' AND d.dealer_id = t.AssignedToUserId";

    public static void Register()
    {
        Routes.Add("POST", "Api/TicketStatus", "Notification&Notification1&Notification2", true, _ => Db.Query(
            Columns + " WHERE n.audience = 'callcentre' AND n.seen = 0 ORDER BY n.NotificationId DESC"));
        Routes.Add("POST", "Api/TicketStatus", "Notification&Notification1", true, req => Seen(req, "callcentre"));
        Routes.Add("POST", "Api/TicketStatus", "DealerNotification", true, req => Seen(req, "dealer"));
        // The dealer of the signed-in dealer user (UserId is the user's sign-in id; the object id of a dealer user is its S-code).
        Routes.Add("POST", "Api/Dealer", "notification", true, req => Db.Query(
            Columns + " WHERE n.audience = 'dealer' AND n.seen = 0 AND n.dealer_id =" +
            " (SELECT object_id FROM app_user WHERE name_guid(user_name) = @p0 AND is_deleted = 0) ORDER BY n.NotificationId DESC", req["UserId"]));
    }

    private static object Seen(Req req, string audience) =>
        Db.Exec("UPDATE notification SET seen = 1 WHERE NotificationId = @p0 AND audience = @p1", req.Long("NotificationId"), audience) == 1
            ? new { Status = "1", TicketId = "", Message = "Notification marked seen" }
            : new { Status = "0", TicketId = "", Message = "No notification " + req["NotificationId"] };

    /// <summary>Notifies the call centre of a ticket change, and the assignee's dealer when the ticket is (re)assigned.</summary>
    public static void Notify(long ticketId, bool assigned, string by, string time)
    {
        var ticket = Db.Query("SELECT t.TicketStatus, COALESCE(d.dealer_id, t.AssignedToUserId) AS dealer FROM ticket t" +
            " LEFT JOIN van v ON t.AssignedTo = 'van' AND CAST(v.id AS TEXT) = t.AssignedToUserId LEFT JOIN _dealer d ON d.id = v.dealer_id" +
            " WHERE t.TicketId = @p0", ticketId)[0];
        const string insert = "INSERT INTO notification (TicketId, TicketStatus, audience, dealer_id, CreatedBy, CreationTime) VALUES (@p0, @p1, @p2, @p3, @p4, @p5)";
        Db.Exec(insert, ticketId, ticket["TicketStatus"], "callcentre", null, by, time);
        if (assigned)
            Db.Exec(insert, ticketId, ticket["TicketStatus"], "dealer", ticket["dealer"], by, time);
    }
}
