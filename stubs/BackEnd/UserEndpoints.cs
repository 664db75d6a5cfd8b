using static BackEnd.Answers;

namespace BackEnd;

/// <summary>
/// Api/User (user profiles), Api/Dealer?DealerDetail= (principal dealers and a dealer's detail),
/// Api/global (organisations, regions) and Api/Global?dealer= (the dealer list), as the user pages call them.
/// </summary>
public static class UserEndpoints
{
    private const string UserSelect =
        "SELECT u.user_id AS UserId, u.auth_engine_id AS AuthEngineId, u.user_name AS UserName, u.first_name AS FirstName, u.last_name AS LastName, " +
        "u.designation AS Designation, u.object_id AS ObjectId, COALESCE(u.organization_id, 0) AS OrganizationId, u.city AS City, u.state AS State, " +
        "CAST(s.state_id AS TEXT) AS StateId, CAST(c.city_id AS TEXT) AS CityId, u.region AS Region, u.language AS Language, " +
        "COALESCE(u.time_zone_id, 0) AS TimeZoneId, u.vehicle_tagging AS VehicleTagging, u.is_deleted AS IsDeleted, o.organization_name AS OrganizationName, " +
        "o.alias AS OrganizationAlias, o.city AS OrganizationCity, o.state AS OrganizationState, o.country AS OrganizationCountry, " +
        "o.description AS OrganizationDescription, o.path AS OrganizationPath, o.depth AS OrganizationDepth, o.color AS OrganizationColor, " +
        "o.region AS OrganizationRegion, '1' AS Status FROM app_user u LEFT JOIN organization_organization o ON o.id = u.organization_id " +
        "LEFT JOIN state s ON lower(s.state_alias) = lower(u.state) LEFT JOIN city c ON lower(c.city_name) = lower(u.city) AND c.state_id = s.state_id ";

    private const string DealerSelect =
        "SELECT d.dealer_id AS DealerId, d.dealer_id AS NewDealerId, COALESCE(d.organization_id, 0) AS OrganizationId, d.dealer_name AS DealerName, " +
        "d.city AS DealerCity, d.state AS DealerState, d.latitude AS DealerDefaultLatitude, d.longitude AS DealerDefaultLongitude, " +
        "d.dealer_name AS DealerDealerName, COALESCE(d.organization_id, 0) AS DealerOrganizationId, o.organization_name AS DealerOrganizationName, " +
        "d.contact_no AS DealerContactNo, d.latitude AS DealerDealerDefaultLattitude, d.longitude AS DealerDealerDefaultLongitude, d.is_deleted AS IsDeleted, " +
        "'1' AS Status FROM _dealer d LEFT JOIN organization_organization o ON o.id = d.organization_id ";

    /// <summary>The S-codes of the dealers under the principal dealer @p0.</summary>
    public const string PrincipalsDealers = "SELECT c.dealer_id FROM principal_dealer_child c JOIN principal_dealer p ON p.id = c.principal_id WHERE p.dealer_id = @p0";

    private const string ChildSelect =
        "SELECT dealer_id AS DealerId, CAST(organization_id AS TEXT) AS DealerOrganizationId, dealer_name AS DealerName, city AS DealerCity, state AS DealerState, ";

    /// <summary>The principal-dealer handlers of POST Api/Dealer?DealerDetail={value}, by value (see InventoryEndpoints).</summary>
    public static readonly Dictionary<string, Func<Req, object>> DealerDetail = new(StringComparer.OrdinalIgnoreCase);

