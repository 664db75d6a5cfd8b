using static BackEnd.Answers;

namespace BackEnd;

/// <summary>Api/notification, Api/openticket?kam, Api/ticket?deleteKamticket: the KAM ticket requests.</summary>
public static class KamEndpoints
{
    public static void Register()
    {
        // The requests still waiting: neither raised as a ticket nor denied, not yet marked seen.
        Routes.Add("POST", "Api/notification", "", true, _ => new
        {
            Status = "1",
            Message = "",
            NotificationList = Db.Query("SELECT CAST(KamTicketId AS TEXT) AS KamTicketId, CAST(KamTicketId AS TEXT) AS NotificationId, KamName," +
                " VehicleRegisterNumber AS VehicleRegNo, CreationTime AS NotificationTime, CustomerContactNo AS MobileNo1 FROM kam_ticket" +
                " WHERE seen = 0 AND denied_by IS NULL AND TicketId IS NULL ORDER BY KamTicketId"),
        });

        // Marks a request seen once its ticket is raised; the ticket is the latest one for its vehicle.
        Routes.Add("POST", "Api/notification", "deleteKamNotification", true, req =>
            Db.Exec("UPDATE kam_ticket SET seen = 1, TicketId = (SELECT MAX(t.TicketId) FROM ticket t WHERE upper(t.VehicleRegisterNumber) =" +
                " upper(kam_ticket.VehicleRegisterNumber) AND t.CreatedAt >= kam_ticket.CreatedAt) WHERE KamTicketId = @p0 AND seen = 0", req.Long("NotificationId")) == 1
                ? Answer("1", "Notification removed")
                : Fail("No KAM notification " + req["NotificationId"]));

        // A request's details, which fill the ticket form.
        Routes.Add("POST", "Api/openticket", "kam&ticket&ticket1", true, req => Db.Query(
            "SELECT KamTicketId AS Id, CAST(KamTicketId AS TEXT) AS KamTicketId, k.*, CAST(KamTicketId AS TEXT) AS KamTicketId, KamName AS CreatedBy FROM kam_ticket k" +
            " WHERE KamTicketId = @p0 AND denied_by IS NULL", req.Long("kamticketid")));

        Routes.Add("POST", "Api/ticket", "deleteKamticket", true, req =>
            Db.Exec("UPDATE kam_ticket SET denied_by = @p1 WHERE KamTicketId = @p0 AND denied_by IS NULL AND TicketId IS NULL", req.Long("kamticketid"), req["userid"]) == 1
                ? new { Status = "1", Message = "KAM ticket denied", KamTicketId = req.Long("kamticketid") }
                : new { Status = "0", Message = "No open KAM ticket " + req["kamticketid"], KamTicketId = req.Long("kamticketid") });
    }
}
