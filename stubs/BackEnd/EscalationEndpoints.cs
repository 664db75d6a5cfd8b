/*
 * Registers three POST routes with Routes.Add. The first route lists, counts, reads, inserts,
 * updates or deletes rows of alarm_escalation_escalationlevel, as chosen by the request's Action.
 * The second rewrites the phones and manager name of every level that holds an old number, and the
 * third lists the dealers of one organisation. Every escalation answer is wrapped by Result into
 * an object with Status, Message, TicketCount and the row list. Insert and update take their
 * values in the order of Fields, read the alarm_age fields and organization_id as numbers, and
 * write dealer_name_id into the dealer_name column.
 */
namespace BackEnd;

/// <summary>Api/EscalationMatrix: the escalation levels per organisation and dealer; Api/Dealer?GetDealer.</summary>
public static class EscalationEndpoints
{
    private const string From =
        " FROM alarm_escalation_escalationlevel" +
        " LEFT JOIN _dealer ON _dealer.dealer_id = alarm_escalation_escalationlevel.dealer_name" +
        " LEFT JOIN organization_organization ON organization_organization.id = alarm_escalation_escalationlevel.organization_id";

    private const string Columns =
        "SELECT CAST(alarm_escalation_escalationlevel.id AS TEXT) AS id, manager_name, region_name, alarm_escalation_escalationlevel.organization_id AS organization_id, alarm_escalation_escalationlevel.city AS city," +
        " alarm_escalation_escalationlevel.state AS state, alarm_escalation_escalationlevel.state AS StateName, alarm_escalation_escalationlevel.dealer_name AS dealer_name_id," +
        " _dealer.dealer_name AS dealer_name, manager_level, blind_spot, emails, phones, van_type, alarm_age, notification_type, alarm_age_sla_not_met," +
        " alarm_age_ticket_not_closed, alarm_age_van_not_live, alarm_age_lanbetia_promise_48hrs, organization_organization.organization_name AS organization_name";

    private static readonly string[] Fields =
    {
        "manager_name", "region_name", "organization_id", "city", "state", "dealer_name_id", "manager_level", "blind_spot", "emails", "phones", "van_type",
        "alarm_age", "notification_type", "alarm_age_sla_not_met", "alarm_age_ticket_not_closed", "alarm_age_van_not_live", "alarm_age_lanbetia_promise_48hrs",
    };

    public static void Register()
    {
        Routes.Add("POST", "Api/EscalationMatrix", "", true, Matrix);
        Routes.Add("POST", "Api/EscalationMatrix", "phone", true, ReplacePhone);
        Routes.Add("POST", "Api/Dealer", "GetDealer", true, req => Db.Query(
            "SELECT d.id AS Id, d.dealer_id AS DealerId, d.organization_id AS DealerOrganizationId, d.dealer_name AS DealerDealerName, d.city AS DealerCity," +
            " d.state AS DealerState, d.latitude AS DealerDealerDefaultLattitude, d.longitude AS DealerDealerDefaultLongitude, d.contact_no AS DealerContactNo," +
            " d.contact_no2 AS DealerContactNo2, o.organization_name AS DealerOrgName, o.path AS OrgPath, o.region AS Region, d.is_deleted = 1 AS IsDeleted" +
            " FROM _dealer d LEFT JOIN organization_organization o ON o.id = d.organization_id WHERE d.organization_id = @p0 ORDER BY d.dealer_name",
            req.Long("DealerOrganizationId")));
    }

    private static object Result(string status, string message, object list = null, long count = 0) =>
        new { Status = status, Message = message, TicketCount = count, EscalationMatrixList = list };

    // Action (getall, count, get, insert, update, delete) chooses what is done. The grid filter's
    // Condition is applied as given, as the service the application was written against did.
    private static object Matrix(Req req)
    {
        var where = " WHERE 1 = 1";
        var args = new List<object>();
        if (req.Long("organization_id") is long organization)
        {
            where += " AND alarm_escalation_escalationlevel.organization_id = @p" + args.Count;
            args.Add(organization);
        }
        if (req["Condition"].Trim() != "")
            where += " AND (" + req["Condition"] + ")";
        switch (req["Action"].ToLowerInvariant())
        {
            case "getall":
                var limit = req.Long("Limit") is long l && l > 0 ? l : -1;
                args.Add(limit);
                args.Add(req.Long("Offset") ?? 0);
                return Result("1", "", Db.Query(Columns + From + where + " ORDER BY alarm_escalation_escalationlevel.id LIMIT @p" + (args.Count - 2) + " OFFSET @p" + (args.Count - 1), args.ToArray()));
            case "count":
                return Result("1", "", null, (long)Db.Scalar("SELECT COUNT(*)" + From + where, args.ToArray()));
            case "get":
                return req["Id"] == ""
                    ? Result("1", "", Db.Query(Columns + From + " ORDER BY alarm_escalation_escalationlevel.id"))
                    : Result("1", "", Db.Query(Columns + From + " WHERE alarm_escalation_escalationlevel.id = @p0", req.Long("Id")));
            case "insert":
                Db.Insert("alarm_escalation_escalationlevel", Fields.Select(f => f == "dealer_name_id" ? "dealer_name" : f), Values(req));
                return Result("1", "Escalation level added");
            case "update":
                var values = Values(req).Append(req.Long("Id")).ToArray();
                var set = string.Join(", ", Fields.Select((f, i) => (f == "dealer_name_id" ? "dealer_name" : f) + " = @p" + i));
                return Db.Exec("UPDATE alarm_escalation_escalationlevel SET " + set + " WHERE id = @p" + Fields.Length, values) == 1
                    ? Result("1", "Escalation level updated")
                    : Result("2", "Escalation level " + req["Id"] + " not found");
            case "delete":
                return Db.Exec("DELETE FROM alarm_escalation_escalationlevel WHERE id = @p0", req.Long("Id")) == 1
                    ? Result("1", "Escalation level deleted")
                    : Result("0", "Escalation level " + req["Id"] + " not found");
            default:
                return Result("0", "Unknown action " + req["Action"]);
        }
    }

    private static object[] Values(Req req) =>
        Fields.Select(f => f.StartsWith("alarm_age") || f == "organization_id" ? (object)req.Long(f) : req[f]).ToArray();

    // Replaces a manager's old contact number by the new one (and the manager's name) in every level.
    private static object ReplacePhone(Req req)
    {
        if (req["NewContactNumber"].Trim() == "")
            return Result("0", "No new contact number");
        var changed = req["OLdContactNumber"].Trim() == "" ? 0 : Db.Exec(
            "UPDATE alarm_escalation_escalationlevel SET phones = @p1, manager_name = @p2 WHERE phones = @p0",
            req["OLdContactNumber"], req["NewContactNumber"], req["NewManagerName"]);
        return Result("1", changed + " escalation levels changed");
    }
}