    public static void Register()
    {
        // The organisations (POST) and the regions the organisations belong to (GET, no token).
        Routes.Add("POST", "Api/global", "", true, _ => Db.Query(
            "SELECT id AS Id, organization_name AS OrganizationName, alias AS Alias, city AS City, state AS State, country AS Country, description AS Description, " +
            "path AS Path, depth AS Depth, color AS Color, region AS Region FROM organization_organization ORDER BY path"));
        Routes.Add("GET", "Api/global", "", false, _ => Db.Query("SELECT DISTINCT region AS RegionName FROM organization_organization"));

        // Dealers that have no dealer user yet.
        Routes.Add("POST", "Api/User", "Dealer&NonUser", true, _ => Db.Query(DealerSelect + "WHERE d.is_deleted = 0 AND NOT EXISTS " +
            "(SELECT 1 FROM app_user u WHERE u.object_id = d.dealer_id AND u.designation = 'Dealer' AND u.is_deleted = 0) ORDER BY d.dealer_name"));

        Routes.Add("POST", "Api/User", "NewUser", true, AddUser);

        // Internal users, or dealer users (designation Dealer or Viewer) for UserType=dealer.
        Routes.Add("POST", "Api/User", "User&Dealer&UserType", true, req => Bools(Db.Query(UserSelect +
            "WHERE (lower(@p0) = 'dealer') = (u.designation IN ('Dealer', 'Viewer')) ORDER BY u.user_name", req["UserType"]), "IsDeleted"));

        // One user by name: Status 1 with the profile, or Status 0.
        Routes.Add("POST", "Api/User", "", true, req =>
            (object)Bools(Db.Query(UserSelect + "WHERE lower(u.user_name) = lower(@p0) AND u.is_deleted = 0", req["UserName"]), "IsDeleted").FirstOrDefault()
            ?? Fail("No user " + req["UserName"]));

        Routes.Add("POST", "Api/User", "User&UpdateDeleteUser", true, EditUser);

        DealerDetail["principledealer"] = SavePrincipal;
        DealerDetail["getprincipaldealerdetails"] = req => Principal(req["DealerId"], false);
        DealerDetail["getchilddealers"] = req => Principal(req["DealerId"], true);
    }

    private static bool Exists(string userName) =>
        (long)Db.Scalar("SELECT COUNT(*) FROM app_user WHERE lower(user_name) = lower(@p0) AND is_deleted = 0", userName) > 0;

    // The organisation is sent by id for internal users and by name for dealer users.
    private static object Organization(string value) => long.TryParse(value, out var id)
        ? Db.Scalar("SELECT id FROM organization_organization WHERE id = @p0", id)
        : Db.Scalar("SELECT id FROM organization_organization WHERE lower(organization_name) = lower(@p0)", value.Trim());

    private static object Null(string value) => value == "" ? null : value;

    private static readonly string[] ProfileColumns =
        { "first_name", "last_name", "designation", "object_id", "organization_id", "city", "state", "region", "language", "time_zone_id", "vehicle_tagging" };

    // The values of ProfileColumns, then the user name; the region defaults to the organisation's.
    private static object[] Profile(Req req)
    {
        object org = Organization(req["OrganizationId"]);
        return new[]
        {
            Null(req["FirstName"]), Null(req["LastName"]), Null(req["Designation"]), Null(req["ObjectId"]), org, Null(req["City"]), Null(req["State"]),
            Null(req["Region"]) ?? Db.Scalar("SELECT region FROM organization_organization WHERE id = @p0", org), Null(req["Language"]),
            req.Long("TimeZoneId"), Null(req["VehicleTagging"]), req["UserName"]
        };
    }

    private static object AddUser(Req req)
    {
        if (req["UserName"].Trim() == "")
            return Fail("The user name is missing");
        if (Exists(req["UserName"]))
            return Answer("2", "The user name " + req["UserName"] + " already exists");
        Db.Insert("app_user", ProfileColumns.Append("user_name").Append("auth_engine_id"), Profile(req).Append(req["AuthEngineId"]).ToArray());
        return new { Status = "1", Message = "User saved", UserId = Db.LastId() };
    }

    // Saves the profile as sent (a field left out, as RestSharp leaves out empty ones, is emptied), or deletes it when IsDeleted is true.
    private static object EditUser(Req req)
    {
        int count = req.Bool("IsDeleted")
            ? Db.Exec("UPDATE app_user SET is_deleted = 1 WHERE lower(user_name) = lower(@p0) AND is_deleted = 0", req["UserName"])
            : Db.Exec("UPDATE app_user SET " + string.Join(", ", ProfileColumns.Select((c, i) => c + " = @p" + i)) +
                " WHERE lower(user_name) = lower(@p" + ProfileColumns.Length + ") AND is_deleted = 0", Profile(req));
        return count > 0 ? Answer("1", "User saved") : Fail("No user " + req["UserName"]);
    }

    // Inserts a principal dealer with its login's profile, or updates or deletes one (Operation update).
    private static object SavePrincipal(Req req)
    {
        string code = req["DealerId"];
        object org = Organization(req["DealerOrganizationId"]);
        if (req["Operation"].Equals("insert", StringComparison.OrdinalIgnoreCase))
        {
            if (req["UserName"].Trim() == "" || Exists(req["UserName"]))
                return Answer("2", "The user name " + req["UserName"] + " is missing or exists");
            Db.Exec("INSERT INTO principal_dealer (dealer_name, organization_id, city, state, contact_no) VALUES (@p0, @p1, @p2, @p3, @p4)",
                req["PrincipalDealerName"], org, req["DealerCity"], req["DealerState"], req["DealerContactNo"]);
            code = "PD" + Db.LastId();
            Db.Exec("UPDATE principal_dealer SET dealer_id = @p0 WHERE id = last_insert_rowid()", code);
            Db.Exec("INSERT INTO app_user (auth_engine_id, user_name, first_name, last_name, designation, object_id, organization_id, city, state, time_zone_id) " +
                "VALUES (@p0, @p0, @p1, '', @p2, @p3, @p4, @p5, @p6, @p7)",
                req["UserName"], req["PrincipalDealerName"], req["Designation"], code, org, req["DealerCity"], req["DealerState"], req.Long("TimeZoneId"));
        }
        else if (req.Bool("IsDeleted") || req.Bool("IsDealerDeleted"))
        {
            if (Db.Exec("UPDATE principal_dealer SET is_deleted = 1 WHERE dealer_id = @p0 AND is_deleted = 0", code) == 0)
                return Fail("No principal dealer " + code);
            Db.Exec("UPDATE app_user SET is_deleted = 1 WHERE object_id = @p0", code);
            return new { Status = "1", Message = "Principal dealer deleted", DealerId = code };
        }
        else
        {
            if (Db.Exec("UPDATE principal_dealer SET dealer_name = @p1, organization_id = @p2, city = @p3, state = @p4, contact_no = @p5 WHERE dealer_id = @p0 AND is_deleted = 0",
                code, req["PrincipalDealerName"], org, req["DealerCity"], req["DealerState"], req["DealerContactNo"]) == 0)
                return Fail("No principal dealer " + code);
            Db.Exec("UPDATE app_user SET first_name = @p1, organization_id = @p2, city = @p3, state = @p4 WHERE object_id = @p0 AND is_deleted = 0",
                code, req["PrincipalDealerName"], org, req["DealerCity"], req["DealerState"]);
        }
        Db.Exec("DELETE FROM principal_dealer_child WHERE principal_id = (SELECT id FROM principal_dealer WHERE dealer_id = @p0)", code);
        foreach (string child in req["DealerChildList"].Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
            Db.Exec("INSERT INTO principal_dealer_child SELECT id, @p1 FROM principal_dealer WHERE dealer_id = @p0", code, child);
        return new { Status = "1", Message = "Principal dealer saved", DealerId = code };
    }

    // The principal dealer's own row, then (withChildren) the rows of its dealers.
    private static object Principal(string code, bool withChildren)
    {
        var rows = Db.Query(ChildSelect + "contact_no AS DealerContact1 FROM principal_dealer WHERE dealer_id = @p0 AND is_deleted = 0", code);
        if (rows.Count > 0 && withChildren)
            rows.AddRange(Db.Query(ChildSelect + "latitude AS DealerLatitude, longitude AS DealerLongitude, contact_no AS DealerContact1, contact_no2 AS DealerContact2 " +
                "FROM _dealer WHERE dealer_id IN (" + PrincipalsDealers + ") ORDER BY dealer_name", code));
        return new { Status = rows.Count > 0 ? "1" : "0", DealerId = code, DealerChildPrincipalList = rows };
    }

    // SQLite keeps flags as 0/1; the application binds them as JSON booleans.
    private static List<Dictionary<string, object>> Bools(List<Dictionary<string, object>> rows, params string[] keys)
    {
        foreach (var row in rows)
            foreach (string key in keys)
                row[key] = row[key] != null && Convert.ToInt64(row[key]) != 0;
        return rows;
    }
}
